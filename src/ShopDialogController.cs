/*
 * Keeps the tab indicator circles in step with a paged shop: when UICenterOnChild centers a panel,
 * ChangeTab activates the circle at that panel's index.
 */
using UnityEngine;

public class ShopDialogController : MonoBehaviour 
{
    public int _indexTab;

    public GameObject[] _arrTabCircle;

    public UICenterOnChild _centerOnChildController;

    public GameObject[] arrPanel;

	// Use this for initialization
	void Start () 
    {
        _centerOnChildController.onCenter = ChangeTab;
	}

    private void ChangeTab(GameObject _objectCenter)
    {
        // If the centered object matches no panel, every circle is hidden.
        for (int i = 0; i < arrPanel.Length; i++) {
            if (_objectCenter == arrPanel [i]) {
                _arrTabCircle [i].SetActive (true);
            } else {
                _arrTabCircle [i].SetActive (false);
            }
        }
    }
}
