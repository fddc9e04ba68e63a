/*
 * Drives a weapon selection dialog built on NGUI and DOTween. InstanceBulletButton rebuilds a
 * two-column grid of 15 buttons for one weapon type from CSVReader.arrBulletData, and each
 * button's click opens ShowInfo on the preview panel, _tabInfo[1]. ShowInfo fills either the
 * equipped panel, _tabInfo[0], or the preview panel, and moves the shared _usedItem and
 * _selectIcon markers onto the matching button. EquipNewweapon commits the previewed index into
 * GameVarriables._arrWeaponUsed, and CloseDialog shows only the chosen character before hiding the
 * dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class SelectWeaponController : MonoBehaviour 
{
    public int typeTab;

    public GameObject _btnBullet;

    public List<GameObject> arrButton = new List<GameObject>();

    public UIInfoItemWeapon[] _tabInfo;


    public UIGrid _grid1;

    public GameObject _selectIcon;


    public GameObject _usedItem;

    /// <summary>
    /// Holds the preview panel's slide tween; ShowInfo kills it before starting another.
    /// </summary>
    private Tween _moveXTween;
    public GameObject[] _char;

    public UIScrollView _scroll;

    public CharacterWeaponAndSkill _charSelectedWeaponAndSkill;
    // Use this for initialization
    void Start () 
    {
        
    }
    
    public void InstanceBulletButton(int type)
    {
        arrButton.Clear ();
        // ShowInfo may have parented both markers to old buttons, so they are moved out first to
        // keep them from being destroyed along with those buttons.
        _usedItem.transform.parent = _scroll.transform;
        _selectIcon.transform.parent = _scroll.transform;

        foreach (Transform t in _grid1.transform) {
            Destroy (t.gameObject);
        }
        _grid1.enabled = true;

        _scroll.GetComponent<UIPanel> ().Refresh ();


        // This needs at least 15 entries in CSVReader.arrBulletData[type]; index i becomes the
        // button's _indexItem.
        for (int i = 0; i < 15; i++) 
        {
            BulletData _localBullet = CSVReader.arrBulletData[type][i];
            GameObject _buttonBullet = Instantiate(_btnBullet);
            _buttonBullet.GetComponent<UIItemSelectMap>()._type = type;
            _buttonBullet.GetComponent<UIItemSelectMap>()._indexItem = i;
            _buttonBullet.GetComponent<UIItemSelectMap>()._frameName = _localBullet._frame == 1 ? "arm_bk1_1" : "arm_bk1_2";
            _buttonBullet.GetComponent<UIItemSelectMap>()._iconName = _localBullet._nameResource;
            UIButton _btn = _buttonBullet.GetComponent<UIButton>();
            // _buttonBullet is declared inside the loop, so each click handler reads its own
            // button's type and index and opens the preview panel, tab 1.
            EventDelegate.Set(_btn.onClick, delegate() { ShowInfo(1, _buttonBullet.GetComponent<UIItemSelectMap>()._type, _buttonBullet.GetComponent<UIItemSelectMap>()._indexItem); });

            _buttonBullet.transform.parent = _grid1.transform;
            _buttonBullet.transform.localScale = new Vector3 (1, 1, 1);
            _buttonBullet.GetComponent<UIItemSelectMap> ().Refresh ();

            _grid1.arrangement = UIGrid.Arrangement.Horizontal;
            // With two buttons per line, 15 buttons fill eight rows, and the last row holds one
            // button.
            _grid1.maxPerLine = 2;
            _grid1.Reposition();
            arrButton.Add (_buttonBullet);
        }

        _scroll.GetComponent<UIPanel> ().Refresh ();
        // Marks the currently equipped weapon of this type on the equipped panel.
        ShowInfo (0, type, GameVarriables._arrWeaponUsed [type]);
    }

    public void RefreshButton()
    {
        for (int i = 0; i < arrButton.Count; i++) {
            arrButton [i].GetComponent<UIItemSelectMap> ().Refresh ();
        }
    }

    public void ShowInfo(int tab, int type, int index)
    {
        // Tab 0 always updates. Tab 1 updates only when the clicked weapon is not the equipped
        // one, so clicking the equipped button changes nothing.
        if (tab == 0 || index != GameVarriables._arrWeaponUsed [type]) {
            if (_moveXTween != null) {
                _moveXTween.Kill (true);
            }

            if (tab == 1) {
                _tabInfo[tab].transform.localPosition = new Vector3(-146, 6, 0);
                // Slides the preview panel from x -146 to x 190 over 0.3 seconds.
                _moveXTween = _tabInfo[tab].transform.DOLocalMoveX(190, 0.3f);
            }

            if (tab == 0) {
                _usedItem.transform.parent = arrButton[index].transform;
                _usedItem.transform.localPosition = Vector3.zero;
                // Places the equipped marker 28 units right of and above the button's centre.
                _usedItem.transform.localPosition = new Vector3(_usedItem.transform.localPosition.x + 28, _usedItem.transform.localPosition.y + 28, 0);
            }

            _selectIcon.transform.parent = arrButton[index].transform;
            _selectIcon.transform.localPosition = Vector3.zero;

            BulletData _localBullet = CSVReader.arrBulletData[type][index];

            _tabInfo [tab]._data = _localBullet;
            _tabInfo [tab]._nametxt = _localBullet._name;
            _tabInfo [tab]._iconName = _localBullet._nameResource;
            _tabInfo [tab]._frameName = _localBullet._frame == 1 ? "arm_bk1_1" : "arm_bk1_2";
            _tabInfo [tab]._index = index;
            _tabInfo [tab]._desTxt = _localBullet._des;
            _tabInfo [tab]._coolDown = _localBullet._coolDown;
            _tabInfo [tab]._iconSkill1Txt = _localBullet._iconSkill1;
            _tabInfo [tab]._nameSkill1Txt = _localBullet._nameSkill1;
            _tabInfo [tab]._desSkill1Txt = _localBullet._desSkill1;

            _tabInfo [tab]._iconSkill2Txt = _localBullet._iconSkill2;
            _tabInfo [tab]._nameSkill2Txt = _localBullet._nameSkill2;
            _tabInfo [tab]._desSkill2Txt = _localBullet._desSkill2;

            _tabInfo [tab]._type = type;
            _tabInfo [tab].Refresh ();
        }
    }

    public void EquipNewweapon()
    {
        // Takes the index previewed on tab 1 and equips it for the dialog's typeTab. It then
        // redraws tab 0 and slides the preview panel back to x -146.
        GameVarriables._arrWeaponUsed [typeTab] = _tabInfo [1]._index;
        ShowInfo (0, typeTab, GameVarriables._arrWeaponUsed [typeTab]);
        _moveXTween = _tabInfo[1].transform.DOLocalMoveX(-146, 0.3f);
    }

    public void CloseDialog()
    {
        

        for (int i = 0; i < _char.Length; i++) {
            // Only the character at GameVarriables._choiceChar stays active, and all others are
            // hidden.
            if (i == GameVarriables._choiceChar) {
                _char [i].SetActive (true);
            } else {
                _char [i].SetActive (false);
            }
        }

        _moveXTween = _tabInfo[1].transform.DOLocalMoveX(-146, 0.3f);
        _charSelectedWeaponAndSkill.Refresh ();
        gameObject.SetActive (false);
    }
}
