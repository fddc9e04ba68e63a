/*
 * Victory dialog. On enable it counts the win, subscribes to the rating callback, scales in and
 * then may show a rate prompt or a full ad, and reports the player level to the leaderboard. The
 * Set methods tween each reward counter up over two seconds, diamond rewards are also added to the
 * shared total at once, and SetItemDrop shows and unlocks a dropped weapon.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;


public class WinDialog : MonoBehaviour {

	public UILabel _coinLabel;
	public UILabel _expLabel;
	public UILabel _diamondLabel;
	public UILabel _diamondLabelStageBonus;
	public GameObject _diamonStageBonus;

	public GameObject _itemDrop;
	public UISprite _iconItemDrop;
	public UISprite _frameItemDrop;
	public UILabel _nameItemDrop;

	private int _coinValue;
	private int _expValue;
	private int _diamondValue;
	private int _diamondStageValue;



	void OnEnable(){
		GameVarriables.countAds++;
		UniRate.Instance.OnUserAttemptToRate += Rated;
		// From() makes the dialog grow from zero to its current scale, and ShowAds runs only after
		// that tween finishes.
		transform.DOScale(new Vector3(0,0,0),1).From().SetEase(Ease.OutBack).OnComplete(ShowAds);
		Social.ReportScore(GameVarriables._levelPlayer, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {});
	}

	private void ShowAds(){
		// The rate prompt comes every 5th win once level 3 is unlocked, until the player rates;
		// otherwise a full ad shows on every 2nd win past level 5.
		if(GameVarriables.countAds % 5 == 0 && GameVarriables._gameLevelUnlock >= 3 && !GameVarriables.isRate){
			UniRate.Instance.PromptIfNetworkAvailable();
		}
		else if(GameVarriables._gameLevelUnlock > 5 && GameVarriables.countAds % 2 == 0)
			AdsController.ShowAdsFull();

	}

	void OnDisable(){
		// Unsubscribing here pairs with OnEnable so that repeated openings do not stack Rated
		// handlers.
		UniRate.Instance.OnUserAttemptToRate -= Rated;
	}

	private void Rated(){
		GameVarriables.isRate = true;
	}

	public void SetCoin(int coin){
		DOTween.	To(()=> _coinValue, x=> _coinValue = x, coin, 2).OnUpdate(()=>{UpdateCoin(0);});
		}

	public void SetExp(int exp){
		DOTween.	To(()=> _expValue, x=> _expValue = x, exp, 2).OnUpdate(()=>{UpdateCoin(1);});
	}

	public void SetDiamond(int diamond){
		DOTween.	To(()=> _diamondValue, x=> _diamondValue = x, diamond, 2).OnUpdate(()=>{UpdateCoin(2);});
						// The total is credited immediately, not when the count-up finishes.
						GameVarriables._diamondTotal += diamond;
	}

	public void SetDiamondStage(int diamond){
		if(diamond == 0){
			_diamonStageBonus.SetActive(false);
		}
		else{
			_diamonStageBonus.SetActive(true);
		DOTween.	To(()=> _diamondStageValue, x=> _diamondStageValue = x, diamond, 2).OnUpdate(()=>{UpdateCoin(3);});
						GameVarriables._diamondTotal += diamond;
		}
	}

	public void SetItemDrop(BulletData _bulletData, bool isDrop){
		if(isDrop){
			_itemDrop.SetActive(true);
			_iconItemDrop.spriteName = _bulletData._nameResource;
			_iconItemDrop.MakePixelPerfect();
			if(_bulletData._frame == 1)
			_frameItemDrop.spriteName = "arm_bk1_1";
			else
			_frameItemDrop.spriteName = "arm_bk1_2";

			_nameItemDrop.text =_bulletData._name;
			// Weapons are stored fifteen per type, so type 2 with index 4 unlocks slot 34.
			GameVarriables._unlockBullet[GameVarriables._indexDropWeapon + GameVarriables._typeDropWeapon * 15] = 1;
			GameVarriables._arrNotiWeapon[GameVarriables._typeDropWeapon] = true;
		}
		else{
			_itemDrop.SetActive(false);
		}
	}

	/// <summary>
	/// The type selects which label shows its tweened value: 0 for coins, 1 for exp, 2 for diamonds
	/// and 3 for the stage bonus.
	/// </summary>
	private void UpdateCoin(int type){
		switch(type){
			case 0:
				_coinLabel.text = _coinValue + string.Empty;
				break;
			case 1:
				_expLabel.text = _expValue + string.Empty;
				break;
			case 2:
				_diamondLabel.text = _diamondValue + string.Empty;
				break;
			case 3:
				_diamondLabelStageBonus.text = _diamondStageValue + string.Empty;
				break;
			default:
			break;
		}
	}



}
