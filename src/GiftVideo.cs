/*
 * Logs a fixed debug message when the gift is clicked.
 */
using UnityEngine;

public class GiftVideo : MonoBehaviour {

	void Start () {
	
	}

	public void OnMouseDownGift () {
		Debug.Log("á");
	}

	void Update () {

	}
}
