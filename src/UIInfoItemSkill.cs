/*
 * Detail panel for one skill. The hidden fields carry the skill's data, and Refresh copies them
 * into NGUI sprites and labels and shows the buy or equip button according to
 * GameVarriables.levelSkill. UpgradeSkill spends diamonds to raise the level and equip the skill,
 * and plays a Spine level-up effect that spawns an unlock popup when it finishes. Equip only
 * records the skill as used. Both then ask _controller to redraw its buttons and UI.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class UIInfoItemSkill : MonoBehaviour 
{
    [HideInInspector]
    public int _type;

    [HideInInspector]
    public int _index;

    [HideInInspector]
    public string _iconName;

    [HideInInspector]
    public string _frameName;

    [HideInInspector]
    public string _nametxt;

    [HideInInspector]
    public string _levelTxt;

    [HideInInspector]
    public string _desTxt;

    [HideInInspector]
    public float _coolDown;

    [HideInInspector]
    public string _iconSkill1Txt;

    [HideInInspector]
    public string _nameSkill1Txt;

    [HideInInspector]
    public string _desSkill1Txt;

    [HideInInspector]
    public string _priceUpgrade;

    public SelectSkillController _controller;

    public UISprite _iconFrame;

    public UISprite _icon;

    public UILabel _name;

    public UILabel _level;

    public UILabel _des;

    public UILabel _priceBuyLabel;

    public UISprite _attackBar;

    public UISprite _healthBar;

    public UISprite _costBar;

    public UILabel _coolDownPoint;

    public UISprite _coolDownBar;

    public UISprite _iconSkill1;

    public UILabel _nameSkill1;

    public UILabel _desSkill1;

    public GameObject _maskSkill1;

    public GameObject _btnBuy;

    public GameObject _btnEquip;

    public GameObject _unlockSkill;

    public GameObject _uiLevelUp;

    public Transform _uiRoot;

    private GameObject _effLevelUp;

    public GameObject _effectUpSkill;

    public UISelectMapController selectMapController;

    /// <summary>
    /// This cooldown fills the bar completely; for example, a 15 second cooldown fills a quarter of
    /// it.
    /// </summary>
    private float _maxCoolDown = 60.0f;

    public void Refresh ()
    {
        if (GameVarriables.levelSkill[_index] > 0) {
            this._maskSkill1.SetActive (false);

        } else {
            this._maskSkill1.SetActive (true);
        }

        this._iconFrame.spriteName = this._frameName;
        this._icon.spriteName = this._iconName;
        this._icon.MakePixelPerfect ();
        this._icon.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
        this._name.text = this._nametxt;
        // Level 0 still reads "Lv 1", and any higher level reads "Max".
        this._level.text = "Lv " + ((GameVarriables.levelSkill [_index] == 0) ? "1" : "Max");
        this._des.text = this._desTxt;
        // For skills, the attack, health and cost bars are always shown empty.
        this._attackBar.fillAmount = 0;
        this._healthBar.fillAmount = 0;
        this._costBar.fillAmount = 0;
        this._coolDownPoint.text = this._coolDown + string.Empty;
        this._coolDownBar.fillAmount = this._coolDown / this._maxCoolDown;

        this._iconSkill1.spriteName = this._iconSkill1Txt;
        this._nameSkill1.text = this._nameSkill1Txt;
        this._desSkill1.text = this._desSkill1Txt;

        // Level 0 offers Buy and any other level offers Equip. Panels without a buy button skip
        // this step, and both branches set the price label.
        if (GameVarriables.levelSkill[_index] == 0) {
            if (_btnBuy != null) {
                _btnBuy.SetActive (true);
                _btnEquip.SetActive (false);
                _priceBuyLabel.text = _priceUpgrade;
            }
        }
        else {
            if (_btnBuy != null) {
                _btnBuy.SetActive (false);
                _btnEquip.SetActive (true);
                _priceBuyLabel.text = _priceUpgrade;
            }
        }
    }

    public void UpgradeSkill()
    {
        // int.Parse runs on the price text, so that text must be a whole number for both the
        // comparison and the deduction.
        if (GameVarriables._diamondTotal >= int.Parse (_priceUpgrade)) {
            // No second purchase starts while a level-up effect exists. Once the Complete handler
            // destroys it, Unity compares the object equal to null and upgrades are allowed again.
            if (_effLevelUp == null) {
                GameVarriables._diamondTotal -= int.Parse (_priceUpgrade);
                selectMapController.RefeshCoinAndDiamond ();
                _effLevelUp = Instantiate (_uiLevelUp, _uiLevelUp.transform.position, transform.rotation) as GameObject;
                // The unlock popup waits for the Spine animation to finish, and is then parented
                // under _uiRoot at unit scale.
                _effLevelUp.GetComponent<SkeletonAnimation> ().state.Complete += delegate {
                    _effectUpSkill = Instantiate (_unlockSkill, _unlockSkill.transform.position, transform.rotation) as GameObject;
                    _effectUpSkill.GetComponent<UnlockSkillUI> ().SetSkillUnlock (_iconSkill1Txt, _nameSkill1Txt);
                    _effectUpSkill.transform.parent = _uiRoot;
                    _effectUpSkill.transform.localScale = new Vector3 (1, 1, 1);
                    Destroy (_effLevelUp);
                };

                // The level and the equipped skill change at once, before the animation ends, so
                // the redraw below already shows the new state.
                GameVarriables.levelSkill [_index]++;
                GameVarriables._skillUse [_type] = _index;
                Refresh ();
                _controller.RefreshButton ();
                _controller.RefreshUI ();
            }
        }
        else {
            selectMapController.WarningGem();
        }
    }

    public void Equip()
    {
        GameVarriables._skillUse [_type] = _index;
        Refresh ();
        _controller.RefreshButton ();
        _controller.RefreshUI ();
    }
}
