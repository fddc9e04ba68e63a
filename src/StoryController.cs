/*
 * Plays the opening story as a chain of Spine animations and spawns effects or sounds from
 * animation events. When the chain ends, it marks the story as seen and loads the loading scene.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.SceneManagement;

public class StoryController : MonoBehaviour {
	public SkeletonAnimation _animator;
	int indexAnim;
	public GameObject _effectStory;
	void Start () {
		_animator.state.Complete += CompleteAnim;	
		_animator.state.Event += CheckEvent;

	}

	void CompleteAnim( Spine.AnimationState _stage, int index, int loop)
	{
		// Animations are named by number: completions with indexAnim 0, 1 and 2 start "2", "3" and
		// "4", and the fourth completion ends the story.
		if(indexAnim == 3){
			LoadingController.Loadingtype = 0;
			SceneManager.LoadScene("Loading");
			GameVarriables.isStory = true;
		}
		else{
			_animator.state.SetAnimation(0, (indexAnim + 2).ToString(), false);
			indexAnim++;
		}
	}

	void CheckEvent (Spine.AnimationState _stage, int index, Spine.Event e) {
		if(e.ToString() == "hoa roi"){
			GameObject hoaRoi = Instantiate(_effectStory, new Vector3(5f, -4, 0), transform.rotation) as GameObject;
            hoaRoi.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
			hoaRoi.GetComponent<SkeletonAnimation>().state.Complete += delegate (Spine.AnimationState a, int b, int c)
			{
				Destroy(hoaRoi);
			};
		}
		else if(e.ToString() == "sui bot"){
			GameObject hoaRoi = Instantiate(_effectStory, new Vector3(-1.2f, 1, 0), transform.rotation) as GameObject;
            hoaRoi.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation2", true);
			hoaRoi.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
		}
		else{
			// Any other event name is played as a sound prefixed with Op.
			AudioController.Play("Op" + e.ToString());
		}
	}
}
