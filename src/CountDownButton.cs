using UnityEngine;

/// <summary>
/// A battle button with a cooldown: once used it is greyed and can't be pressed for _time seconds.
/// </summary>
public class CountDownButton : MonoBehaviour {

	public UISprite _icon;
	public UISprite _mask;
	public float _time;
	public int _index;

	float _timeLeft;

	public void ActiveButton(){
		_timeLeft = _time;
		GetComponent<UIButton>().isEnabled = false;
	}

	void Update(){
		if(_timeLeft > 0){
			_timeLeft -= Time.deltaTime;
			if(_timeLeft <= 0)
				GetComponent<UIButton>().isEnabled = true;
		}
		// The grey cover shrinks as the cooldown runs out.
		_mask.fillAmount = _timeLeft > 0 ? _timeLeft / _time : 0;
	}
}
