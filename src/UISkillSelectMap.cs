/*
 * Shows one skill slot: Refresh applies the frame and icon sprites and toggles the lock overlay
 * from GameVarriables.levelSkill.
 */
using UnityEngine;

public class UISkillSelectMap : MonoBehaviour 
{
    public int _indexItem;

    public string _frameName;

    public string _iconName;

    public int _level;

    public UISprite _frame;

    public UISprite _icon;

    public GameObject _locked;

    // Use this for initialization
    void Start () 
    {
    
    }

    public void Refresh ()
    {
        this._frame.spriteName = this._frameName;
        this._icon.spriteName = this._iconName;
        // Setting normalSprite keeps the button showing this frame after its press or hover
        // states.
        this._frame.GetComponent<UIButton> ().normalSprite = this._frameName;
        this._icon.MakePixelPerfect ();
        // Only a level of exactly 1 unlocks the slot; 0 or any other value shows the lock.
        if (GameVarriables.levelSkill [_indexItem] == 1) {
            _locked.SetActive (false);

        } else {
            _locked.SetActive (true);
        }


    }
}
