/*
 * Whenever the pet's Spine animation completes, it resets the pose and replays the skill chosen by
 * _type, which must be 0 to 2, so the skill keeps repeating.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class PetShow : MonoBehaviour {

	public int _type;
	private string[] _arrNameSkill = {"skill1", "skill_1", "animation"};

	void Start () {
		GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState a, int b, int c)
        {
            GetComponent<SkeletonAnimation>().skeleton.SetToSetupPose();
            GetComponent<SkeletonAnimation>().state.ClearTracks();
            GetComponent<SkeletonAnimation>().state.SetAnimation(0, _arrNameSkill[_type], false);
        };
	}
	
}
