/*
 * Shows the hero's three equipped weapons and two skill slots from the saved choices in
 * GameVarriables, redrawing them each time the object is enabled. It also opens the weapon or
 * skill chooser for a slot.
 */
using UnityEngine;

/// <summary>
/// The hero's equipped weapons and skills on the map; each opens its dialog.
/// </summary>
public class CharacterWeaponAndSkill : MonoBehaviour {

	public UISprite[] _arrIconWeapon;
	public UISprite[] _arrFrameWeapon;
	public UILabel[] _arrLevelWeapon;
	public GameObject[] _arrSkillSlot;
	public UISprite[] _arrIconSkill;

	public SelectWeaponController _weaponController;
	public SelectSkillController _skillController;

	void OnEnable(){
		Refresh();
	}

	public void Refresh(){
		for(int i = 0; i < _arrIconWeapon.Length; i++){
			// Row i of the table is weapon type i; _arrWeaponUsed[i] picks which of its 15 weapons
			// is equipped.
			BulletData _data = CSVReader.arrBulletData[i][GameVarriables._arrWeaponUsed[i]];
			_arrIconWeapon[i].spriteName = _data._nameResource;
			_arrFrameWeapon[i].spriteName = _data._frame == 1 ? "arm_bk1_1" : "arm_bk1_2";
			// Levels are stored flat and 0-based, 15 per type: weapon 4 of type 2 reads
			// levelBullet[34], and a stored 0 shows "Lv 1".
			_arrLevelWeapon[i].text = "Lv " + (GameVarriables.levelBullet[i * 15 + GameVarriables._arrWeaponUsed[i]] + 1);
		}
		// Slot codes: -2 hides the slot, -1 shows it empty.
		for(int i = 0; i < _arrSkillSlot.Length; i++){
			_arrSkillSlot[i].SetActive(GameVarriables._skillUse[i] > -2);
			_arrIconSkill[i].enabled = GameVarriables._skillUse[i] >= 0;
			// A code of 0 or more indexes the table of skill icon names.
			if(GameVarriables._skillUse[i] >= 0)
				_arrIconSkill[i].spriteName = GameVarriables._nameIconSkill[GameVarriables._skillUse[i]];
		}
	}

	// Opening a type's weapons clears its badge.
	public void ShowWeapon(int type){
		GameVarriables._arrNotiWeapon[type] = false;
		_weaponController.typeTab = type;
		_weaponController.gameObject.SetActive(true);
		_weaponController.InstanceBulletButton(type);
	}

	public void ShowSkill(int slot){
		_skillController.type = slot;
		_skillController.gameObject.SetActive(true);
		_skillController.InstanceSkillButton(slot);
		// Opening a skill hides this panel; opening weapons leaves it shown.
		gameObject.SetActive(false);
	}
}
