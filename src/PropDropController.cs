/*
 * Shows a dropped item, then after 1.5 s flies it to the player and destroys it.
 */
using UnityEngine;
using DG.Tweening;

public class PropDropController : MonoBehaviour {

	public GameController _gameController;
	public Spine.Unity.SkeletonAnimation _animator;
	public string[] nameAnim=new string[]{"jingbi","jingyan","baoxiang"};

	// Use this for initialization
	void Start () {
		Invoke ("MoveToPlayer",1.5f);
	}

	/// <summary>
	/// type indexes nameAnim, so only 0 to 2 are valid.
	/// </summary>
	public void SetAnim(int type){
		_animator.skeleton.SetToSetupPose();
		gameObject.SetActive (false);
		_animator.state.SetAnimation(0,nameAnim[type],false);
		gameObject.SetActive (true);
	}

	void MoveToPlayer(){
		// The target is fixed at call time, 0.8 above the player with a random x offset within
		// 0.2; with SetSpeedBased, 10 is a speed, not a duration.
		transform.DOMove(new Vector3(_gameController._player.transform.position.x+Random.Range(-0.2f,0.2f),
			_gameController._player.transform.position.y+0.8f,
			_gameController._player.transform.position.z),10f).SetSpeedBased().OnComplete(DestroyMe);
	}
	void DestroyMe(){
		Destroy (this.gameObject);
	}
}
