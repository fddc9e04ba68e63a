/*
 * Main menu controller. Awake signs in to Google Play Games once and applies the sound setting,
 * each touch spawns a click effect, and Update sets the four notification badges every frame. Each
 * Show method hides the ObjectNonNgui objects before opening its dialog, and most Hide methods
 * restore them through ShowAllObject, which also refreshes every ItemSelectMap. Currency, level
 * and experience displays are redrawn from GameVarriables, and purchases go to InappController.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class UISelectMapController : MonoBehaviour {
	public GameObject _dialogDailyGift, _petDialog, _weaponDialog, _questDialog, _charDialog, _selectMapDialog, _buyBoostDialog,_buyCoinDialog,_settingDialog,_buyDiamondDialog,_changeCharDialog,_effectClick, _shopDialog,_birdDialog, _giftReward;
	public UILabel _labelReward;
	/// <summary>
	/// These objects are hidden while a dialog is open, and null entries are skipped.
	/// ObjectNonNgui2 is used by the character-change flow.
	/// </summary>
	public List<GameObject> ObjectNonNgui = new List<GameObject>();
	public List<GameObject> ObjectNonNgui2 = new List<GameObject>();
	public CharacterWeaponAndSkill _weaponAndSkill;
	public UILabel _diamodTxt, _coinTxt;
	public Camera _cam;
	public GameObject[] _char;
	public GameObject[] _char1;
	public Spine.Unity.SkeletonDataAsset[] _dataSpine;
	public UILabel[] _levelTxt;
	public UISlider[] _expBar;
	public GameObject[] _arrNoti;
	public SelectWeaponController _selectWeaponController;
	public GameObject _birdNoti;
	DG.Tweening.Tween _warningGem, _warningGold;
	/// <summary>
	/// These hold the green and blue channels of the flashing currency labels, tweened from 0 to 1.
	/// </summary>
	float _colorGem = 1, _colorGold = 1;

	void Awake()
	{
		GooglePlayGames.PlayGamesPlatform.Activate();
		// isLoginSuccess is static, so once sign-in has succeeded, later Awake calls skip
		// authenticating.
		if(!isLoginSuccess)
		{
		    // authenticate user:
		    Social.localUser.Authenticate((bool success) => {
		        if(success)
					{
		                isLoginSuccess = true;
		                Debug.Log("You've successfully logged in");
					}
				else
				{
		            Debug.Log("Login failed for some reason");
		        }
		    });
		}

		if(GameVarriables.isSound)
		{
			AudioController.SetCategoryVolume("Music", 1);
			AudioController.SetCategoryVolume("Sound", 1);
		}
		else
		{
			AudioController.SetCategoryVolume("Music", 0);
			AudioController.SetCategoryVolume("Sound", 0);
		}
	    AudioController.PlayMusic("BGMenu");
	}

	void TouchStart(Gesture ges)
	{
		if(ges != null)
		{
			// The effect spawns at the touch point converted by _cam and destroys itself when its
			// Spine animation completes. Every touch also redraws the currency labels.
			GameObject _effClick = Instantiate(_effectClick, _cam.ScreenToWorldPoint(ges.position),  _effectClick.transform.rotation) as GameObject;
			_effClick.GetComponent<Spine.Unity.SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState a, int b, int c){
				Destroy(_effClick);
			};
			AudioController.Play("Click");
			RefeshCoinAndDiamond();
		}
	}

	void OnEnable()
	{
		// The time scale is forced back to 1 whenever the menu is enabled. OnDisable removes the
		// touch handler added here.
		Time.timeScale = 1;
		RefeshCoinAndDiamond();
		EasyTouch.On_TouchStart += TouchStart;
	}
	void OnDisable()
	{
		EasyTouch.On_TouchStart -= TouchStart;
	}
	void Update()
	{
		CheckNotiAll();
	}
	/// <summary>
	/// Badge slots are 0 quest, 1 pet, 2 weapon and 3 character. The weapon badge is cleared first
	/// and is set again if any _arrNotiWeapon entry is true.
	/// </summary>
	void CheckNotiAll()
	{
		#region quest
		if(QuestController.IsNoti())
		{
			_arrNoti[0].SetActive(true);
		}
		else
		{
			_arrNoti[0].SetActive(false);
		}
		#endregion
		#region weapon
		_arrNoti[2].SetActive(false);
		for(int i = 0; i < GameVarriables._arrNotiWeapon.Length; i ++)
		{
			if(GameVarriables._arrNotiWeapon[i])
			{
				_arrNoti[2].SetActive(true);
				break;
			}
		}
		#endregion
		#region pet
		if(GameVarriables.NotiPet)
		{
			_arrNoti[1].SetActive(true);
		}
		else
		{
			_arrNoti[1].SetActive(false);
		}
		#endregion
		#region char
		if(GameVarriables.NotiChar)
		{
			_arrNoti[3].SetActive(true);
		}
		else
		{
			_arrNoti[3].SetActive(false);
		}
		#endregion
	}
	public void GetAddPointQuest()
	{
		// For each of the 3 quest groups, this sums the points of the finished quests among its
		// 15. If only quests 0 and 4 of group 1 are done, worth 10 and 20, then _addPointQuest[1]
		// is 30.
		for(int i = 0; i < 3; i ++)
		{
			GameVarriables._addPointQuest[i] = 0;
			for(int j = 0;j < 15; j ++)
			{
				if(GameVarriables.arrQuestStatus[i,j])
				{
					GameVarriables._addPointQuest[i] += GameVarriables._pointQuest[i][j];
				}
			}
		}
	}
	public void OpenReward(int bonus)
	{
		HideAllObject();
		_labelReward.text = bonus + string.Empty;
		_giftReward.SetActive(true);
		// Diamonds are credited when the reward opens, not in CloseReward.
		GameVarriables._diamondTotal += bonus;

	}
	public void CloseReward()
	{
		ShowAllObject();
		_giftReward.SetActive(false);

	}
	public void WarningGem()
	{
		// The previous flash is ended first. _colorGem is zeroed before the ternary, so the target
		// is always 1. Five 0.1 s restart loops flash the label from red to white over 0.5 s.
		_warningGem.Complete();
		_colorGem = 0;
		_warningGem = DOTween.To(()=> _colorGem, x=> _colorGem = x, (_colorGem == 0) ? 1 : 0, .1f).SetLoops(5).SetEase(Ease.Linear).OnUpdate(()=> _diamodTxt.color = new Color(1,_colorGem,_colorGem,1));
	}
	public void WarningCoin()
	{
		// This is the same flash as WarningGem, on the coin label.
		_warningGold.Complete();
		_colorGold = 0;
		_warningGold = DOTween.To(()=> _colorGold, x=> _colorGold = x, (_colorGold == 0) ? 1 : 0, .1f).SetLoops(5).SetEase(Ease.Linear).OnUpdate(()=> _coinTxt.color = new Color(1,_colorGold,_colorGold,1));
	}
	public void HideBuyBoostDialog()
	{
		_buyBoostDialog.SetActive(false);
	}
	public void HideSelectMapDialog()
	{
		ShowAllObject();
		_selectMapDialog.SetActive(false);
	}
	public void ShowCharDialog()
	{
		RefreshChar();
		HideAllObject();
		_charDialog.SetActive(true);
	}
	public void ShowBuyBoostDialog()
	{
		HideAllObject();
		_buyBoostDialog.SetActive(true);
	}
	public void ShowBuyCoinDialog()
	{
		HideAllObject();
		_buyCoinDialog.SetActive(true);
	}
	public void HideBuyCoinDialog()
	{
		ShowAllObject();
		_buyCoinDialog.SetActive(false);
	}
	public void ShowBuyDiamondDialog()
	{
		HideAllObject();
		_buyDiamondDialog.SetActive(true);
	}
	public void HideBuyDiamondDialog()
	{
		ShowAllObject();
		_buyDiamondDialog.SetActive(false);
	}
	public void HideCharDialog()
	{
		ShowAllObject();
		_charDialog.SetActive(false);
	}
	public void ShowQuestDialog()
	{
		HideAllObject();
		_questDialog.SetActive(true);
	}
	public void HideQuestDialog()
	{
		ShowAllObject();
		_questDialog.SetActive(false);
	}
	public void ShowSettingDialog()
	{
		HideAllObject();
		_settingDialog.SetActive(true);
	}
	public void HideSettingDialog()
	{
		ShowAllObject();
		_settingDialog.SetActive(false);
	}
	public void ShowPetDialog()
	{
		HideAllObject();
		_petDialog.SetActive(true);

	}
	public void HidePetDialog()
	{
		ShowAllObject();
		_petDialog.SetActive(false);

	}
	public void ShowWeaponDialog()
	{
		HideAllObject();
		RefreshChar();
		_weaponDialog.SetActive(true);
	}
	public void HideWeaponDialog()
	{
		ShowAllObject();
		RefreshChar();
		_weaponDialog.SetActive(false);
	}
	public void ShowShopDialog()
	{
		HideAllObject();
		_shopDialog.SetActive(true);
	}
	public void HideShopDialog()
	{
		RefreshChar();
		_shopDialog.SetActive(false);
	}
	public void ShowBirdDialog()
	{
		HideAllObject();
		_birdDialog.SetActive(true);
	}
	public void HideBirdDialog()
	{
		RefreshChar();
		_birdDialog.SetActive(false);
	}
	public void ShowDailyGift()
	{
		HideAllObject();
		_dialogDailyGift.SetActive(true);
	}
	public void CloseDailyGift()
	{
		ShowAllObject();
		_dialogDailyGift.SetActive(false);
	}
	void HideAllObject()
	{
		for(int i = 0 ; i < ObjectNonNgui.Count;  i ++)
		{
			if(ObjectNonNgui[i] != null)
			{
				ObjectNonNgui[i].SetActive(false);
			}
		}
	}
	public void ShowAllObject()
	{
		for(int i = 0 ; i < ObjectNonNgui.Count;  i ++)
		{
			if(ObjectNonNgui[i] != null)
			{
				ObjectNonNgui[i].SetActive(true);
			}
		}
		// _levelPet[0] is -1 until the pet is owned; from then on the bird badge is hidden.
		if(GameVarriables._levelPet[0] >= 0)
		{
			_birdNoti.SetActive(false);
		}
		// Every ItemSelectMap in the scene is refreshed so that level and lock changes made in a
		// dialog show on return.
		ItemSelectMap[] items = FindObjectsOfType(typeof(ItemSelectMap)) as ItemSelectMap[];
		foreach(ItemSelectMap item in items)
		{
			item.Refresh();
		}
	}
	void HideAllObject2()
	{
		for(int i = 0 ; i < ObjectNonNgui2.Count;  i ++)
		{
			if(ObjectNonNgui2[i] != null)
			{
				ObjectNonNgui2[i].SetActive(false);
			}
		}
	}
	void ShowAllObject2()
	{
		for(int i = 0 ; i < ObjectNonNgui2.Count;  i ++)
		{
			if(ObjectNonNgui2[i] != null)
			{
				ObjectNonNgui2[i].SetActive(true);
			}
		}
		RefreshChar();

	}
	public void SelectMap(int _index)
	{
		// Maps above _gameLevelUnlock are ignored. The chosen map is stored before its dialog
		// opens.
		if(_index <= GameVarriables._gameLevelUnlock)
		{
			HideAllObject();
			GameVarriables._gameLevelCurrent = _index;
			_selectMapDialog.SetActive(true);
		}
	}

	#region changeChar
	public void ChangeCharacter()
	{
		HideAllObject2();

		_changeCharDialog.SetActive(true);

	}
	public void CloseChangeCharacter()
	{
		// The character dialog is refreshed first. ShowAllObject2 then redraws the menu
		// characters, and _weaponAndSkill updates last.
		_charDialog.GetComponent<CharacterControllerDialog>().RefreshChar();
		_changeCharDialog.SetActive(false);
		ShowAllObject2();
		_weaponAndSkill.Refresh();
	}
	#endregion
	public void RefeshCoinAndDiamond()
	{
		_diamodTxt.text = GameVarriables._diamondTotal + string.Empty;
		_coinTxt.text = GameVarriables._playerGold + string.Empty;
	}
	public void RefreshChar()
	{
		// Only the character at _choiceChar is shown, in both _char and _char1; _char1 must be at
		// least as long as _char.
		for(int i = 0; i < _char.Length; i ++ )
		{
			if(i == GameVarriables._choiceChar)
			{
				_char[i].SetActive(true);
				_char1[i].SetActive(true);
			}
			else
			{
				_char[i].SetActive(false);
				_char1[i].SetActive(false);
			}
		}
		// Level n costs (int)(1.15^n * 100) experience. The costs of the levels below the current
		// one are subtracted from the total, and the remainder is divided by the current level's
		// cost: at level 0 with 40 experience, the bar is 0.4.
		float _levelUpdateExp = (int)(Mathf.Pow(1.15f, GameVarriables._levelPlayer) * 100);
		float _subExp = GameVarriables._playerExp;
		for(int i = 0 ;  i < GameVarriables._levelPlayer; i ++)
		{
			_subExp -= (GameVarriables._levelPlayer > 0 ?  (int)(Mathf.Pow(1.15f, i) * 100) :0 ); 
		}
		for(int i = 0 ; i < _levelTxt.Length; i++)
		{
			_levelTxt[i].text = (GameVarriables._levelPlayer + 1) + string.Empty;
			_expBar[i].value = _subExp / _levelUpdateExp;
		}
	}
	public void BuyBird()
	{
		InappController.BuyProductID(InappController._chickenWarrior);
	}
	public void BuyBirdSuccess()
	{
		// The pet is granted only while unowned (-1), and any of its two skills still at -1 are
		// set to 0. Selection and the 500 diamonds and 20000 gold are applied on every call.
		if(GameVarriables._levelPet[0] == -1)
		{
			GameVarriables._levelPet[0] = 0;
			for(int i = 0; i < 2; i ++)
			{
				if(GameVarriables._levelSkillPet[0,i] == -1)
				{
					GameVarriables._levelSkillPet[0,i] = 0;
				}
			}

		}
		GameVarriables._petUse = 0;
		GameVarriables._diamondTotal += 500;
		GameVarriables._playerGold += 20000;
		RefeshCoinAndDiamond();
		HideBirdDialog();
	}

	public void BuyGold1()
	{
		InappController.BuyProductID(InappController._30000Gold);
	}
	public void BuyGold2()
	{
		InappController.BuyProductID(InappController._80000Gold);
	}
	public void BuyGold3()
	{
		InappController.BuyProductID(InappController._200000Gold);
	}
	public void BuyDiamond1()
	{
		InappController.BuyProductID(InappController._600Diamond);
	}
	public void BuyDiamond2()
	{
		InappController.BuyProductID(InappController._1500Diamond);
	}
	public void BuyDiamond3()
	{
		InappController.BuyProductID(InappController._3500Diamond);
	}

	#region watch Video
	public GameObject _dialogWatchVideo;

	public void ReceiveGift(GameObject _gift)
	{
		_dialogWatchVideo.SetActive(true);
		// The tapped gift and the menu objects are hidden while the video dialog is open.
		_gift.SetActive(false);
		HideAllObject();
	}
	#endregion
	#region leaderboard
	public static bool isLoginSuccess;
	public void  OpenRank()
	{
		// The cast to PlayGamesPlatform holds because Awake activated that platform.
		if(isLoginSuccess)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI("LEADERBOARD_ID_PLACEHOLDER");
		}

	}
	#endregion

}
