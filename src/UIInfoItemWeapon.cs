/*
 * Weapon details panel. Refresh fills the icons, the level, the stat labels and bars, the skill
 * texts and the upgrade price from the shared GameVarriables arrays, indexed by _type * 15 +
 * _index. UpgradeWeapon charges the price that Refresh last computed, so Refresh must run before
 * the first upgrade. CheckUpgrade starts a level-up effect, raises the level, and redraws this
 * panel and the weapon list; when the effect finishes it may show a skill-unlock popup.
 */
using UnityEngine;

public class UIInfoItemWeapon : MonoBehaviour {
	[HideInInspector]
	public int _type, _index;
	[HideInInspector]
	public string _iconName, _frameName, _nametxt, _levelTxt, _desTxt;
	[HideInInspector]
	public int _attack, _health, _cost;
	[HideInInspector]
	public float _coolDown;
	[HideInInspector]
	public string _iconSkill1Txt,_nameSkill1Txt, _desSkill1Txt;
	[HideInInspector]
	public string _iconSkill2Txt,_nameSkill2Txt, _desSkill2Txt;
	[HideInInspector]
	public BulletData _data;
	public SelectWeaponController _controller;
	public UISelectMapController _uiController;
	#region variables
	public UISprite _iconFrame, _icon;
	public UILabel _name, _level, _des;
	public UILabel _attackPoint;
	public UISprite _attackBar;
	public UILabel  _healthPoint;
	public UISprite _healthBar;
	public UILabel _costPoint;
	public UISprite _costBar;
	public UILabel _coolDownPoint;
	public UISprite _coolDownBar;
	public UISprite _iconSkill1;
	public UILabel _nameSkill1, _desSkill1;
	public GameObject _maskSkill1, _btnUpgardeSkill1;
	public UILabel _costUpgradeSkill;
	public UISprite _iconCostUpgrade;
	public UISprite _iconSkill2;
	public UILabel _nameSkill2, _desSkill2;
	public GameObject _maskSkill2;
	public GameObject _btnUpgrade;
	public GameObject _uiLevelUp, _unlockSkill, _unlockSkillTut;
	public Transform _uiRoot;
	#endregion
	GameObject _effLevelUp;
	/// <summary>
	/// These are the per-type maxima that the stat bars divide by, with one entry per _type, so
	/// _type must be 0, 1 or 2.
	/// </summary>
	private float [] _arrMaxAttack = new float[]{280,350,550};
	private float [] _arrMaxHealth = new float[]{70,70,70};
	private float [] _arrMaxCost = new float[]{67,93,126};
	private float [] _arrMaxCoolDown = new float[]{5,5,10};
	/// <summary>
	/// This is the price of the next upgrade. It is set by Refresh and charged by UpgradeWeapon, in
	/// gold below level 6 and in diamonds from level 6.
	/// </summary>
	int costUpgardeBullet;
	public GameObject[] arrMaskSkills;
	public void Refresh () {
		// A stored level of 3 or more lifts the first skill mask, and 7 or more lifts the second.
		// CheckUpgrade uses the same thresholds to show the unlock popup.
		if(GameVarriables.levelBullet[_type *15 + _index]  >= 3)
		{
			arrMaskSkills[0].SetActive(false);
			if(GameVarriables.levelBullet[_type *15 + _index]  >= 7)
			{
				arrMaskSkills[1].SetActive(false);
			}
			else
			{
				arrMaskSkills[1].SetActive(true);
			}
		}
		else
		{
			arrMaskSkills[0].SetActive(true);
			arrMaskSkills[1].SetActive(true);
		}
		_iconFrame.spriteName = _frameName;
		_icon.spriteName = _iconName;
		_icon.MakePixelPerfect();
		_icon.transform.localScale = new Vector3(.8f,.8f,.8f);
		_name.text = _nametxt;
		// Stored levels start at 0, so the label shows one more: a stored 2 reads Lv 3.
		_level.text = "Lv "+ (GameVarriables.levelBullet[_type *15 + _index] + 1);
		_des.text = string.Empty;
		float result = 0;
		if(_data._levelLocal == 1)
		{
			result = 1.1f;
		}
		else
		{
			result = 1.06f;
		}
		// Stats read the level stored at slot _data._levelLocal - 1 of this type's block of 15.
		// Attack grows 10% per level when _levelLocal is 1, and 6% otherwise: damage 100 at level
		// 2 with factor 1.1 gives 121.
		_attackPoint.text = (int)((_data._damage) * Mathf.Pow(result,GameVarriables.levelBullet[_data._levelLocal +_type*15 - 1])) + string.Empty;
		_attackBar.fillAmount = (int)((_data._damage) * Mathf.Pow(result,GameVarriables.levelBullet[_data._levelLocal +_type*15 - 1])) / _arrMaxAttack[_type];
		_healthPoint.text = (_data._health + GameVarriables.levelBullet[_data._levelLocal + _type*15 - 1]) + string.Empty;
		_healthBar.fillAmount = (_data._health + GameVarriables.levelBullet[_data._levelLocal + _type*15 - 1]) / _arrMaxHealth[_type];
		// Mana cost shrinks by 2.5% per level and is truncated: 50 at level 4 gives about 45.3,
		// which is shown as 45.
		_costPoint.text = (int)((_data._manaCost)  / Mathf.Pow(1.025f,GameVarriables.levelBullet[_data._levelLocal +_type*15 - 1])) + string.Empty;
		_costBar.fillAmount = (int)((_data._manaCost)  / Mathf.Pow(1.025f,GameVarriables.levelBullet[_data._levelLocal +_type*15 - 1])) / _arrMaxCost[_type];
		_coolDownPoint.text = _coolDown + string.Empty;
		_coolDownBar.fillAmount = _coolDown/_arrMaxCoolDown[_type];
		#region skill
		_iconSkill1.spriteName = _iconSkill1Txt;
		_nameSkill1.text = _nameSkill1Txt;
		_desSkill1.text = _desSkill1Txt;
		_iconSkill2.spriteName = _iconSkill2Txt;
		_nameSkill2.text = _nameSkill2Txt;
		_desSkill2.text = _desSkill2Txt;
		if(GameVarriables._unlockBullet[_type *15 + _index] == 0)
		{
			_btnUpgardeSkill1.SetActive(false);
		}
		else
		{
			_btnUpgardeSkill1.SetActive(true);
		}
		#endregion
		// Stored level 9 is the cap (Lv 10). At the cap no price is set and the upgrade button is
		// hidden.
		if(GameVarriables.levelBullet[_type *15 + _index]  < 9)
		{
			// The price is worked out even on a panel without a cost label, as UpgradeWeapon charges it.
			if(GameVarriables.levelBullet[_type *15 + _index] < 6)
			{
				// The gold price is the base price for this level times 1 for _index 0, or times
				// _index + 0.6 otherwise, rounded down to a multiple of 10. For example, base 500
				// with _index 2 gives 1300.
				costUpgardeBullet = (int)(GameVarriables._priceUpgrade[_type][GameVarriables.levelBullet[_type *15 + _index]] * (_index == 0 ? 1 : _index + .6f) / 10)*10;
				if(_costUpgradeSkill != null)
					_iconCostUpgrade.spriteName = "sc_icon_jinbi";
			}
			else
			{
				// The diamond price is the base price plus 5 per _index, so base 50 with _index 3
				// gives 65.
				costUpgardeBullet = GameVarriables._priceUpgrade[_type][GameVarriables.levelBullet[_type *15 + _index]] + _index*5;
				if(_costUpgradeSkill != null)
					_iconCostUpgrade.spriteName = "sc_icon_zuanshi";
			}
			if(_costUpgradeSkill != null)
				_costUpgradeSkill.text = costUpgardeBullet + string.Empty;
			if(_btnUpgrade != null)
			{
				_btnUpgrade.SetActive(true);
			}
		}
		else
		{
			if(_btnUpgrade != null)
			{
				_btnUpgrade.SetActive(false);
			}
		}
	}
	public void UpgradeWeapon()
	{
		if(GameVarriables.levelBullet[_type *15 + _index]  < 9 )
		{
			// While _effLevelUp still exists, an effect is playing, so taps are ignored until its
			// Complete handler destroys it. If funds are short, the controller flashes the
			// matching currency label instead.
			if(_effLevelUp == null)
			{
				if(GameVarriables.levelBullet[_type *15 + _index] < 6)
				{
					if(GameVarriables._playerGold >= costUpgardeBullet)
					{
						GameVarriables._playerGold -= costUpgardeBullet;
						_uiController.RefeshCoinAndDiamond();
						CheckUpgrade();
					}
					else
					{
						_uiController.WarningCoin();
					}
				}
				else
				{
					if(GameVarriables.levelBullet[_type *15 + _index] >= 6)
					{
						if(GameVarriables._diamondTotal >= costUpgardeBullet)
						{
							GameVarriables._diamondTotal -= costUpgardeBullet;
							_uiController.RefeshCoinAndDiamond();
							CheckUpgrade();
						}
						else
						{
							_uiController.WarningGem();
						}
					}
				}
			}
		}
	}
	private void CheckUpgrade()
	{
		
		_effLevelUp = Instantiate(_uiLevelUp,_uiLevelUp.transform.position,transform.rotation) as GameObject;
		// This handler runs after the level increment below, so the level it checks is already the
		// new one. At level 3 it announces skill 1, and at level 7 it announces skill 2.
		_effLevelUp.GetComponent<Spine.Unity.SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState a, int b, int c){
			if(GameVarriables.levelBullet[_type *15 + _index]  == 3 || GameVarriables.levelBullet[_type *15 + _index]  == 7)
			{
				GameObject _unlockSkillDetail = Instantiate(_unlockSkill,_unlockSkill.transform.position,transform.rotation) as GameObject;
				if(GameVarriables.levelBullet[_type *15 + _index]  == 3)
				{
					_unlockSkillDetail.GetComponent<UnlockSkillUI>().SetSkillUnlock(_iconSkill1Txt, _nameSkill1Txt);
				}
				else
				{
					_unlockSkillDetail.GetComponent<UnlockSkillUI>().SetSkillUnlock(_iconSkill2Txt, _nameSkill2Txt);
				}
				_unlockSkillDetail.transform.parent = _uiRoot;
				_unlockSkillDetail.transform.localScale = new Vector3(1,1,1);
				if(GameVarriables._tutIndex == 16)
				{
					_unlockSkillTut = _unlockSkillDetail;
				}
			}
			Destroy(_effLevelUp);
		};
		
		// The attack counter restarts at 0. Refresh then prices the next level, and _controller
		// redraws its buttons.
		GameVarriables.levelBullet[_type *15 + _index] ++;
		GameVarriables._countAttackBullet[_type *15 + _index] = 0;
		Refresh();
		_controller.RefreshButton();
	}
}
