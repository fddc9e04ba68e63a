/*
 * Runs the pig pet's ultimate: it pauses all tagged bullet tweens, swaps the pig's and player's x
 * positions, then hides the pig and spawns a PigUltimate linked back to it. That object resumes
 * the tweens and calls VisibleMe, which swaps the two back and shows the pig. Static flags on
 * other controllers mark the skill as running and reset the anger value.
 */
using UnityEngine;
using DG.Tweening;

public class Pig : MonoBehaviour {

	public GameObject _effectUltimate;
	public Spine.Unity.SkeletonAnimation _animator;
	public GameObject _pigUltimate;
	public GameController _gameController;
	public GameObject _effSmokeUltimate;
	public GameObject _effLightUltimate;
	public float _damage;

	public void ActiveUltimate(bool active){
		_effectUltimate.SetActive(active);
		if (active) {
			_animator.state.SetAnimation(0,"standby2",true);
		}
	}

	public void MakeUltimate(){
		GameController.isSkill = true;
		PlayerController.isSkillPet = true;
		_gameController._currentEnemy.CancelAttackBullet ();
		// Pausing by transform pauses only tweens whose target is that transform; the matching
		// Play calls in PigUltimate resume them.
		var bullet = GameObject.FindGameObjectsWithTag ("Bullet");
		for (var i = 0; i < bullet.Length; i++) {
			DG.Tweening.DOTween.Pause(bullet[i].transform);
		}
		var bulletEnemy = GameObject.FindGameObjectsWithTag ("BulletEnemy");
		for (var i = 0; i < bulletEnemy.Length; i++) {
			DG.Tweening.DOTween.Pause(bulletEnemy[i].transform);
		}
		// InstancePig runs only after the player's 0.5 s move ends, so the ultimate starts once
		// the two have traded places.
		_gameController._player.transform.DOMoveX (transform.position.x, 0.5f).OnComplete (InstancePig);
		transform.DOMoveX (_gameController._player.transform.position.x, 0.5f);
		GameController.isPetAngry = false;
		UIController._angryValue = 0;
	}

	void InstancePig(){
		var pig = Instantiate (_pigUltimate, transform.position, transform.rotation) as GameObject;
		pig.GetComponent<PigUltimate> ()._pig = this;
		// Effects take the pig's x but keep their prefab's y and z.
		var _effSmoke = Instantiate (_effSmokeUltimate, new Vector3 (transform.position.x, _effSmokeUltimate.transform.position.y, _effSmokeUltimate.transform.position.z), _effSmokeUltimate.transform.rotation) as GameObject;
		var _effLight = Instantiate (_effLightUltimate, new Vector3 (transform.position.x, _effLightUltimate.transform.position.y, _effLightUltimate.transform.position.z), _effLightUltimate.transform.rotation) as GameObject;
		Destroy (_effLight,1.5f);
		Destroy (_effSmoke,1f);
		gameObject.SetActive (false);
	}

	public void VisibleMe(){
		_gameController._player.transform.DOMoveX (transform.position.x, 0.5f);
		transform.DOMoveX (_gameController._player.transform.position.x, 0.5f);
		PlayerController.isSkillPet = false;
		GameController.isPetAngry = false;
		var _effSmoke = Instantiate (_effSmokeUltimate, new Vector3 (transform.position.x, _effSmokeUltimate.transform.position.y, _effSmokeUltimate.transform.position.z), _effSmokeUltimate.transform.rotation) as GameObject;
		Destroy (_effSmoke,1f);
		gameObject.SetActive (true);
	}

	public void MakeDamage(){
		// Each call deals a thirteenth of _damage; with _damage 130, one call deals 10.
		_gameController._currentEnemy.DamageEnemyBird (_damage/13);
	}
}
