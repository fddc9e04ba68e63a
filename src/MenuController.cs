/*
 * Starts the Facebook SDK when the menu loads. Show then sends the player to the story scene, or
 * to the loading screen once the story has been seen.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour {

	void Start(){
		if(!FB.IsInitialized)
			FB.Init(InitCallback, OnHideUnity);
		else
			FB.ActivateApp();
	}

	private void OnHideUnity(bool isGameShown)
    {

    }

	private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();
            FB.LogAppEvent("Run", 1.0f);
        }
        else
        {
            Debug.Log("Failed to Initialize the Facebook SDK");
        }
    }


	void OnDisable(){

	}
	public void Show(){
		// The story scene sets isStory when it finishes, so later calls go straight to the loading
		// screen with type 0.
		if(!GameVarriables.isStory){
			SceneManager.LoadScene("Story");
		}
		else{
			LoadingController.Loadingtype = 0;
			SceneManager.LoadScene("Loading");
		}
	}
}
