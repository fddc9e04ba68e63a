using UnityEngine;

/// <summary>
/// One skill of the previewed pet: its level, or a lock while it is locked (-1).
/// </summary>
public class ItemSkillPet : MonoBehaviour {

	public UISprite _icon;
	public UILabel _levelLabel;
	public GameObject _lock;

	public void Refresh(int pet, int skill){
		_icon.spriteName = "pet" + (pet + 1) + "_skill" + (skill + 1);
		if(GameVarriables._levelSkillPet[pet, skill] < 0){
			_lock.SetActive(true);
			_levelLabel.text = string.Empty;
		}
		else{
			_lock.SetActive(false);
			_levelLabel.text = "Lv " + (GameVarriables._levelSkillPet[pet, skill] + 1);
		}
	}
}
