/*
 * Shows one quest row and lets the player claim it. QuestController fills the fields and calls
 * Refresh. The reward button appears only when the bullet at flat index _index + _typeTab * 15 is
 * at level 9.
 */
using UnityEngine;

public class QuestItem : MonoBehaviour {

	[HideInInspector]
	public int _typeTab;
	[HideInInspector]
	public int _index;
	[HideInInspector]
	public int _typePoint;
	[HideInInspector]
	public string _name;
	[HideInInspector]
	public int _diamond;
	[HideInInspector]
	public int _profilePoint;

	public UILabel _nameQuest;
	public UILabel _diamondLabel;
	public UILabel _profileLabel;
	public UILabel _profilePointLabel;

    public GameObject _btnReward;

    public QuestController _controller;

	// Use this for initialization
	void Start () {
		Refresh();
	}

	public void Refresh()
	{
		_nameQuest.text = _name;
		// Tab 0 is labeled Mana, tab 1 Health, and any other value Attack.
		if(_typeTab == 0)
			_profileLabel.text = "Mana";
		else if(_typeTab == 1)
			_profileLabel.text = "Health";
		else
			_profileLabel.text = "Attack";
		_diamondLabel.text = "+" + _diamond;
        _profilePointLabel.text = "+" + _profilePoint;
        if (GameVarriables.levelBullet[_index + _typeTab * 15] == 9)
        {
            _btnReward.SetActive(true);
        }
        else
        {
            _btnReward.SetActive(false);
        }
	}

	/// <summary>
	/// Claiming marks the quest done and adds its diamonds. It then rebuilds the tab, which removes
	/// this row, updates totals and badges, and refreshes the shown coin and diamond counts.
	/// _controller must be set beforehand.
	/// </summary>
	public void RewardQuest()
	{
        GameVarriables.arrQuestStatus[_typeTab,_index] = true;
        GameVarriables._diamondTotal += GameVarriables._diamondQuest[_typeTab][_index];
        _controller.ChoiceTab(_typeTab);
        _controller.Refresh();
        _controller._uiController.RefeshCoinAndDiamond();
	}
}
