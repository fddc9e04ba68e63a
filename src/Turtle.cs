/*
 * Runs the turtle pet's ultimate: it pauses all tagged bullet tweens, plays smoke and light
 * effects at the turtle's x, hides the turtle and spawns a TurtleOld parented to the player, so it
 * follows the player. TurtleOld clears GameController.isSkill and resumes the tweens when its
 * first animation ends, and calls VisibleMe to bring the turtle back. Unlike the pig, the turtle
 * does not move or swap places.
 */
using UnityEngine;
using DG.Tweening;

public class Turtle : MonoBehaviour {

	public GameObject _effectUltimate;
	public Spine.Unity.SkeletonAnimation _animator;
	public GameObject _turtleOld;
	public GameController _gameController;
	public GameObject _effSmokeUltimate;
	public GameObject _effLightUltimate;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Toggles the ready effect; turning it on loops "standby2", turning it off leaves the current
	/// animation running.
	/// </summary>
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
		var bullet = GameObject.FindGameObjectsWithTag ("Bullet");
		for (var i = 0; i < bullet.Length; i++) {
			DG.Tweening.DOTween.Pause(bullet[i].transform);
		}
		var bulletEnemy = GameObject.FindGameObjectsWithTag ("BulletEnemy");
		for (var i = 0; i < bulletEnemy.Length; i++) {
			DG.Tweening.DOTween.Pause(bulletEnemy[i].transform);
		}
		var _effSmoke = Instantiate (_effSmokeUltimate, new Vector3 (transform.position.x, _effSmokeUltimate.transform.position.y, _effSmokeUltimate.transform.position.z), _effSmokeUltimate.transform.rotation) as GameObject;
		var _effLight = Instantiate (_effLightUltimate, new Vector3 (transform.position.x, _effLightUltimate.transform.position.y, _effLightUltimate.transform.position.z), _effLightUltimate.transform.rotation) as GameObject;
		Destroy (_effLight,1.5f);
		Destroy (_effSmoke,1f);
		// The prefab must carry a TurtleOld component; the back-reference is set before the turtle
		// hides so DestroyThis can call VisibleMe.
		var turtle = Instantiate (_turtleOld, transform.position, transform.rotation) as GameObject;
		turtle.GetComponent<TurtleOld> ()._turtle = this;
		turtle.transform.parent = _gameController._player.transform;
		gameObject.SetActive (false);
		GameController.isPetAngry = false;
		UIController._angryValue = 0f;
	}

	public void VisibleMe(){
		var _effSmoke = Instantiate (_effSmokeUltimate, new Vector3 (transform.position.x, _effSmokeUltimate.transform.position.y, _effSmokeUltimate.transform.position.z), _effSmokeUltimate.transform.rotation) as GameObject;
		Destroy (_effSmoke,1f);
		gameObject.SetActive (true);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
