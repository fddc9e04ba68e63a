/*
 * Holds a stage number and a private SetAnim method that branches on stage values 1 through 4;
 * other values match no case.
 */
using UnityEngine;
using Spine.Unity;

public class YellowBird : MonoBehaviour 
{
    public int _stage;
    // Use this for initialization
    void Start () 
    {
        
    }

    void SetAnim(int stage)
    {
        switch (stage) {
            case 1:
            break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
        }
    }
}
