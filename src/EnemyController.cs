using UnityEngine;
using DG.Tweening;

/// <summary>
/// One enemy of the stage. While the fight is on it shoots the hero every _attackTime seconds; the
/// hero's hits tween its health down, and at 0 it gives its exp and coin, drops its props, ends the
/// fight and lets the hero walk on. Hits count only while the fight is on.
/// </summary>
public class EnemyController : MonoBehaviour {

	public float _health;
	public float _healthMax;
	public float _damage;
	// Health and mana that each hit drains from the hero; 0 for a plain hit.
	public float _drain;
	public int _exp;
	public int _coin;
	public float _attackTime = 2f;
	public GameObject _bullet;
	public GameObject[] _arrProp;
	public Spine.Unity.SkeletonAnimation _animator;
	public GameController _gameController;
	public Tweener tweenHealth;

	bool _isAttack, _isDead;
	float _timeAttack, _timeSlow, _speed = 1;
	GameObject _bulletFly;
	Tweener _tweenBullet;

	public void FireBullet2(){
		_isAttack = true;
		_timeAttack = _attackTime;
	}

	void Update(){
		if(_timeSlow > 0){
			_timeSlow -= Time.deltaTime;
			if(_timeSlow <= 0)
				_speed = 1;
		}
		// Shots wait while the hero walks or is dead, and while a skill of the pet runs.
		if(!_isAttack || !GameController.canAttack || GameController.isSkill)
			return;
		_timeAttack -= Time.deltaTime * _speed;
		if(_timeAttack <= 0){
			_timeAttack = _attackTime;
			Fire();
		}
	}

	void Fire(){
		_animator.state.SetAnimation(0, "attack", false);
		PlayerController player = _gameController._player;
		GameObject bullet = Instantiate(_bullet, transform.position, transform.rotation);
		_bulletFly = bullet;
		_tweenBullet = bullet.transform.DOMove(player.transform.position, 1f).SetEase(Ease.Linear).OnComplete(() => {
			Destroy(bullet);
			// The turtle's shell, while it is on the hero, takes the hit.
			TurtleOld[] shells = FindObjectsOfType(typeof(TurtleOld)) as TurtleOld[];
			if(shells.Length > 0){
				shells[0].ActiveCollision();
				return;
			}
			player.DamagePlayer(_damage);
			if(_drain > 0){
				player.LostHeal(_drain);
				player.LostMana(-_drain);
			}
		});
	}

	public void CancelAttackBullet(){
		_tweenBullet.Kill();
		if(_bulletFly != null)
			Destroy(_bulletFly);
	}

	/// <summary>
	/// For time seconds the attacks run at speed times their pace; 0 stops them.
	/// </summary>
	public void SlowEnemy(float time, float speed){
		_timeSlow = time;
		_speed = speed;
	}

	public void DamageEnemyBird(float damage){
		DamageEnemy(damage);
	}

	public void DamageEnemy(float damage){
		if(_isDead || !GameController.canAttack)
			return;
		tweenHealth.Complete();
		float healthLeft = Mathf.Max(_health - damage, 0);
		tweenHealth = DOTween.To(() => _health, x => _health = x, healthLeft, 0.3f);
		if(healthLeft > 0){
			_animator.state.SetAnimation(0, "injured", false);
			return;
		}
		_isDead = true;
		_isAttack = false;
		GameController.canAttack = false;
		CancelAttackBullet();
		foreach(TurtleOld shell in FindObjectsOfType(typeof(TurtleOld)) as TurtleOld[])
			shell.DestroyThis();
		_animator.state.SetAnimation(0, "death", false);
		_gameController._player.MakeTextExpAndCoin(_exp, _coin);
		// Props in the order of their animations: gold, exp, then the boss's chest.
		for(int i = 0; i < _arrProp.Length; i++){
			GameObject prop = Instantiate(_arrProp[i], new Vector3(transform.position.x + i * 0.3f, transform.position.y, 0), transform.rotation);
			prop.GetComponent<PropDropController>()._gameController = _gameController;
			prop.GetComponent<PropDropController>().SetAnim(i);
		}
		_gameController._player.MovePlayer();
		Destroy(gameObject, 1.5f);
	}
}
