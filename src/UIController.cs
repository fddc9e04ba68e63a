/*
 * Loads the background for the current level, sets up the pet ultimate button and skill slots at
 * start, then runs the battle HUD. Attack buttons slide in or out depending on
 * GameController.canAttack, and PlayerController calls MoveUI right after it changes that flag. A
 * static rage value is filled by hits on the player and read every frame to switch the pet
 * ultimate on or off. It also refreshes the currency labels each frame and opens the win,
 * game-over and pause dialogs.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Spine.Unity;

public class UIController : MonoBehaviour
{
    public GameController _gameController;
    public GameObject[] arrButtonAttack;
    public GameObject[] _arrSkillAttack;//Mảng chứa nút Skill
    public GameObject _ultimateButton;//Nút đang nộ của Pet
    public UISprite _btnSkillPet;
    public UISprite[] arrIconBullet; //Mảng chứa icon Bullet trên nút attack và Icon 2 trên thanh đáy
    public UISprite[] _arrFrame;//Mảng chứa 3 Frame đạn
    public UISprite[] _arrFrame2Attack;//Mảng chứa 3 Frame đạn bên trên

    public UISprite _angryBar;//Thanh nộ
    public BoxCollider _angryBox;//Vùng có thể click để đổi pet
    /// <summary>
    /// Static, so it is shared by every instance. SettingUltimateButton resets it to 0 and
    /// PlayerController.DamagePlayer adds 1 per hit; at 20 the bar is full and the ultimate turns
    /// on.
    /// </summary>
    public static float _angryValue;//Tổng số điểm nộ
    public GameObject _winDialog;
    public GameObject _gameOverDialog;
    public GameObject _pauseDialog;

    public SkeletonAnimation _bgGamePlay;//Background game

    public SkeletonDataAsset[] _dataBG;//Data của background

    public UILabel _diamodTxt;//Số Diamond
    public UILabel _coinTxt;//Số Gold
    void Awake()
    {
        // The old asset's data is cleared before the swap so that Initialize(true) rebuilds the
        // skeleton from the new asset.
        _bgGamePlay.skeletonDataAsset.Reset();//Xóa Skeleton cũ
        // Two lookups: the current level indexes arrMapBG, and that entry indexes _dataBG.
        _bgGamePlay.skeletonDataAsset = _dataBG[GameVarriables.arrMapBG[GameVarriables._gameLevelCurrent]];//Thay đổi Skeleton
        _bgGamePlay.Initialize(true);//Khởi tạo lại Skeleton
    }
    void Start()
    {
        SettingUltimateButton();
        SettingSkillButton();
    }

    void SettingUltimateButton()
    {
        _angryValue = 0;
        // A negative _petUse means no pet, so the button is hidden. Sprite names count from 1, so
        // pet 0 uses "zd_jineng1".
        if (GameVarriables._petUse >= 0)
        {
            _ultimateButton.gameObject.SetActive(true);
            _btnSkillPet.spriteName = "zd_jineng" + (GameVarriables._petUse+1);
            _btnSkillPet.MakePixelPerfect();

        }
        else
        {
            _ultimateButton.gameObject.SetActive(false);
        }
    }

    void SettingSkillButton()
    {
        // Each _skillUse entry picks a slot state: -2 or lower hides the slot, -1 shows an empty
        // slot with no icon, and 0 or more indexes _nameIconSkill. _arrSkillAttack needs at least
        // as many entries as _skillUse.
        for(int i = 0 ; i < GameVarriables._skillUse.Length;i++)
        {
            if (GameVarriables._skillUse[i]>-2)
            {
                _arrSkillAttack[i].SetActive(true);
                if (GameVarriables._skillUse[i] > -1)
                {
                    _arrSkillAttack[i].GetComponent<CountDownButton>()._icon.enabled = true;
                    _arrSkillAttack[i].GetComponent<CountDownButton>()._icon.spriteName = GameVarriables._nameIconSkill[GameVarriables._skillUse[i]];
                    _arrSkillAttack[i].GetComponent<CountDownButton>()._icon.MakePixelPerfect();
                }
                else
                {
                    _arrSkillAttack[i].GetComponent<CountDownButton>()._icon.enabled = false;
                }
            }
            else
            {
                _arrSkillAttack[i].SetActive(false);
            }
        }
    }

    public void MoveUI()//Hiển thị hoặc ẩn UI đi
    {
        // NextWay sets canAttack true before calling, which raises the buttons to y=10.
        // StartMovePlayer sets it false first, which drops them to -200. A random delay of up to
        // 0.4s staggers the buttons.
        if (GameController.canAttack)
        {
            foreach (GameObject button in arrButtonAttack)
            {
                button.transform.DOLocalMoveY(10, 0.8f).SetDelay(Random.Range(0,0.4f)).SetEase(Ease.OutBack);
            }
        }
        else
        {
            foreach (GameObject button in arrButtonAttack)
            {
                button.transform.DOLocalMoveY(-200, 0.8f).SetDelay(Random.Range(0, 0.4f)).SetEase(Ease.OutBack);
            }
        }
    }

    public void SettingAttackButton(List<BulletData> arrMyBullet)
    {
        // The loop runs over the bullet list, so the four UI arrays need at least that many
        // entries. Children 3 and 4 of each button must be the level label and the mana label.
        for (int i = 0; i < arrMyBullet.Count; i++)
        {
            // Levels are stored from 0, so _levelf 0 shows "Lv1".
            arrButtonAttack[i].transform.GetChild(3).GetComponent<UILabel>().text ="Lv"+(arrMyBullet[i]._levelf+1);
            arrButtonAttack[i].transform.GetChild(4).GetComponent<UILabel>().text = arrMyBullet[i]._manaCost + string.Empty;
            arrButtonAttack[i].GetComponent<CountDownButton>()._time = arrMyBullet[i]._coolDown;
            arrIconBullet[i].spriteName = arrMyBullet[i]._nameResource;//Đổi icon
            arrIconBullet[i].MakePixelPerfect();

            arrIconBullet[i].transform.localScale = new Vector3(0.8f,0.8f,0.8f);

            // A _frame of 1 picks the "1" sprites; any other value picks the "2" sprites.
            _arrFrame[i].spriteName = (arrMyBullet[i]._frame==1 ? "arm_proc1" : "arm_proc2");//Đổi Frame
            _arrFrame2Attack[i].spriteName = (arrMyBullet[i]._frame == 1 ? "arm_bk_zd1" : "arm_bk_zd2");
        }
    }

    void Update()
    {
        // Each rage point is 5% of the bar, so 10 points give 0.5.
        _angryBar.fillAmount = _angryValue * 0.05f;
        if (_angryValue >= 20)//Tức giận
        {
            GameController.isPetAngry = true;
            _gameController.ActiveUltimate(true);
            _angryBox.enabled = true;
        }
        else if (_angryValue < 20)
        {
            GameController.isPetAngry = false;
            _angryBox.enabled = false;
            _gameController.ActiveUltimate(false);
        }

        _diamodTxt.text = "" + GameVarriables._diamondTotal;//Cập nhật Diamond
        _coinTxt.text = "" + GameVarriables._playerGold;//Cập nhật Gold

    }

    public void MakeItemSupport(CountDownButton btn)//Tạo hiệu ứng Item quyét vào
    {
        // Runs only during an attack phase, with no skill active and a real skill in the slot. The
        // cooldown is read from the skill data before ActiveButton starts the countdown.
        if (GameController.canAttack && !GameController.isSkill && GameVarriables._skillUse[btn._index]>=0)
        {
            SkillData itemSkill = CSVReader.MySkill[GameVarriables._skillUse[btn._index]];
            btn._time = itemSkill._coolDown;
            btn.ActiveButton();
            _gameController.MakeItemSupport(GameVarriables._skillUse[btn._index]);
        }
    }

    public void ShowWin()
    {
        _winDialog.GetComponent<WinDialog>().SetCoin(GameController._coinInMap);//Hiển thị coin
        _winDialog.GetComponent<WinDialog>().SetExp(GameController._expInMap);//Hiển thị Exp
        _winDialog.GetComponent<WinDialog>().SetDiamond(5);//Hiển thị Diamond
        // Beating the highest unlocked level unlocks the next one and shows 20 stage diamonds; a
        // replay shows 0.
        if(GameVarriables._gameLevelUnlock == GameVarriables._gameLevelCurrent)//Mở khóa
        {
            _winDialog.GetComponent<WinDialog>().SetDiamondStage(20);//Hiển thị Diamond thưởng khi mở khóa
            GameVarriables._gameLevelUnlock++;//Mở khóa thêm 1
        }
        else
        {
            _winDialog.GetComponent<WinDialog>().SetDiamondStage(0);
        }

        // Rolls a 30% drop, and only for a weapon that is not yet unlocked. The flat unlock index
        // is type*15 + index, so type 1, index 3 reads entry 18. The item is passed either way,
        // with the flag saying whether it dropped.
        if (Random.Range(0f, 100f) < 30 && GameVarriables._unlockBullet[GameVarriables._indexDropWeapon + GameVarriables._typeDropWeapon*15] == 0)//Rớt đồ 30% và vũ khí chưa đc mở khóa
        {
            _winDialog.GetComponent<WinDialog>().SetItemDrop(CSVReader.arrBulletData[GameVarriables._typeDropWeapon][GameVarriables._indexDropWeapon],true);
        }
        else
        {
            _winDialog.GetComponent<WinDialog>().SetItemDrop(CSVReader.arrBulletData[GameVarriables._typeDropWeapon][GameVarriables._indexDropWeapon],false);
        }
        _winDialog.SetActive(true);//Hiển thị WinDialog
    }

    public void BackMenu()
    {
        SceneManager.LoadScene("SelectMap");
    }

    public void ShowGameOver()
    {
        _gameOverDialog.SetActive(true);
    }

    public void ShowDialogPause()//Hiển thị Dialog pause
    {
        Time.timeScale = 0;
        _pauseDialog.SetActive(true);
        _pauseDialog.GetComponent<PauseDialog>()._type = 0;
        // timeScale is 0 here, so SetUpdate(true) runs the tween on unscaled time. From() grows
        // the dialog from zero up to its set scale.
        _pauseDialog.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.OutBack).From().SetUpdate(true);
    }

}
