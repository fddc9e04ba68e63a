/*
 * Character picker. Refresh ticks the selected character and hides the lock label on each
 * character whose unlock level has been reached. Each ChoiceChar method selects its character only
 * if it is unlocked, then refreshes.
 */
using UnityEngine;

public class SelectCharDialog : MonoBehaviour {

	public GameObject[] arrLabeUnlock;
	public GameObject[] arrTick;
	/// <summary>
	/// Unlock thresholds compared against _gameLevelUnlock, matching the checks in ChoiceChar2
	/// through ChoiceChar5. arrTick must not be longer than this array.
	/// </summary>
	int[] arrLevelUnlockChar = {0, 7, 14, 21, 28};

	void OnEnable(){
		Refresh();
	}

	public void Refresh(){
		for(int i = 0;  i < arrTick.Length; i++){
			if(i == GameVarriables._choiceChar)
				arrTick[i].SetActive(true);
			else
				arrTick[i].SetActive(false);

			if(arrLevelUnlockChar[i] <= GameVarriables._gameLevelUnlock){
				arrLabeUnlock[i].SetActive(false);
			}
			else{
				arrLabeUnlock[i].SetActive(true);
			}
		}
	}

	public void ChoiceChar1(){
			GameVarriables._choiceChar = 0;
			Refresh();
	}

	public void ChoiceChar2(){
		if(GameVarriables._gameLevelUnlock >= 7){
			GameVarriables._choiceChar = 1;
			Refresh();
		}
	}

	public void ChoiceChar3(){
		if(GameVarriables._gameLevelUnlock >= 14){
			GameVarriables._choiceChar = 2;
			Refresh();
		}
	}

	public void ChoiceChar4(){
		if(GameVarriables._gameLevelUnlock >= 21){
			GameVarriables._choiceChar = 3;
			Refresh();
		}
	}

	public void ChoiceChar5(){
		if(GameVarriables._gameLevelUnlock >= 28){
			GameVarriables._choiceChar = 4;
			Refresh();
		}
	}
}
