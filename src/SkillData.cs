/*
 * Serializable record holding one skill's level, name, cooldown, upgrade cost and several
 * descriptive strings; the constructor copies each argument into the field of the same name.
 */
using UnityEngine;
/// <summary>
/// Lets Unity serialize the public fields, for example to show and edit them in the Inspector.
/// </summary>
[System.Serializable]
public class SkillData {
	public int _level;
	public string _name;
	public float _coolDown;
	public int _costUpgrade;
	public string _skill1;
	public string _nameResource;
	public string _des;
	public string _iconSkill1;
	public string _nameskill1;
	public string _desSkill1;

	public SkillData(int _level,string _name,float _coolDown, int _costUpgrade, string _skill1, string _nameResource, 
		string _des, string _iconSkill1, string _nameskill1, string _desSkill1){
		this._level = _level;
		this._name = _name;
		this._coolDown = _coolDown;
		this._costUpgrade = _costUpgrade;
		this._skill1 = _skill1;
		this._nameResource = _nameResource;
		this._des = _des;
		this._iconSkill1 = _iconSkill1;
		this._nameskill1 = _nameskill1;
		this._desSkill1 = _desSkill1;

	}
}
