/*
 * Skill-unlock popup. SetSkillUnlock shows the icon and name, and CloseDialog destroys the popup
 * only once the tutorial step passes 26.
 */
using UnityEngine;

public class UnlockSkillUI : MonoBehaviour {

	public UISprite _icon;
	public UILabel _nameLabel; 

	public void SetSkillUnlock(string _nameIcon, string _name)
	{
		_icon.spriteName = _nameIcon;
		_nameLabel.text = _name;
	}
	public void CloseDialog()
	{
		if(GameVarriables._tutIndex > 26)
		{
			Destroy(gameObject);
		}
	}
}
