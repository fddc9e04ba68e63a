/*
 * Lets the player tick up to three boosts before a level and shows which weapon the current level
 * can drop. Ticks live in the static _listUseBoost, where 1 means ticked. They are spent only when
 * SelectMap starts the level, which also advances the unlocked character at set progress points
 * and loads the Loading scene. Refresh picks the drop weapon from the current level and writes its
 * tab and index into GameVarriables.
 */
using UnityEngine;

public class SelectBoostDialog : MonoBehaviour {

    public ItemSelectBoost[] _selectBoostItem;

    public UISelectMapController _selectMapController;

    public static int[] _listUseBoost = new int[3];

    public UISprite _iconWeaponDrop;
    public GameObject _isHave;
    public UISprite _frame;

    public UILabel _labelName;
    
	// Use this for initialization
	void Start () {
        // A fresh array clears every tick whenever this dialog starts. _selectBoostItem needs at
        // least three entries.
        _listUseBoost = new int[3];
        for (int i = 0; i < _listUseBoost.Length; i++)
        {
            _selectBoostItem[i].Refresh();
            if(_listUseBoost[i] == 1)
            {
                _selectBoostItem[i]._tick.SetActive(true);
            }else{
                _selectBoostItem[i]._tick.SetActive(false);
            }
        }
        
	}

    void OnEnable()
    {
        Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < _listUseBoost.Length; i++)
        {
            _selectBoostItem[i].Refresh();
            if (_listUseBoost[i] == 1)
            {
                _selectBoostItem[i]._tick.SetActive(true);
            }
            else
            {
                _selectBoostItem[i]._tick.SetActive(false);
            }
        }
        int type = 0;
        int index = 0;
        // Levels cycle in blocks of eight. A remainder of 0–1 drops from tab 1 and 2–3 from tab 2;
        // otherwise the drop comes from tab 0, one slot further on. For example, level 10 gives
        // tab 2 index 1, and level 13 gives tab 0 index 2.
        if (GameVarriables._gameLevelCurrent % 8 >= 0 && GameVarriables._gameLevelCurrent % 8 < 2)
        {
            _labelName.text = CSVReader.arrBulletData[1][GameVarriables._gameLevelCurrent / 8]._name;
            _iconWeaponDrop.spriteName = CSVReader.arrBulletData[1][GameVarriables._gameLevelCurrent / 8]._nameResource;
            type = 1;
            index = GameVarriables._gameLevelCurrent / 8;
        }
        else if (GameVarriables._gameLevelCurrent % 8 >= 2 && GameVarriables._gameLevelCurrent % 8 < 4)
        {
            _labelName.text = CSVReader.arrBulletData[2][GameVarriables._gameLevelCurrent / 8]._name;
            _iconWeaponDrop.spriteName = CSVReader.arrBulletData[2][GameVarriables._gameLevelCurrent / 8]._nameResource;
            type = 2;
            index = GameVarriables._gameLevelCurrent / 8;
        }
        else
        {
            _labelName.text = CSVReader.arrBulletData[0][GameVarriables._gameLevelCurrent / 8 + 1]._name;
            _iconWeaponDrop.spriteName = CSVReader.arrBulletData[0][GameVarriables._gameLevelCurrent / 8 + 1]._nameResource;
            type = 0;
            index = GameVarriables._gameLevelCurrent / 8 + 1;
        }
        _iconWeaponDrop.MakePixelPerfect();
        // Ownership uses the same flat layout as the other bullet arrays: slot index + type * 15.
        if (GameVarriables._unlockBullet[index + type * 15] > 0)
        {
            _isHave.SetActive(true);
        }
        else
        {
            _isHave.SetActive(false);
        }
        if (CSVReader.arrBulletData[type][index]._frame == 1)
        {
            _frame.spriteName = "arm_bk1_1";
        }
        else
        {
            _frame.spriteName = "arm_bk1_2";
        }
        // The chosen drop is stored globally, so code outside this dialog can read it after the
        // scene loads.
        GameVarriables._typeDropWeapon = type;
        GameVarriables._indexDropWeapon = index;
        _frame.MakePixelPerfect();
    }

    public void SelectBoost(int _index)
    {
        // With no boosts of this kind left, tapping opens the buy dialog instead of toggling the
        // tick.
        if (GameVarriables.coutBoost[_index] > 0)
        {
            if (_listUseBoost[_index] == 0)
            {
                _listUseBoost[_index] = 1;
            }else{
                _listUseBoost[_index] = 0;
            }
            // Refresh redraws every tick from _listUseBoost after the toggle.
            Refresh();
        }else{
            _selectMapController.ShowBuyBoostDialog();
        }
    }

    public void SelectMap()
    {
        
        // Boost counts are decremented only here, when the level is actually entered.
        for(int i = 0;i < _listUseBoost.Length;i++)
        {
            if(_listUseBoost[i] == 1)
            {
                GameVarriables.coutBoost[i]--;
            }
        }
        // Each step requires the previous firstChar value, so characters 1 to 4 are granted once
        // each, in order. This happens only when the unlock level is exactly 7, 14, 21 or 28.
        if(GameVarriables._gameLevelUnlock == 7 && GameVarriables.firstChar == 0)
        {
            GameVarriables._choiceChar = 1;
            GameVarriables.firstChar = 1;
        }else if(GameVarriables._gameLevelUnlock == 14 && GameVarriables.firstChar == 1)
        {
            GameVarriables._choiceChar = 2;
            GameVarriables.firstChar = 2;
        }else if(GameVarriables._gameLevelUnlock == 21 && GameVarriables.firstChar == 2)
        {
            GameVarriables._choiceChar = 3;
            GameVarriables.firstChar = 3;
        }else if(GameVarriables._gameLevelUnlock == 28 && GameVarriables.firstChar == 3)
        {
            GameVarriables._choiceChar = 4;
            GameVarriables.firstChar = 4;
        }

        // The globals are set before LoadScene so that the loading scene can read them.
        LoadingController.Loadingtype = 1;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Loading");
    }
}
