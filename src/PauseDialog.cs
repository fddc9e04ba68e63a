/*
 * Pause dialog that mirrors the sound flag in a slider, shows one of two pause button layouts by
 * _type, offers a pet purchase, and resumes play either plainly or after a rebirth. Both resume
 * paths hide the dialog and set Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Spine.Unity;
using Spine;

public class PauseDialog : MonoBehaviour {

	public UISlider _slideVolume;

	public PlayerController _player;
	public int _type;
	public GameObject _pauseBtn1;
	public GameObject _pauseBtn2;
	public GameObject _effReborn;

	public GameObject _btnbuyPet;

	void OnEnable(){
		if(GameVarriables.isSound){
			_slideVolume.value = 1;
		}
		else{
			_slideVolume.value = 0;
		}

		if(_type == 0){
			_pauseBtn1.SetActive(true);
			_pauseBtn2.SetActive(false);

		}
		else{

			_pauseBtn1.SetActive(false);
			_pauseBtn2.SetActive(true);
		}

		// A negative level for pet 0 means it is not owned, and only then is the buy button shown.
		if(GameVarriables._levelPet[0] >= 0){
			_btnbuyPet.SetActive(false);
		}
		else{
			_btnbuyPet.SetActive(true);
		}
	}

	public void BuyPet(){
		GameVarriables._levelPet[0] = 0;
		GameVarriables._diamondTotal += 500;
		GameVarriables._playerGold += 20000;
		_btnbuyPet.SetActive(false);
	}


	public void ChangeVolume(){
		// The slider works as an on/off switch. Below 0.5 it mutes both audio categories, and any
		// other value sets them to full.
		if(_slideVolume.value < 0.5f){
			GameVarriables.isSound = false;
		}
		else{
			GameVarriables.isSound = true;
		}

		if(GameVarriables.isSound){
			AudioController.SetCategoryVolume("Music", 1.0f);
			AudioController.SetCategoryVolume("Sound", 1.0f);
		}
		else{
			AudioController.SetCategoryVolume("Music", 0f);
			AudioController.SetCategoryVolume("Sound", 0f);
		}
	}


	public void BackMenu(){
		SceneManager.LoadScene("SelectMap");
	}

	 public void ResumeReborn () {

		gameObject.SetActive(false);
		_player.SetDataPlayer();
		Time.timeScale = 1;
		_player._animator.state.SetAnimation(0, "standby", true);

		GameController.canAttack = true;
		GameObject _rebornEff = Instantiate(_effReborn, new Vector3(_player.transform.position.x, _player.transform.position.y + 1, _player.transform.position.z), transform.rotation) as GameObject;        
		// The spawned rebirth effect destroys itself when its animation completes.
		_rebornEff.GetComponent<SkeletonAnimation>().state.Complete += delegate (Spine.AnimationState a, int b , int c)
        {
            Destroy(_rebornEff.gameObject);
        };
	}

	 public void Resume(){
		gameObject.SetActive(false);
		Time.timeScale = 1;
	}
}
