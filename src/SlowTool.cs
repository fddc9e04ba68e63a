using UnityEngine;

public class SlowTool : MonoBehaviour {

	public int type;
	public Spine.Unity.SkeletonAnimation _animator;
	public GameController _gameController;
	// Use this for initialization
	void Start () {
		_animator.state.Complete += CompleteAnim;

		// Types 2 to 4 slow on Start; 0.0001 is near a stop without being zero, while type 5
		// reaches zero only after a 0.5 s delay.
		if (type == 2) {
			_gameController._currentEnemy.SlowEnemy (5, 0.5f);
		} else if (type == 3) {
			_gameController._currentEnemy.SlowEnemy (10, 0.2f);
		} else if (type == 4) {
			_gameController._currentEnemy.SlowEnemy (5, 0.0001f);
		} else if (type == 5) {
			Invoke ("MakeFreeze", 0.5f);
		}
		// Registers this as the current enemy effect, replacing any earlier one.
		_gameController._effEnemy = gameObject;
	}

	void MakeFreeze(){
		_animator.skeleton.SetToSetupPose ();
		_animator.state.SetAnimation (0, "lingdu_bing", false);
		_gameController._currentEnemy.SlowEnemy (10, 0);
		// Freezing also heals 40% of max health, e.g. 40 for a maximum of 100.
		_gameController._player.RestoreHealth(_gameController._player._healthMax * 0.4f);
	}

	void CompleteAnim(Spine.AnimationState state, int index, int loopCount){
		// Type 1 lifts 2 units and loops "chihuan_2" for 5 s after its intro; any other type is
		// destroyed at its animation's end.
		if (type == 1 && state.ToString () == "chihuan_1") {
			_gameController._currentEnemy.SlowEnemy (5, 0.5f);
			transform.position = new Vector3 (transform.position.x, transform.position.y + 2, transform.position.z);
			_animator.state.SetAnimation (0, "chihuan_2", true);
			Destroy (this.gameObject,5);
		} else if (type != 1) {
			Destroy (this.gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
	}
}
