/*
 * Builds the quest list for one of three tabs of 15 quests each, and keeps per-tab reward totals
 * and notification badges in step with shared GameVarriables state. Selecting a tab rebuilds the
 * grid with a QuestItem for each quest in that tab that is not yet claimed. Each item calls back
 * into ChoiceTab and Refresh when it is claimed. Quest (tab i, slot j) reads the bullet level at
 * flat index j + i * 15, so tab 1 slot 3 uses index 18. Refresh sums the claimed points per tab,
 * then CheckNoti lights a tab's badge when a bullet there is at level 9 and its quest is
 * unclaimed.
 */
using UnityEngine;

public class QuestController : MonoBehaviour {

    public GameObject _questItem;
    public UIGrid _gridQuest;
    public UIPanel _panel;

    public GameObject[] arrBtnTab;

    public UILabel[] _arrAddPoint; 

    public GameObject[] _arrNoti;

    public UISelectMapController _uiController;

    void OnEnable()
    {
        // Each time the panel is enabled, it resets to the first tab and recomputes totals and
        // badges from the shared state.
        ChoiceTab1();
        Refresh();
    }

    public void ChoiceTab(int indexTab)
    {
        // Old items are removed first. Destroy takes effect at the end of the frame, so the panel
        // refresh below still runs while they exist.
        foreach (Transform item in _gridQuest.transform)
        {
            GameObject.Destroy(item.gameObject);
        }
        _gridQuest.enabled = true;
        _panel.Refresh();
        for (int i = 0; i < 15; i++)
        {
            // Only unclaimed quests get an item, so a claimed quest drops out of the list when the
            // tab is rebuilt.
            if (!GameVarriables.arrQuestStatus[indexTab,i])
            {
                GameObject ob = GameObject.Instantiate(_questItem) as GameObject;
                ob.transform.parent = _gridQuest.transform;
                // The item's fields are filled before its Refresh call, because Refresh reads them
                // to set its labels and reward button.
                ob.GetComponent<QuestItem>()._typeTab = indexTab;
                ob.GetComponent<QuestItem>()._index = i;
                ob.GetComponent<QuestItem>()._name = CSVReader.arrBulletData[indexTab][i]._name;
                ob.GetComponent<QuestItem>()._diamond = GameVarriables._diamondQuest[indexTab][i];
                ob.GetComponent<QuestItem>()._profilePoint = GameVarriables._pointQuest[indexTab][i];
                ob.GetComponent<QuestItem>()._controller = this;
                ob.GetComponent<QuestItem>().Refresh();
                // Setting transform.parent keeps world scale, so the local scale is reset to one
                // after the item is reparented under the grid.
                ob.transform.localScale = new Vector3(1f,1f,1f);
            }
        }
    }

    public void CheckNoti()
    {
        // Three badges are expected, one per tab. Each badge is cleared, then turned on if any of
        // its 15 slots qualifies.
        for (int i = 0; i < 3; i++)
        {
            _arrNoti[i].SetActive(false);
            for (int j = 0; j < 15; j++)
            {
                if (GameVarriables.levelBullet[j + i * 15] == 9 && !GameVarriables.arrQuestStatus[i, j])
                {
                    _arrNoti[i].SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// This static check needs no instance. It rebuilds each tab's claimed-point total and returns
    /// true at the first tab with a claimable quest. Totals for the tabs after that one are left as
    /// they were.
    /// </summary>
    public static bool IsNoti()
    {
        for (int i = 0; i < 3; i++)
        {
            GameVarriables._addPointQuest[i] = 0;
            for (int j = 0; j < 15; j++)
            {
                if (GameVarriables.arrQuestStatus[i, j])
                {
                    GameVarriables._addPointQuest[i] += GameVarriables._pointQuest[i][j];
                }
            }
            for (int j = 0; j < 15; j++)
            {
                if (GameVarriables.levelBullet[j + i * 15] == 9 && !GameVarriables.arrQuestStatus[i, j])
                {
                    
                    return (true);
                }
            }
        }
        return (false);
    }

    public void Refresh()
    {
        // Totals are rebuilt from zero on every call, so repeated calls never double-count.
        for (int i = 0; i < 3; i++)
        {
            GameVarriables._addPointQuest[i] = 0;
            for (int j = 0; j < 15; j++)
            {
                if (GameVarriables.arrQuestStatus[i,j])
                {
                    GameVarriables._addPointQuest[i] += GameVarriables._pointQuest[i][j];
                }
            }
        }
        CheckNoti();
        for (int i = 0; i < _arrAddPoint.Length; i++)
        {
            // Label i shows tab i's total with a plus sign; for example, claimed quests worth 5
            // and 10 give "+15".
            _arrAddPoint[i].text = "+" + GameVarriables._addPointQuest[i];
        }
    }

    /// <summary>
    /// ChoiceTab1, ChoiceTab2 and ChoiceTab3 differ only in the tab index. The chosen tab's button
    /// gets the button1 sprite and every other button gets button2. normalSprite is set as well, so
    /// the UIButton does not restore the old sprite when its state changes.
    /// </summary>
    public void ChoiceTab1()
    {
        ChoiceTab(0);
        for (int i = 0; i < arrBtnTab.Length; i++)
        {
            if (i != 0)
            {
                arrBtnTab[i].GetComponent<UISprite>().spriteName = "map_jt_button2";
                arrBtnTab[i].GetComponent<UIButton>().normalSprite = "map_jt_button2";
            }
            else
            {
                arrBtnTab[i].GetComponent<UISprite>().spriteName = "map_jt_button1";
                arrBtnTab[i].GetComponent<UIButton>().normalSprite = "map_jt_button1";
            }
        }
    }

    public void ChoiceTab2()
    {
        ChoiceTab(1);
        for (int i = 0; i < arrBtnTab.Length; i++)
        {
            if (i != 1)
            {
                arrBtnTab[i].GetComponent<UISprite>().spriteName = "map_jt_button2";
                arrBtnTab[i].GetComponent<UIButton>().normalSprite = "map_jt_button2";
            }
            else
            {
                arrBtnTab[i].GetComponent<UISprite>().spriteName = "map_jt_button1";
                arrBtnTab[i].GetComponent<UIButton>().normalSprite = "map_jt_button1";
            }
        }
    }

    public void ChoiceTab3()
    {
        ChoiceTab(2);
        for (int i = 0; i < arrBtnTab.Length; i++)
        {
            if (i != 2)
            {
                arrBtnTab[i].GetComponent<UISprite>().spriteName = "map_jt_button2";
                arrBtnTab[i].GetComponent<UIButton>().normalSprite = "map_jt_button2";
            }
            else
            {
                arrBtnTab[i].GetComponent<UISprite>().spriteName = "map_jt_button1";
                arrBtnTab[i].GetComponent<UIButton>().normalSprite = "map_jt_button1";
            }
        }
    }
}
