/*
 * Shows one row of the character stat upgrade screen. Refresh prices the next upgrade, lights up
 * to ten level pips, chooses between the max label, the upgrade button or a level requirement, and
 * shows the current base stat. UpgardeItem spends gold, raises the shared level, and refreshes
 * both the row and the coin display.
 */
using UnityEngine;

public class PointCharacterUI : MonoBehaviour {

	public int _type;

	public UILabel _nameLabel;
	public UILabel _pointLabel;
	public UILabel _pointAddLabel;
	public UILabel _requireLabel;
	public GameObject _btnUpgrade;

	public UILabel _costUpgrade;
	public UILabel _maxPointLabel;
	public GameObject[] _pointsUpgrade;
	public UISelectMapController _uiController;

	[HideInInspector]
	public int _level;

	[HideInInspector]
	public int _cost;
	[HideInInspector]
	private string[] _arrName = {"Health", "Mana", "Armor", "Attack", "Increase Exp", "Increase Gold"};
	[HideInInspector]
	private int[] _levelRequires = {5, 13, 22, 31, 40, 43};

	void OnEnable(){
		Refresh();
	}

	public void Refresh(){
		_nameLabel.text = _arrName[_type];
		// The cost grows by 1.8 times per level: a base cost of 100 at level 2 gives (int)(100 *
		// 3.24) = 324.
		_cost = (int)(GameVarriables._arrCostUpgradeChar[_type] * Mathf.Pow(1.8f, GameVarriables.levelPointChar[_type]));
		_costUpgrade.text = _cost + string.Empty;

		for(int i = 0;i < 10; i++){
			if(i < GameVarriables.levelPointChar[_type]){
				_pointsUpgrade[i].SetActive(true);
			}
			else{
				_pointsUpgrade[i].SetActive(false);
			}
		}

		// Level 10 is the cap. Below it, the upgrade button appears only once the player level
		// reaches the requirement, and the label shows the requirement plus one.
		if(GameVarriables.levelPointChar[_type] == 10){
			_maxPointLabel.gameObject.SetActive(true);
			_btnUpgrade.SetActive(false);
			_requireLabel.gameObject.SetActive(false);
		}
		else if(GameVarriables._levelPlayer >= _levelRequires[_type]){
			_maxPointLabel.gameObject.SetActive(false);
			_btnUpgrade.SetActive(true);
			_requireLabel.gameObject.SetActive(false);
		}
		else{
			_maxPointLabel.gameObject.SetActive(false);
			_btnUpgrade.SetActive(false);
			_requireLabel.gameObject.SetActive(true);
			_requireLabel.text = "Require \n Lv " + (_levelRequires[_type] + 1);
		}

		if(GameVarriables.levelPointChar[_type] == 0){
			_pointAddLabel.text = string.Empty;
		}
		else{
			// Shows the total bonus, so level 3 with a per-level increase of 5 gives "+15".
			_pointAddLabel.text = "+" + GameVarriables.levelPointChar[_type] * GameVarriables._increasePointChar[_type];
		}
		SetPointPlayer(_type);


	}

	public void UpgardeItem(){
		if(GameVarriables._playerGold >= _cost){
			GameVarriables.levelPointChar[_type] ++;
			GameVarriables._playerGold -= _cost;
			_uiController.RefeshCoinAndDiamond(); 
			Refresh();
		}
		else{
			_uiController.WarningCoin();
		}
	}

	private void SetPointPlayer(int _typePoint){

		switch(_typePoint){
			case 0:
				// Base stats scale with the chosen character and the player level: health for
				// character index 1 at level 10 is 25 * 4 + 60 = 160.
				_pointLabel.text = (25 * ((GameVarriables._choiceChar + 1)* 2) + GameVarriables._levelPlayer * 6) + string.Empty;
				break;
			case 1:
				_pointLabel.text = (10 * ((GameVarriables._choiceChar + 1) * 2) + GameVarriables._levelPlayer) + string.Empty;
				break;
			case 2:
				_pointLabel.text = (3 * ((GameVarriables._choiceChar + 1) * 2) + Mathf.FloorToInt(0.5f * GameVarriables._levelPlayer)) + string.Empty;
				break;
			case 3:
				_pointLabel.text = (2 * ((GameVarriables._choiceChar + 1) * 2) + Mathf.FloorToInt(1.5f * GameVarriables._levelPlayer)) + string.Empty;
				break;
			case 4:
				_pointLabel.text = 0 + string.Empty;
				break;
			case 5:
				_pointLabel.text = 0 + string.Empty;
				break;
			default:
			break;
		}


	}
}
