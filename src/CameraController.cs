using UnityEngine;
using DG.Tweening;

/// <summary>
/// The battle camera; ShakeCam shakes it briefly and puts it back.
/// </summary>
public class CameraController : MonoBehaviour {

	Tween _shake;
	Vector3 _pos;

	public void ShakeCam(){
		// A shake still running is finished first, so the camera goes back to where it rests.
		_shake.Complete();
		_pos = transform.position;
		_shake = transform.DOMoveX(_pos.x + 0.1f, 0.05f).SetLoops(6).OnComplete(() => transform.position = _pos);
	}
}
