/*
 * Holds one weapon's row of the weapon table: CSVReader builds each one from a line of Bullet.csv,
 * and CharacterWeaponAndSkill reads its resource name and frame to draw the equipped weapons.
 */
using UnityEngine;
/// <summary>
/// One weapon, as the weapon table lists it; _levelf is its upgrade level, set for the battle.
/// </summary>
[System.Serializable]
public class BulletData {
	public string _name;
	public string _nameResource;
	/// <summary>
	/// A value of 1 picks the first frame sprite in CharacterWeaponAndSkill; any other value picks
	/// the second.
	/// </summary>
	public int _frame;
	public string _des;
	public float _coolDown;
	public string _iconSkill1;
	public string _nameSkill1;
	public string _desSkill1;
	public string _iconSkill2;
	public string _nameSkill2;
	public string _desSkill2;
	public float _damage;
	public int _health;
	public int _manaCost;
	public int _levelLocal;
	public int _levelf;

	/// <summary>
	/// The parameters follow the file's columns 2 to 16 in order; _levelf is not among them and
	/// stays 0 until it is set.
	/// </summary>
	public BulletData(string _name, string _nameResource, int _frame, string _des, float _coolDown, string _iconSkill1, string _nameSkill1,
		string _desSkill1, string _iconSkill2, string _nameSkill2, string _desSkill2, float _damage, int _health, int _manaCost, int _levelLocal){
		this._name = _name;
		this._nameResource = _nameResource;
		this._frame = _frame;
		this._des = _des;
		this._coolDown = _coolDown;
		this._iconSkill1 = _iconSkill1;
		this._nameSkill1 = _nameSkill1;
		this._desSkill1 = _desSkill1;
		this._iconSkill2 = _iconSkill2;
		this._nameSkill2 = _nameSkill2;
		this._desSkill2 = _desSkill2;
		this._damage = _damage;
		this._health = _health;
		this._manaCost = _manaCost;
		this._levelLocal = _levelLocal;
	}
}
