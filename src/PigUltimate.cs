/*
 * Plays the pig's ultimate and, once the animation named "animation" completes, clears the skill
 * flag, resumes the paused bullet tweens, brings the pig back and destroys itself.
 */
using UnityEngine;
using DG.Tweening;

public class PigUltimate : MonoBehaviour {

	public Spine.Unity.SkeletonAnimation _animator;
	public Pig _pig;
	// Use this for initialization
	void Start () {
		_animator.state.Complete += CompleteAnim;
	}

	void CompleteAnim(Spine.AnimationState state, int index, int loop)
	{
		if (state.ToString () == "animation") {
			GameController.isSkill = false;
			var bullet = GameObject.FindGameObjectsWithTag ("Bullet");
			for (var i = 0; i < bullet.Length; i++) {
				DG.Tweening.DOTween.Play(bullet[i].transform);
			}
			var bulletEnemy = GameObject.FindGameObjectsWithTag ("BulletEnemy");
			for (var i = 0; i < bulletEnemy.Length; i++) {
				DG.Tweening.DOTween.Play(bulletEnemy[i].transform);
			}
			_pig.VisibleMe ();
			Destroy (this.gameObject);
		}
	}

	/// <summary>
	/// Forwards to the pig, so each call deals a thirteenth of the pig's damage.
	/// </summary>
	public void MakeDamage(){
		_pig.MakeDamage ();
	}
}
