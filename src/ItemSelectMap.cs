using UnityEngine;

/// <summary>
/// One stage on a map panel: its number, and a lock while it is beyond the unlocked stage.
/// </summary>
public class ItemSelectMap : MonoBehaviour {

	[HideInInspector]
	public int _indexMap;
	[HideInInspector]
	public UISelectMapController _controller;
	public GameObject _boxGift;
	public UILabel _labelIndex;
	public GameObject _lock;

	public void Refresh(){
		_labelIndex.text = (_indexMap + 1) + string.Empty;
		_lock.SetActive(_indexMap > GameVarriables._gameLevelUnlock);
	}

	public void SelectMap(){
		_controller.SelectMap(_indexMap);
	}
}
