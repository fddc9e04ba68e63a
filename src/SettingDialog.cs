/*
 * Settings dialog that maps a volume slider onto the on/off flag GameVarriables.isSound and
 * applies that flag to the Music and Sound audio categories.
 */
using UnityEngine;

public class SettingDialog : MonoBehaviour 
{
    public UISlider _slideVolume;
    // Use this for initialization
    void Start () 
    {
        if (GameVarriables.isSound) {
            _slideVolume.value = 1;
        } else {
            _slideVolume.value = 0;
        }
    }

    public void ChangeVolume()
    {
        // A value below 0.5 turns sound off. For example, 0.49 mutes both categories, and 0.5 sets
        // both to full volume.
        if (_slideVolume.value < 0.5f) {
            GameVarriables.isSound = false;
        } else {
            GameVarriables.isSound = true;
        }

        if (GameVarriables.isSound) {
            AudioController.SetCategoryVolume ("Music", 1);
            AudioController.SetCategoryVolume ("Sound", 1);
        } else {
            AudioController.SetCategoryVolume ("Music", 0);
            AudioController.SetCategoryVolume ("Sound", 0);
        }
    }

    public void QuitGame()
    {
        Application.Quit ();
    }

    public void Resume()
    {
        gameObject.SetActive (false);
    }
}
