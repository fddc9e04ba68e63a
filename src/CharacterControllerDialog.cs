using UnityEngine;

/// <summary>
/// The character dialog; its stat points follow the hero that is chosen.
/// </summary>
public class CharacterControllerDialog : MonoBehaviour {

	public PointCharacterUI[] _arrPoint;

	public void RefreshChar(){
		for(int i = 0; i < _arrPoint.Length; i++)
			_arrPoint[i].Refresh();
	}
}
