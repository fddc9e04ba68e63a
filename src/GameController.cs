using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// Sets up a stage of the battle (its four enemies, one a waypoint, the last the boss) and runs the
/// hero's attacks and skills.
/// </summary>
public class GameController : MonoBehaviour {

	public static GameObject[] arrCurrentEnemy;
	public static bool canAttack;
	public static bool isSkill;
	public static bool isPetAngry;
	public static int _expInMap;
	public static int _coinInMap;

	public PlayerController _player;
	public EnemyController _currentEnemy;
	public CameraController _cam;
	public GameObject _effEnemy;
	public UIController _uiController;
	// Enemy prefabs; the last is the boss.
	public GameObject[] _arrEnemy;
	// The hero's shot, tagged "Bullet".
	public GameObject _bullet;
	// One effect a skill; a shield skill has none.
	public GameObject[] _arrSkill;

	List<BulletData> _arrMyBullet = new List<BulletData>();
	// The angry state last passed on to the pet.
	bool? _petAngry;

	void Awake(){
		_expInMap = 0;
		_coinInMap = 0;
		canAttack = false;
		isSkill = false;
		isPetAngry = false;
		// Enemies grow 10% stronger and richer with each stage.
		float grow = 1 + GameVarriables._gameLevelCurrent * 0.1f;
		arrCurrentEnemy = new GameObject[4];
		for(int i = 0; i < 4; i++){
			GameObject prefab = i == 3 ? _arrEnemy[_arrEnemy.Length - 1] : _arrEnemy[Random.Range(0, _arrEnemy.Length - 1)];
			GameObject enemy = Instantiate(prefab, new Vector3(4.44f + i * 5, -2, 0), Quaternion.identity);
			EnemyController _enemy = enemy.GetComponent<EnemyController>();
			_enemy._healthMax *= grow;
			_enemy._health = _enemy._healthMax;
			_enemy._damage *= grow;
			_enemy._exp = (int)(_enemy._exp * grow);
			_enemy._coin = (int)(_enemy._coin * grow);
			_enemy._gameController = this;
			arrCurrentEnemy[i] = enemy;
		}
	}

	void Start(){
		for(int i = 0; i < 3; i++){
			BulletData _data = CSVReader.arrBulletData[i][GameVarriables._arrWeaponUsed[i]];
			_data._levelf = GameVarriables.levelBullet[i * 15 + GameVarriables._arrWeaponUsed[i]];
			_arrMyBullet.Add(_data);
		}
		_uiController.SettingAttackButton(_arrMyBullet);
	}

	/// <summary>
	/// An attack button: shoots its weapon while the fight is on and no skill runs, if the hero has
	/// the mana. Damage and mana cost follow the weapon's level as its info shows them.
	/// </summary>
	public void AttackBullet(CountDownButton btn){
		BulletData _data = _arrMyBullet[btn._index];
		int cost = (int)(_data._manaCost / Mathf.Pow(1.025f, _data._levelf));
		if(!canAttack || isSkill || _player._mana < cost)
			return;
		_player._mana -= cost;
		_player.Attack();
		btn.ActiveButton();
		GameVarriables._countAttackBullet[btn._index * 15 + GameVarriables._arrWeaponUsed[btn._index]]++;
		float damage = (int)(_data._damage * Mathf.Pow(_data._levelLocal == 1 ? 1.1f : 1.06f, _data._levelf)) + _player._damage;
		EnemyController enemy = _currentEnemy;
		GameObject bullet = Instantiate(_bullet, _player.transform.position, Quaternion.identity);
		bullet.transform.DOMove(enemy.transform.position, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
			Destroy(bullet);
			enemy.DamageEnemy(damage);
		});
	}

	public void MakeItemSupport(int skill){
		// Skills 9 and 10 are shields of 1 and 2 for 5 seconds.
		if(_arrSkill[skill] == null){
			_player.MakeArmor(skill - 8, 5f);
			return;
		}
		GameObject eff = Instantiate(_arrSkill[skill], _currentEnemy.transform.position, Quaternion.identity);
		if(eff.GetComponent<Rocket>() != null)
			eff.GetComponent<Rocket>()._gameController = this;
		if(eff.GetComponent<SlowTool>() != null)
			eff.GetComponent<SlowTool>()._gameController = this;
	}

	public void DestroyAllBullet(){
		foreach(GameObject bullet in GameObject.FindGameObjectsWithTag("Bullet"))
			Destroy(bullet);
		foreach(GameObject bullet in GameObject.FindGameObjectsWithTag("BulletEnemy"))
			Destroy(bullet);
	}

	/// <summary>
	/// Asked every frame; only a change is passed on, so the pet's angry animation plays. A hidden
	/// pet gets it once it is back.
	/// </summary>
	public void ActiveUltimate(bool active){
		if(_player._pet == null || !_player._pet.activeInHierarchy || _petAngry == active)
			return;
		_petAngry = active;
		_player._pet.SendMessage("ActiveUltimate", active);
	}
}
