/*
 * Animates a timeline bar. MoveThumb slides the bar into view, then tweens the thumb to the chosen
 * checkpoint over two seconds, then slides the bar back out.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class TimeLineController : MonoBehaviour {

	public  GameObject[] arrCheckPoint;	

	public GameObject _thumb;

	private int _index;



	void Start () {
		MoveThumb(0);



	}

	public void MoveThumb(int index){
		MoveBar(false);
		_index = index;
	}

	private void Move(){
		// An out-of-range index skips the thumb move, so HideBar never runs and the bar stays
		// shown.
		if(_index < arrCheckPoint.Length)
		_thumb.transform.DOMove(arrCheckPoint[_index].transform.position, 2).OnComplete(HideBar);
	}

	private void HideBar(){
		MoveBar(true);
	}

	private void MoveBar(bool isHide){
		if(isHide)
		transform.DOLocalMoveY(500, 1.5f).SetEase(Ease.InBack);
		else
		transform.DOLocalMoveY(300, 1f).SetEase(Ease.OutBack).OnComplete(Move);
	}
}
