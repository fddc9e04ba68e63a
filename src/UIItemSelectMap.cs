/*
 * Weapon list entry. Refresh copies the frame and icon sprites, sets the button's normal sprite to
 * the frame, and shows the level plus one. It hides the lock once the unlock flag at _type * 15 +
 * _indexItem is 1.
 */
using UnityEngine;

public class UIItemSelectMap : MonoBehaviour {
	public int _indexItem, _type;
	public string _frameName, _iconName;
	public int _level;
	public UISprite _frame, _icon;
	public GameObject _locked;
	public UILabel _levelTxt; 
	// Use this for initialization
	void Start () {
	
	}
	
	public void Refresh () {
		_frame.spriteName = _frameName;
		_icon.spriteName = _iconName;
		_frame.GetComponent<UIButton>().normalSprite = _frameName;
		_icon.MakePixelPerfect();
		_levelTxt.text = "Lv " + (GameVarriables.levelBullet[_type *15 + _indexItem] + 1);
		if(GameVarriables._unlockBullet[_indexItem + _type *15] == 1)
		{
			_locked.SetActive(false);
		}
		else
		{
			_locked.SetActive(true);
		}
	}
}
