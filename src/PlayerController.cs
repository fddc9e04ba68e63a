using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Spine.Unity;
using System;

/// <summary>
/// Drives the hero in the battle scene: walks it between five waypoints, handles damage, healing,
/// mana drain and level-ups, and redraws its health and mana bars every frame.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value between scene loads; Awake clears it. When set, MovePlayer
    /// waits 1.5 seconds longer before the next walk.
    /// </summary>
    public static bool isSkillPet;
    public int _indexWay;      //Đường đua hiện tại
    public float _health;      //Máu hiện tại
    public float _healthMax;	//Máu tối đa
    public float _mana;        //Mana hiện tại
    public float _manaMax;	//Mana tối đa
    public int _armor;         //Giáp tối đa
    public int _damage;		//Sát thương
    public float reduceDamage; //Giảm sát thương

    //Text
    public tk2dTextMesh _txtMana;
    public tk2dTextMesh _txtHealth;

    public GameObject _expProfile;//Thanh profile Level người chơi
    public tk2dClippedSprite _expBar;//Thanh exp của người chơi
    public tk2dTextMesh _txtLevel;//Text Level của người chơi
    public GameObject _txtExpAndGold;//Text Exp và gold nhận sau mỗi trận

    public GameObject txtHealthLost;  //Text lượng máu bị mất
    public tk2dClippedSprite _healthBar;//Thanh Health của người chơi
    public tk2dClippedSprite _manaBar;  //Thanh Mana của người chơi

    public SkeletonAnimation _animator; //Trình quản lý animation của nhân vật

    public UIController _uiController;  //UIController
    public GameController _gameController;//GameController

    public GameObject _pet;				//Pet của người chơi
    public GameObject[] _arrPet;		//Mảng chứa Prefab Pet

    public TimeLineController _timeLineController;//Điều khiển TimeLine phía trên

    public GameObject _bossWarring;		//Hiệu ứng Boss warring khi xuất hiện Boss

    public Tweener tweenHealth;			//Tween của Health

    private int levelOld;				//Level trước đó
    private float expNeed=0;			//Exp cần tại level tiếp theo
    private float expHave=0;			//Exp hiện tại

    public GameObject _effectLostHeal;		//Hiệu ứng bị mất Heal
    public GameObject _effectLostHealFly;	//Hiệu ứng bị mất Heal bay tới Player
    public GameObject _effectHealPlayer;	//Hiệu ứng trúng heal của người chơi

    public GameObject _effectLostMana;		//Hiệu ứng bị mất Mana
    public GameObject _effectLostManaFly;	//Hiệu ứng bị mất Mana bay tới Player
    public GameObject _effectManaPlayer;	//Hiệu ứng trúng mana của người chơi

    public GameObject _effectLevelUp;	    //Hiệu ứng lên Level

    public SkeletonDataAsset[] _arrSpinePlayer;//Mảng chứa skeletonDataAsset của nhân vật

    /// <summary>
    /// Waypoint 0 is the off-screen start and waypoints 1 to 4 are the stops. A stage ends when
    /// _indexWay reaches 5, the length of this array.
    /// </summary>
    private Vector3[] _posMovePlayer = new Vector3[5]{
        new Vector3(-3.08f,-2,0),
        new Vector3(0.04f,-2,0),
        new Vector3(5.04f,-2,0),
        new Vector3(10.04f,-2,0),
        new Vector3(15.04f,-2,0)
    };
    void Awake()
    {
        _pet = null;
        isSkillPet = false;
        // Exactly one pet is enabled, the one at index GameVarriables._petUse. If that index is
        // outside the array, _pet stays null and every pet is hidden.
        for (int i=0;i<_arrPet.Length;i++)
        {
            if(i == GameVarriables._petUse)
            {
                _pet = _arrPet[i];
                _arrPet[i].SetActive(true);
            }
            else
            {
                _arrPet[i].SetActive(false);
            }
        }

        // The old skeleton data is reset before the asset is swapped, and Initialize(true)
        // rebuilds the skeleton, so the FlipX set below must come after it.
        _animator.skeletonDataAsset.Reset();//Xóa Skeleton cũ
        _animator.skeletonDataAsset = _arrSpinePlayer[GameVarriables._choiceChar];//Thay đổi Skeleton
        _animator.Initialize(true);//Khởi tạo lại Skeleton

        if (GameVarriables._choiceChar > 2)
            _animator.skeleton.FlipX = true;
        else
            _animator.skeleton.FlipX = false;

        // Stats are set before the first walk so the health and mana bars start full.
        SetDataPlayer();
        transform.position = _posMovePlayer[0];
        transform.DOMove(_posMovePlayer[1],1.5f).SetEase(Ease.Linear).OnComplete(NextWay);


        // Hooked up only after Initialize, because Initialize replaces the animation state this
        // handler is attached to.
        _animator.state.Complete += CompleteSpine;
        // Set here so the first NextWay targets arrCurrentEnemy[0]; NextWay then raises it to 2.
        _indexWay = 1;
        // Adds one mana every 0.2 seconds, which is 5 mana per second, until _manaMax.
        InvokeRepeating("AutoIncreaseMana",0f,0.2f);
    }

    public void SetDataPlayer()
    {
        // A running health tween would keep writing _health after this method refills it, so it is
        // finished first.
        if (tweenHealth != null)
            tweenHealth.Complete();

        // Base health is 50 per character slot; for character 0 at level 3 that gives 50 + 18 = 68
        // before quest and point bonuses. Boost slot 2 doubles the total.
        _healthMax = ((25 * ((GameVarriables._choiceChar + 1) * 2) + GameVarriables._levelPlayer * 6 + GameVarriables._addPointQuest[1] +
            (GameVarriables.levelPointChar[0] * GameVarriables._increasePointChar[0])) 
            * (SelectBoostDialog._listUseBoost[2] == 1 ? 2:1));

        _manaMax = (10 * ((GameVarriables._choiceChar + 1) * 2) + GameVarriables._levelPlayer + GameVarriables._addPointQuest[0] +
            (GameVarriables.levelPointChar[1] * GameVarriables._increasePointChar[1]) );

        _damage = (int)((2 * ((GameVarriables._choiceChar + 1) * 2) + Mathf.FloorToInt(1.5f * GameVarriables._levelPlayer) +
            GameVarriables._addPointQuest[2] + (GameVarriables.levelPointChar[3] * GameVarriables._increasePointChar[3])) * 
            (SelectBoostDialog._listUseBoost[0] == 1 ? 1.5f : 1));

        _armor = ((3 * ((GameVarriables._choiceChar + 1) * 2)) + Mathf.FloorToInt(0.5f * GameVarriables._levelPlayer) + 
            (GameVarriables.levelPointChar[2] * GameVarriables._increasePointChar[2]));

        // Only the active pet's passive applies. Pet 0 at skill level 1 multiplies health by (10 +
        // 5 + 100) / 100 = 1.15, and pets 1 and 2 start from a 15% bonus.
        if (GameVarriables._petUse == 0)
            _healthMax *= (10 + GameVarriables._levelSkillPet[0,1] * 5 + 100)/100f;
        else if(GameVarriables._petUse == 1)
            _armor = (int)(_armor*((15 + GameVarriables._levelSkillPet[1, 1] * 5 + 100) / 100f));
        else if(GameVarriables._petUse == 2)
            _damage = (int)(_damage*((15 + GameVarriables._levelSkillPet[2, 1] * 5 + 100) / 100f));

        // Any stat change, including a level-up in the middle of a fight, refills health and mana.
        _health = _healthMax;
        _mana = _manaMax;
    }

    public void NextWay()
    {
        // Must run before the increment: at waypoint n the enemy is arrCurrentEnemy[n - 1].
        _gameController._currentEnemy = GameController.arrCurrentEnemy[_indexWay-1].GetComponent<EnemyController>();//Cập nhật lại Enemy để tấn công

        _indexWay++;//Tiếp tục cho chạy
        _animator.state.SetAnimation(0, "standby",true);//Thay đổi animation
        if (_pet != null)
        {
            if (GameController.isPetAngry == true)
                _pet.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "standby2", true);
            else
                _pet.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "standby", true);

        }
        // canAttack has to be true before MoveUI runs, because MoveUI reads it to decide whether
        // to slide the buttons in or out.
        GameController.canAttack = true;

        //--EnemyFire--//
        _gameController._currentEnemy.FireBullet2();

        _uiController.MoveUI();//UIController ẩn
    }

    public void MovePlayer()
    {
        // If another waypoint remains, the hero walks on; otherwise the stage is won. The time bar
        // moves one second before the walk starts.
        if (_indexWay < _posMovePlayer.Length)
        {
            if(isSkillPet)
            {
                Invoke("StartMovePlayer", 5.5f);
                Invoke("MoveTimeBar", 4.5f);
            }
            else
            {
                Invoke("StartMovePlayer", 4f);
                Invoke("MoveTimeBar", 3f);
            }

        }
        else
        {
            Invoke("ShowUIWin", 2f);
        }
    }

    void ShowUIWin()
    {
        _uiController.ShowWin();//UIController ẩn
        _animator.state.SetAnimation(0, "victory", true);//Thay đổi animation

    }

    void MoveTimeBar()
    {
        // Called after the increment in NextWay, so _indexWay - 1 is the waypoint the hero is
        // about to leave.
        _timeLineController.MoveThumb(_indexWay-1);
    }
    void StartMovePlayer()
    {
        // Cleared before MoveUI so the attack buttons slide out during the walk.
        GameController.canAttack = false;

        _uiController.MoveUI();//UIController ẩn
        // Waypoint 4 is the last stop, so the boss is met there.
        if (_indexWay == 4)//Xuất hiện Boss sẽ hiện Warring
        {
            AudioController.Play("Warning");
            GameObject warring = Instantiate(_bossWarring, new Vector3(transform.position.x, transform.position.y - 1.7f, 0), transform.rotation) as GameObject;
            Destroy(warring, 2.2f);
        }
        transform.DOMove(_posMovePlayer[_indexWay], 1.5f).SetEase(Ease.Linear).OnComplete(NextWay);

        if (_pet != null)
        {
            _pet.GetComponent<SkeletonAnimation>().state.SetAnimation(0, "walking",true);
        }
        _animator.state.SetAnimation(0, "walking",true);//Thay đổi animation

    }

    public void Attack()
    {
        _animator.state.SetAnimation(0, "attack",false);//Thay đổi animation
    }

    public void MakeTextExpAndCoin(int exp, int coin)//Hiển thị Exp và Coin khi kiếm được sau mỗi trận
    {
        // Point bonuses are percentages. At level 2 with 5 per level, 100 exp becomes 100 + 10 =
        // 110.
        exp = exp + (int)(exp * GameVarriables.levelPointChar[4] * GameVarriables._increasePointChar[4]/100f);
        coin = coin + (int)(coin * GameVarriables.levelPointChar[5] * GameVarriables._increasePointChar[5]/100f);
        if (SelectBoostDialog._listUseBoost[1] == 1)
            coin *= 2;
        // The per-map totals are the ones WinDialog shows later.
        GameController._expInMap += exp;
        GameController._coinInMap += coin;
        _expProfile.SetActive(true);//Hiển thị thanh Profile Level của người chơi

        int expPlayerBefore = GameVarriables._playerExp;
        int expPlayerNew = GameVarriables._playerExp + exp;
        // Only a local counter is tweened. UpdateExpBar reads the saved _playerExp, which is set
        // right below, so the bar shows the new exp from the first update.
        DOTween.To(() => expPlayerBefore, x => expPlayerBefore = x, expPlayerNew, 1f)
            .OnUpdate(UpdateExpBar).SetEase(Ease.Linear);//Làm thanh EXP chạy tăng lên

        GameObject _exp = Instantiate(_txtExpAndGold, new Vector3(transform.position.x + 0.3f, transform.position.y + 1, 0), transform.rotation) as GameObject;
        _exp.GetComponent<tk2dSprite>().SetSprite("icon_exp");//Đổi icon_exp
        _exp.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(195f/255f,1f,191f/255f);//Đổi màu chữ
        _exp.transform.GetChild(0).GetComponent<tk2dTextMesh>().color2 = new Color(38f/255f,1f,0f);//Đổi màu chữ

        _exp.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "+"+exp+string.Empty;//Text EXP nhận được
        GameVarriables._playerExp += exp;//Lưu EXP nhận đc
        _exp.transform.DOMoveY(_exp.transform.position.y + 1.5f, 0.5f).OnComplete(() =>
        {
            Destroy(_exp, 1f);
        }).SetEase(Ease.OutBack);//Làm Text chạy lên rồi biến mất

        GameObject _coin = Instantiate(_txtExpAndGold, new Vector3(transform.position.x - 0.3f, transform.position.y + 1.5f, 0), transform.rotation) as GameObject;//Text Coin thêm vào
        _coin.GetComponent<tk2dSprite>().SetSprite("icon_gold");//Đổi icon gold
        _coin.transform.GetChild(0).GetComponent<tk2dTextMesh>().text = "+" + coin + string.Empty;//Text Gold nhận được

        _coin.transform.GetChild(0).GetComponent<tk2dTextMesh>().color = new Color(252f/255f,1f,219f/255f);//Đổi màu chữ
        _coin.transform.GetChild(0).GetComponent<tk2dTextMesh>().color2 = new Color(241f/255f,1f,0f);//Đổi màu chữ
        GameVarriables._playerGold += coin;//Lưu Gold đc
        _coin.transform.DOMoveY(_coin.transform.position.y+1.5f, 0.5f).OnComplete(() =>
        {
            Destroy(_coin,1f);
        }).SetEase(Ease.OutBack);//Làm Text chạy lên rồi biến mất
        
        Invoke("DeactiveExpBar", 2);//Ẩn ExpBar sau 2s
    }

    void DeactiveExpBar()
    {
        _expProfile.SetActive(false);
    }

    void UpdateExpBar()//Làm thanh Exp Bar chạy lan lên
    {
        // Exp for the next level is 1.15^level * 100, cut to an int: level 0 needs 100, level 1
        // needs 114.
        expNeed = (int)(Mathf.Pow(1.15f, GameVarriables._levelPlayer) * 100);//Exp cần để Lv Up
        expHave = GameVarriables._playerExp;//Exp đang có

        // Stored exp is a running total, so the cost of every earlier level is taken off. With
        // level 2 and 300 total, 300 - 100 - 114 = 86.
        for(int i=0;i<GameVarriables._levelPlayer;i++)
            expHave -= GameVarriables._levelPlayer>0 ? (int)(Mathf.Pow(1.15f, i) * 100) : 0;
        // Each update can add at most one level, so a large gain levels up across several frames.
        if (expHave > expNeed)//Nếu số exp đang có lớn hơn exp cân để Lv Up
        {
            expHave -= expNeed;//Exp đang có trừ số exp dùng đi
            GameVarriables._levelPlayer ++;//Tăng Level lên 1

            _animator.state.SetAnimation(0, "victory", true);
            SetDataPlayer();
            //Hiển thị hiệu ứng Lv Up
            GameObject lvUp = Instantiate(_effectLevelUp, transform.position, transform.rotation) as GameObject;
            AudioController.Play("LvUp");
            Destroy(lvUp,1.2f);
        }
        // Levels are stored from 0 and shown from 1.
        _txtLevel.text = (GameVarriables._levelPlayer + 1) + string.Empty;//Cập nhật lại text Level của người chơi
        // The clip x runs from -1 (empty) to 0 (full) of the bar's width.
        _expBar.ClipRect = new Rect(-1f + (expHave/expNeed) , 0, 1 , 1);//Đổi ClipRect của thanh Exp
    }

    void CompleteSpine(Spine.AnimationState state, int index, int loopCount)
    {
        if(state.ToString() == "attack")
        {
            _animator.state.SetAnimation(0, "standby",true);
        }
        if (state.ToString() == "injured")
        {
            _animator.state.SetAnimation(0, "standby", true);
        }
    }

    public void DamagePlayer(float _damage)//Người chơi bị tấn công, trừ Máu
    {
        AudioController.Play("Harm");
        // The last tween is finished first so the new target is taken from the health that tween
        // was heading to, not a value partway there.
        if (tweenHealth!=null)//Đặt lại tween, Tween khiến cho nó giảm Mịn
            tweenHealth.Complete();

        _animator.state.SetAnimation(0, "injured",false);//Thay đổi animation

        // Armor is taken off first, then the shield divides what is left. 20 damage, 5 armor and a
        // shield of 1 give 7.5. Any hit that armor cancels still does 1.
        float damageReally = (_damage - _armor)/(1f+reduceDamage) > 0 ? (_damage - _armor)/(1f + reduceDamage):1;//Gán lên 1 để nhiều chút

        float damageLeft = _health - damageReally;
    
        if (damageLeft <= 0)
            damageLeft = 0;

        // Health drains smoothly over one second; death is decided from the target value, not the
        // tweened one.
        tweenHealth = DOTween.To(() => _health, x => { _health = x ; }, damageLeft, 1f);

        if (damageLeft <= 0)//Chết khi máu bằng 0
        {
            // Character 0 has a two-part death: death1 plays once, then death2 loops.
            if (GameVarriables._choiceChar == 0)
            {
                _animator.state.SetAnimation(0, "death1", false).Complete += delegate(Spine.AnimationState a, int b,int c)
                {
                    _animator.state.SetAnimation(0, "death2", true);//Thay đổi animation
                };
            }
            else
            {
                _animator.state.SetAnimation(0, "death", false);//Thay đổi animation
            }
            _gameController.DestroyAllBullet();//Phá hủy hết đạn
            

            GameController.canAttack = false;

            _uiController.ShowGameOver();//UI hiện game over
        }

        MakeHealthTxt(damageReally);//Hiện text ít máu mất

        // Each hit adds one rage point; 20 points fill the meter.
        UIController._angryValue++;
    }

    void MakeHealthTxt(float healthDamage)//Hiện text ít máu mất
    {
        GameObject _txtHealthIsn = Instantiate(txtHealthLost, new Vector3(transform.position.x + UnityEngine.Random.Range(-0.5f,0.5f), transform.position.y + UnityEngine.Random.Range(1f,1.5f), transform.position.z), txtHealthLost.transform.rotation) as GameObject;
        _txtHealthIsn.GetComponent<tk2dTextMesh>().text = string.Empty + healthDamage;
        _txtHealthIsn.transform.DOMoveY(transform.position.y+3, 1).OnComplete(() =>
        {
            Destroy(_txtHealthIsn);
        }).SetEase(Ease.OutBack);
    }

    public void RestoreHealth(float healthL)//Hồi máu
    {
        // A running drain tween would overwrite the heal, so it is finished first.
        if (tweenHealth != null)
            tweenHealth.Complete();
        _health += healthL;
        if (_health >= _healthMax)
            _health = _healthMax;
    }

    void AutoIncreaseMana()//Hồi Mana sau 1 khoảng thời gian
    {
        // Mana is only ever raised one at a time, so it stops exactly at a whole-number max; a
        // fractional max can be passed by less than one point.
        if (_mana < _manaMax)
        {
            if (_mana > _manaMax)
                _mana = _manaMax;
            else
                _mana ++;
        }
    }

    /// <summary>
    /// The amount the player loses is added to the current enemy's health, but only when the fly
    /// effect finishes. The argument hides the _health field.
    /// </summary>
    public void LostHeal(float _health)//Mất Heal, có Hiệu ứng
    {
        GameObject _effectLostHealIsn = Instantiate(_effectLostHeal,new Vector3(transform.position.x,transform.position.y+0.7f,0), transform.rotation) as GameObject;
        _effectLostHealIsn.GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState a, int b, int c)
            {
                GameObject _effectLostHealFlyIsn = Instantiate(_effectLostHealFly, new Vector3(transform.position.x + 4.4f, transform.position.y + 0.7f, 0), transform.rotation) as GameObject;
                _effectLostHealFlyIsn.GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState l,int m,int n)
                    {
                        // The enemy's health tween is killed first so it cannot overwrite the
                        // amount added here.
                        _gameController._currentEnemy.tweenHealth.Kill(false);
                        _gameController._currentEnemy._health += _health; //Hút Heal

                        if (_gameController._currentEnemy._health > _gameController._currentEnemy._healthMax)//Vượt giới hạn máu
                            _gameController._currentEnemy._health = _gameController._currentEnemy._healthMax;

                        GameObject _effecHealIsn = Instantiate(_effectHealPlayer, new Vector3(transform.position.x + 8.7f, transform.position.y, 0), transform.rotation) as GameObject;
                        _effecHealIsn.GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState d, int h, int i)
                        {
                            Destroy(_effecHealIsn);
                        };

                        Destroy(_effectLostHealFlyIsn);
                    };
                
                Destroy(_effectLostHealIsn);
            };
        
    }

    /// <summary>
    /// The mana is added to this player when the fly effect finishes. The argument hides the field,
    /// so this._mana is used for the player's mana.
    /// </summary>
    public void LostMana(float _mana)//Mất Mana
    {
        GameObject _effectLostManaIsn = Instantiate(_effectLostMana,new Vector3(transform.position.x,transform.position.y+0.7f,0), transform.rotation) as GameObject;
        _effectLostManaIsn.GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState a, int b, int c)
            {
                GameObject _effectLostManaFlyIsn = Instantiate(_effectLostManaFly, new Vector3(transform.position.x + 4.4f, transform.position.y + 0.7f, 0), transform.rotation) as GameObject;
                _effectLostManaFlyIsn.GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState l, int m, int n)
                {
                    this._mana += _mana;//Hút Mana(cộng Mana)
                    if (this._mana > _manaMax)
                        this._mana = _manaMax;

                    if (this != null)
                    {
                        GameObject _effecManaIsn = Instantiate(_effectManaPlayer, new Vector3(transform.position.x + 8.7f, transform.position.y, 0), transform.rotation) as GameObject;
                        _effecManaIsn.GetComponent<SkeletonAnimation>().state.Complete += delegate(Spine.AnimationState d, int h, int i)
                        {
                            if (_effecManaIsn != null)
                                Destroy(_effecManaIsn);
                        };
                    }

                    if (_effectLostManaFlyIsn != null)
                        Destroy(_effectLostManaFlyIsn);
                };

                if (_effectLostManaIsn != null)
                    Destroy(_effectLostManaIsn);
            };
    }

    public void MakeArmor(float _value,float _time)//Tạo khiên
    {
        // The value is cut to an int, so a shield of 1.5 only counts as 1. A new shield cancels
        // the timer of the one before and starts its own.
        reduceDamage = (int)_value;
        CancelInvoke("ResetArmor");
        Invoke("ResetArmor",_time);
    }

    void ResetArmor()
    {
        reduceDamage = 0;
    }

    void Update()
    {
        // Same -1 to 0 clip scale as the exp bar. A _healthMax of zero would divide by zero.
        _healthBar.ClipRect = new Rect((_health/_healthMax) - 1, 0 , 1 , 1);//Hiển thị thanh máu
        _txtHealth.text = (int)_health + string.Empty;//Text Máu

        _manaBar.ClipRect = new Rect((_mana / _manaMax) - 1, 0, 1, 1);//Hiển thị thanh Mana
        _txtMana.text = (int)_mana + string.Empty;//Text Mana
    } 
}
