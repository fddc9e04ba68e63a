/*
 * Shows the pets, lets the player pick one, and buys locked pets with diamonds. A _levelPet value
 * of 0 or more marks a pet as owned. SelectPet and OnEnable show the chosen pet's model and
 * refresh its skill items. They make it the pet in use only if it is owned, then refresh every pet
 * item.
 */
using UnityEngine;

public class SelectPetController : MonoBehaviour {

    public ItemPetSelect[] _petItem;
    public ItemSkillPet[] _arrSkillPet;

    public GameObject[] arrPetShow;

    /// <summary>
    /// Animation names for each pet model, indexed the same way as arrPetShow.
    /// </summary>
    string[] _arrNameSkill = new string[]{"skill1","skill_1","animation"};

    public UISelectMapController _controller;

    /// <summary>
    /// Diamond price for each pet index, so BuyPet accepts only indexes 0 to 2.
    /// </summary>
    int[] arrCostUnlockPet = new int[] { 1200, 1200, 3000 };

    public void SelectPet(int index)
    {
        for (int i = 0; i < arrPetShow.Length; i++)
        {
            if (i == index)
            {
                arrPetShow[i].SetActive(true);
                arrPetShow[i].GetComponent<Spine.Unity.SkeletonAnimation>().skeleton.SetToSetupPose();
                arrPetShow[i].GetComponent<Spine.Unity.SkeletonAnimation>().state.ClearTracks();
                // The pose is reset and the tracks cleared, so the chosen animation plays once
                // from the start.
                arrPetShow[i].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, _arrNameSkill[i],false);
            }else{
                arrPetShow[i].SetActive(false);
            }
        }

        for(int i = 0;i < _arrSkillPet.Length;i++)
        {
            _arrSkillPet[i].Refresh(index,i);
        }
        // Locked pets can be previewed, but _petUse changes only for an owned pet.
        if (GameVarriables._levelPet[index] >= 0)
        {
            GameVarriables._petUse = index;
        }

        for (int i = 0; i < _petItem.Length; i++)
        {
            _petItem[i].Refresh();
        }

    }

    void OnEnable()
    {
        // A _petUse of 0 or below falls back to pet 0.
        int index = GameVarriables._petUse > 0 ? GameVarriables._petUse : 0;
        for (int i = 0; i < arrPetShow.Length; i++)
        {
            if (i == index)
            {
                arrPetShow[i].SetActive(true);
            }
            else
            {
                arrPetShow[i].SetActive(false);
            }
        }

        for (int i = 0; i < _arrSkillPet.Length; i++)
        {
            _arrSkillPet[i].Refresh(index, i);
        }
        if (GameVarriables._levelPet[index] >= 0)
        {
            GameVarriables._petUse = index;
        }

        for (int i = 0; i < _petItem.Length; i++)
        {
            _petItem[i].Refresh();
        }
    }

    public void BuyPet(int index)
    {
        
        if(GameVarriables._diamondTotal >= arrCostUnlockPet[index])
        {
            // Diamonds are deducted and the display refreshed before ownership is granted.
            GameVarriables._diamondTotal -= arrCostUnlockPet[index];
            _controller.RefeshCoinAndDiamond();
            GameVarriables._levelPet[index] = 0;
            // The pet's first two skills are raised from -1 to level 0. Skills already above -1
            // keep their level.
            for (int i = 0; i < 2; i++)
            {
                if (GameVarriables._levelSkillPet[index, i] == -1)
                {
                    GameVarriables._levelSkillPet[index, i] = 0;
                }
            }
            GameVarriables._petUse = index;
            SelectPet(index);
            for (int i = 0; i < _petItem.Length; i++)
            {
                _petItem[i].Refresh();
            }
        }else{
            // When diamonds are short, nothing changes except the warning.
            _controller.WarningGem();
        }
    }

}
