/*
 * Drives the skill picker. It builds one button for each of 11 skills, marks which skills fill the
 * two equip slots, and shows details in one of two info tabs. Tab 0 describes the skill of the
 * slot being edited. Tab 1 slides in for a tapped skill that is not equipped in either slot.
 * ShowInfo reparents the markers _usedItem, _usedItem2 and _selectIcon onto buttons, so the button
 * list and these markers must stay in step.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SelectSkillController : MonoBehaviour {

    public GameObject _btnSkill;
    public UIInfoItemSkill[] _tabInfo;
    public UIGrid _grid1;
    public GameObject _selectIcon;
    public GameObject _usedItem;
    public GameObject _usedItem2;
    Tween _moveXTween;
    public UIScrollView _scroll;
    /// <summary>
    /// Slot read by RefreshUI. InstanceSkillButton uses its own parameter of the same name instead.
    /// </summary>
    public int type;

    public CharacterWeaponAndSkill _mainController;

    /// <summary>
    /// Buttons in skill index order; ShowInfo indexes this list directly by skill.
    /// </summary>
    List<GameObject> arrButton = new List<GameObject>();
	void Start () {
	
	}
	
	public void InstanceSkillButton(int type) {
        arrButton.Clear();
        // The markers are moved back to the scroll view before the buttons are destroyed. ShowInfo
        // may have parented them to a button, and Destroy would take them along.
        _usedItem.transform.parent = _scroll.transform;
        _usedItem.GetComponent<UISprite>().enabled = true;
        _selectIcon.transform.parent = _scroll.transform;
        _usedItem2.transform.parent = _scroll.transform;
        foreach(Transform item in _grid1.transform)
        {
            GameObject.Destroy(item.gameObject);
        }
        _grid1.enabled = true;
        _scroll.GetComponent<UIPanel>().Refresh();
        for (int i = 0; i < 11; i++)
        {
            GameObject _buttonBullet = GameObject.Instantiate(_btnSkill) as GameObject;
            _buttonBullet.GetComponent<UISkillSelectMap>()._indexItem = i;
            // Skills at level 1 get the filled frame; the others get the alternate frame.
            _buttonBullet.GetComponent<UISkillSelectMap>()._frameName = (GameVarriables.levelSkill[i] == 1 ? "zj_zj_keng_shen" : "zj_zj_keng_shen_wjs");
            _buttonBullet.GetComponent<UISkillSelectMap>()._iconName = GameVarriables._nameIconSkill[i];
            _buttonBullet.GetComponent<UISkillSelectMap>()._level = GameVarriables.levelSkill[i];
            UIButton _btn = _buttonBullet.GetComponent<UIButton>();
            // The lambda captures this call's type and its own button, so each click opens tab 1
            // for that button's skill index.
            EventDelegate.Set(_btn.onClick, () => { ShowInfo(1, type ,_buttonBullet.GetComponent<UISkillSelectMap>()._indexItem); });
            _buttonBullet.transform.parent = _grid1.transform;
            _buttonBullet.transform.localScale = new Vector3(1f, 1f, 1f);
            _buttonBullet.GetComponent<UISkillSelectMap>().Refresh();
            // Buttons are laid out two per row, horizontally. Repositioning on each pass keeps the
            // grid current as buttons are added.
            _grid1.arrangement = UIGrid.Arrangement.Horizontal;
            _grid1.maxPerLine = 2;
            _grid1.Reposition();
            arrButton.Add(_buttonBullet);
            
        }
        _scroll.GetComponent<UIPanel>().Refresh();
        // Opens tab 0 on the skill equipped in this slot, or on skill 0 if the slot is empty
        // (negative).
        ShowInfo(0, type, GameVarriables._skillUse[type] >= 0 ? GameVarriables._skillUse[type] : 0);

	}



	public UISelectMapController _selectMapController;

    public void RefreshUI()
    {
        ShowInfo(0,type,GameVarriables._skillUse[type] >= 0 ? GameVarriables._skillUse[type] :0);
        
        // Slides tab 1 back to x -146, the position it starts from when ShowInfo shows it.
        _moveXTween = _tabInfo[1].transform.DOLocalMoveX(-146f, 0.3f);
        for (int i = 0; i < arrButton.Count; i++)
        {
            if (GameVarriables.levelSkill[i] == 1)
            {
                arrButton[i].GetComponent<UISkillSelectMap>()._frameName = "zj_zj_keng_shen";
            }else{
                arrButton[i].GetComponent<UISkillSelectMap>()._frameName = "zj_zj_keng_shen_wjs";
            }
            arrButton[i].GetComponent<UISkillSelectMap>().Refresh();
        }
    }

    public void RefreshButton()
    {
        for (int i = 0; i < arrButton.Count; i++)
        {
            arrButton[i].GetComponent<UISkillSelectMap>().Refresh();
        }
    }

    public void HideSkillDialog()
    {
        this.gameObject.SetActive(false);
        
        _selectMapController.RefreshChar();
        _mainController.Refresh();
        _mainController.gameObject.SetActive(true);
    }

    

    public void ShowInfo(int tab,int _type, int index)
    {
        // Tab 0 always updates. Tab 1 ignores taps on a skill that is already equipped in slot 0
        // or slot 1.
        if (tab == 0 || (index != GameVarriables._skillUse[0] && index != GameVarriables._skillUse[1]))
        {
            if (_moveXTween != null)
            {
                // Kill(true) completes the running tween, so the tab reaches its end position
                // before a new move starts.
                _moveXTween.Kill(true);
            }
            if (tab == 1)
            {
                _tabInfo[tab].transform.localPosition = new Vector3(-146f, 6f, 0f);
                // Tab 1 is placed at x -146 and slides to 190 over 0.3 seconds.
                _moveXTween = _tabInfo[tab].transform.DOLocalMoveX(190f, 0.3f);
            }
            if(tab == 0){
                if(_usedItem != null)
                {
                    // If the slot has a skill, the badge sits on the button at index, offset 28
                    // right and 28 up. If the slot is empty, the badge is parked at (1500, 200).
                    if(GameVarriables._skillUse[_type] >= 0)
                    {
                        _usedItem.transform.parent = arrButton[index].transform;
                        _usedItem.transform.localPosition = Vector3.zero;
                        _usedItem.transform.localPosition = new Vector3(_usedItem.transform.localPosition.x + 28f, _usedItem.transform.localPosition.y + 28f, 0f);
                        _usedItem.GetComponent<UISprite>().enabled = true;
                    }else
                    {
                        _usedItem.transform.localPosition = new Vector3(1500f,200f,0f);
                        _usedItem.GetComponent<UISprite>().enabled = true;
                    }
                }
                if (_usedItem2 != null)
                {
                    // Selects the other slot: 1 when _type is 0, else 0.
                    if (GameVarriables._skillUse[_type == 0 ? 1 : 0] >= 0)
                    {
                        // The second badge follows the skill equipped in the other slot, whatever
                        // skill is being shown.
                        _usedItem2.transform.parent = arrButton[GameVarriables._skillUse[_type == 0 ? 1 : 0]].transform;
                        _usedItem2.transform.localPosition = Vector3.zero;
                        _usedItem2.transform.localPosition = new Vector3(_usedItem2.transform.localPosition.x + 28f, _usedItem2.transform.localPosition.y + 28f, 0f);
                        _usedItem2.GetComponent<UISprite>().enabled = true;
                    }
                    else
                    {
                        _usedItem2.transform.localPosition = new Vector3(1500f , 200f , 0f);
                        _usedItem2.GetComponent<UISprite>().enabled = true;
                    }
                }
            }
            // The selection marker moves onto the shown skill's button. index must be within both
            // arrButton and CSVReader.MySkill.
            _selectIcon.transform.parent = arrButton[index].transform; 
            _selectIcon.transform.localPosition = Vector3.zero;
            SkillData _skillData = CSVReader.MySkill[index];
            // A level above 0 gets the filled frame here.
            if (GameVarriables.levelSkill[index] > 0)
            {
                _tabInfo[tab]._frameName = "zj_zj_keng_shen";
            }
            else
            {
                _tabInfo[tab]._frameName = "zj_zj_keng_shen_wjs";
            }
            _tabInfo[tab]._nametxt = _skillData._name;
            _tabInfo[tab]._iconName = GameVarriables._nameIconSkill[index];
            _tabInfo[tab]._type = _type;
            _tabInfo[tab]._index = index;
            _tabInfo[tab]._desTxt = _skillData._des;
            _tabInfo[tab]._coolDown = _skillData._coolDown;
            _tabInfo[tab]._iconSkill1Txt = _skillData._iconSkill1;
            _tabInfo[tab]._nameSkill1Txt = _skillData._nameskill1;
            _tabInfo[tab]._desSkill1Txt = _skillData._desSkill1;
            _tabInfo[tab]._priceUpgrade = _skillData._costUpgrade.ToString();
            // Every display field is set before Refresh; selectMapController is assigned after it.
            _tabInfo[tab].Refresh();
            _tabInfo[tab].selectMapController = _selectMapController;
        }
        
    } 
}
