/*
 * Builds 15 stage panels in a scrolling grid and starts the view on the panel that holds the
 * highest unlocked level. When a different panel becomes centered, it deactivates the others,
 * restarts the background animation and activates the new one.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;

public class ScrollMapController : MonoBehaviour {

    public UIGrid _grid;

    public List<GameObject> _arrPanelStage;
    
    public SkeletonAnimation _animBG;

    private GameObject _objectCenter;

    public UISelectMapController _controller;

    public GameObject _MapItem;

    // Use this for initialization
    void Start()
    {
        _arrPanelStage.Clear();
        for(int i = 0;i < 15;i++)
        {
            GameObject ob = GameObject.Instantiate(_MapItem) as GameObject;
            ob.transform.parent = _grid.transform;
            ob.GetComponent<PanelStage>().typePanel = i;
            ob.transform.localScale = Vector3.one;
            ob.GetComponent<PanelStage>()._controller = _controller;
            for (int j = 0; j < ob.GetComponent<PanelStage>()._itemMap.Length; j++)
            {
                // Panels whose items have a gift box register the box and the panel's cat in the
                // controller's ObjectNonNgui list. The cat is added once per such item, so it can
                // appear there more than once.
                if (ob.GetComponent<PanelStage>()._itemMap[j]._boxGift != null)
                {
                    _controller.ObjectNonNgui.Add(ob.GetComponent<PanelStage>()._itemMap[j]._boxGift);
                    _controller.ObjectNonNgui.Add(ob.GetComponent<PanelStage>()._cat);
                }
            }
            ob.GetComponent<PanelStage>().Refresh();
            // Repositioning inside the loop lays out every panel, and the offset below reads their
            // localPosition values.
            _grid.Reposition();
            _arrPanelStage.Add(ob);
        }

        // Each panel holds seven levels. With _gameLevelUnlock 15, the grid shifts left by panel
        // 2's x, which brings that panel to the grid's origin.
        _grid.transform.localPosition = new Vector3(_grid.transform.localPosition.x - _arrPanelStage[GameVarriables._gameLevelUnlock / 7].transform.localPosition.x, _grid.transform.localPosition.y, 0f);
        // The centering callback is hooked up only after the initial placement.
        _grid.GetComponent<UICenterOnChild>().onCenter += OnCenterPanelMap;
    }

    void OnCenterPanelMap(GameObject _obCenter)
    {
        // Repeated notifications for the panel that is already centered are ignored.
        if (_objectCenter == null || _obCenter != _objectCenter)
        {
            
            _objectCenter = _obCenter;
            for (int i = 0; i < _arrPanelStage.Count; i++)
            {
                _arrPanelStage[i].GetComponent<PanelStage>().DeactivePanel();
            }
            _animBG.skeleton.SetToSetupPose();
            // Random.Range with int bounds excludes the maximum, so one of a_yun_1 to a_yun_5
            // loops.
            _animBG.state.SetAnimation(0, "a_yun_" + Random.Range(1, 6), true);
            _obCenter.GetComponent<PanelStage>().ActiveCenter();

        }
    }

}
