/*
 * Plays the turtle's ultimate as a chain: when "skill_1" ends it clears the skill flag, resumes
 * all tagged bullet tweens and loops "skill_2".
 */
using UnityEngine;
using DG.Tweening;

public class TurtleOld : MonoBehaviour {

	public Spine.Unity.SkeletonAnimation _animator;
	public Turtle _turtle;

	// Use this for initialization
	void Start () {
		_animator.state.Complete += CompleteAnim;
	}

	void CompleteAnim(Spine.AnimationState state, int index, int loop)
	{
		if (state.ToString () == "skill_1") {
			GameController.isSkill = false;
			var bullet = GameObject.FindGameObjectsWithTag ("Bullet");
			for (var i = 0; i < bullet.Length; i++) {
				DG.Tweening.DOTween.Play(bullet[i].transform);
			}
			var bulletEnemy = GameObject.FindGameObjectsWithTag ("BulletEnemy");
			for (var i = 0; i < bulletEnemy.Length; i++) {
				DG.Tweening.DOTween.Play(bulletEnemy[i].transform);
			}
			_animator.state.SetAnimation(0,"skill_2",true);
		}

		if (state.ToString () == "skill_3") {
			_animator.state.SetAnimation(0,"skill_2",true);
		}
	}

	/// <summary>
	/// Plays "skill_3" once; its completion returns to the "skill_2" loop.
	/// </summary>
	public void ActiveCollision(){
		_animator.state.SetAnimation(0,"skill_3",false);
	}

	/// <summary>
	/// Brings the original turtle back and deactivates this object instead of destroying it.
	/// </summary>
	public void DestroyThis(){
		_turtle.VisibleMe ();
		gameObject.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
