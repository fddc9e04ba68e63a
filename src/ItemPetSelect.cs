using UnityEngine;

/// <summary>
/// One pet of the pet dialog: locked with its buy button until owned, and marked while in use.
/// </summary>
public class ItemPetSelect : MonoBehaviour {

	public int _index;
	public GameObject _lock;
	public GameObject _btnBuy;
	public GameObject _used;

	public void Refresh(){
		bool owned = GameVarriables._levelPet[_index] >= 0;
		_lock.SetActive(!owned);
		_btnBuy.SetActive(!owned);
		_used.SetActive(GameVarriables._petUse == _index);
	}
}
