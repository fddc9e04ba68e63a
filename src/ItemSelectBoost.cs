using UnityEngine;

/// <summary>
/// One boost of the boost dialog: its stock, and a tick while it is chosen.
/// </summary>
public class ItemSelectBoost : MonoBehaviour {

	public int _index;
	public UILabel _countLabel;
	public GameObject _tick;

	public void Refresh(){
		_countLabel.text = "x" + GameVarriables.coutBoost[_index];
	}
}
