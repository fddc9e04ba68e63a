/*
 * Plays a rocket attack that destroys itself when any of its animations completes; type 2 also
 * spawns _rocketIsn after 2.5 s and deals damage with a camera shake after 3.7 s.
 */
using UnityEngine;

public class Rocket : MonoBehaviour {

	public GameController _gameController;
	public Spine.Unity.SkeletonAnimation _animator;
	public int type;
	public GameObject _rocketIsn;
	public float _Damage;
	// Use this for initialization
	void Start () {
		_animator.state.Complete += CompleteAnim;
		// If the animation completes first, the destroyed object never runs these invokes.
		if (type == 2) {
			Invoke ("MakeRocket",2.5f);
			Invoke ("MakeDamage",3.7f);
		}
	}

	void CompleteAnim(Spine.AnimationState state, int index, int loopCount){
		Destroy (this.gameObject);
	}

	void MakeRocket(){
		Instantiate (_rocketIsn, transform.position, transform.rotation);
	}

	public void MakeDamage(){
		_gameController._currentEnemy.DamageEnemy (_Damage);
		if (type == 2) {
			_gameController._cam.ShakeCam ();
		}
	}
}
