using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The loading screen: after a short wait it goes on to the map (Loadingtype 0) or the battle (1).
/// </summary>
public class LoadingController : MonoBehaviour {

	public static int Loadingtype;

	void Start () {
		Invoke("LoadScene", 1f);
	}

	void LoadScene(){
		if(Loadingtype == 0)
			SceneManager.LoadScene("SelectMap");
		else
			SceneManager.LoadScene("GamePlay");
	}
}
