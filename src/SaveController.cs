/*
 * Keeps the game's persistent state, held in static fields of GameVarriables, in step with ES2
 * storage for the whole session. On Awake the object survives scene loads and pulls every field
 * from storage. Each typed LoadMy helper either returns the stored value or, when the key is
 * missing, writes the field's current value as its default and returns it unchanged. SaveGame
 * writes the same fields back under the same keys whenever the app is paused or quits, so each key
 * string must match between the two methods.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

public class SaveController : MonoBehaviour
{
    private void Awake()
    {
        // Keeping the object alive across scene changes lets its pause and quit handlers keep
        // saving after later scenes load; loading here, before either handler can run, means this
        // object's saves never write unloaded defaults over stored data.
        DontDestroyOnLoad(gameObject);
        LoadData();
    }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it returns, so only
    /// leaving triggers a save; on mobile an app can be closed from the background without
    /// OnApplicationQuit being called.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            SaveGame();
        }
    }

    private void OnApplicationQuit()
    {
        SaveGame();
    }

    /// <summary>
    /// Each line replaces a GameVarriables field with its stored value, or keeps the field's
    /// current value and stores it when the key is new; on a first launch every key is missing, so
    /// all defaults are written to storage here.
    /// </summary>
    private void LoadData()
    {
        GameVarriables.countAds = LoadMyInt(GameVarriables.countAds, "countAds");
        GameVarriables.firstChar = LoadMyInt(GameVarriables.firstChar, "firstChar");
        GameVarriables.isRate = LoadMyBool(GameVarriables.isRate, "isRate");
        GameVarriables.isSound = LoadMyBool(GameVarriables.isSound, "isSound");
        GameVarriables._gameLevelUnlock = LoadMyInt(GameVarriables._gameLevelUnlock, "_gameLevelUnlock");

        GameVarriables._levelPlayer = LoadMyInt(GameVarriables._levelPlayer, "_levelPlayer");
        GameVarriables._choiceChar = LoadMyInt(GameVarriables._choiceChar, "_choiceChar");
        GameVarriables._tutIndex = LoadMyInt(GameVarriables._tutIndex, "_tutIndex");

        // A stored array replaces the default whole, so a saved array keeps the length it had when
        // written even if the default array has a different length.
        GameVarriables.levelBullet = LoadMyArrayInt(GameVarriables.levelBullet, "levelBullet");
        GameVarriables.levelSkill = LoadMyArrayInt(GameVarriables.levelSkill, "levelSkill");
        GameVarriables.levelPointChar = LoadMyArrayInt(GameVarriables.levelPointChar, "levelPointChar");
        GameVarriables._unlockBullet = LoadMyArrayInt(GameVarriables._unlockBullet, "_unlockBullet");
        GameVarriables._countAttackBullet = LoadMyArrayInt(GameVarriables._countAttackBullet, "_countAttackBullet");

        GameVarriables._playerExp = LoadMyInt(GameVarriables._playerExp, "_playerExp");
        GameVarriables._playerGold = LoadMyInt(GameVarriables._playerGold, "_playerGold");
        GameVarriables._diamondTotal = LoadMyInt(GameVarriables._diamondTotal, "_diamondTotal");
        GameVarriables._arrWeaponUsed = LoadMyArrayInt(GameVarriables._arrWeaponUsed, "_arrWeaponUsed");
        GameVarriables._skillUse = LoadMyArrayInt(GameVarriables._skillUse, "_skillUse");
        GameVarriables._petUse = LoadMyInt(GameVarriables._petUse, "_petUse");
        GameVarriables.isStory = LoadMyBool(GameVarriables.isStory, "isStory");
        GameVarriables._levelPet = LoadMyArrayInt(GameVarriables._levelPet, "_levelPet");

        // Two-dimensional arrays likewise come back with the dimensions they were saved with, not
        // those of the default.
        GameVarriables._levelSkillPet = LoadMyArray2DInt(GameVarriables._levelSkillPet, "_levelSkillPet");
        GameVarriables.arrQuestStatus = LoadMyArray2DBool(GameVarriables.arrQuestStatus, "arrQuestStatus");
        GameVarriables._arrNotiWeapon = LoadMyArrayBool(GameVarriables._arrNotiWeapon, "_arrNotiWeapon");
        GameVarriables.coutBoost = LoadMyArrayInt(GameVarriables.coutBoost, "coutBoost");
        GameVarriables.NotiChar = LoadMyBool(GameVarriables.NotiChar, "NotiChar");
        GameVarriables.NotiPet = LoadMyBool(GameVarriables.NotiPet, "NotiPet");
        GameVarriables.isGift = LoadMyArrayInt(GameVarriables.isGift, "isGift");
    }

    /// <summary>
    /// Writes every field that LoadData reads, under the same key; a field added to only one of the
    /// two methods is either never saved or never read back.
    /// </summary>
    private void SaveGame()
    {
        ES2.Save(GameVarriables.countAds, "countAds");
        ES2.Save(GameVarriables.firstChar, "firstChar");
        ES2.Save(GameVarriables.isRate, "isRate");
        ES2.Save(GameVarriables.isSound, "isSound");
        ES2.Save(GameVarriables._gameLevelUnlock, "_gameLevelUnlock");

        ES2.Save(GameVarriables._levelPlayer, "_levelPlayer");
        ES2.Save(GameVarriables._choiceChar, "_choiceChar");
        ES2.Save(GameVarriables._tutIndex, "_tutIndex");
        ES2.Save(GameVarriables.levelBullet, "levelBullet");
        ES2.Save(GameVarriables.levelSkill, "levelSkill");
        ES2.Save(GameVarriables.levelPointChar, "levelPointChar");
        ES2.Save(GameVarriables._unlockBullet, "_unlockBullet");
        ES2.Save(GameVarriables._countAttackBullet, "_countAttackBullet");

        ES2.Save(GameVarriables._playerExp, "_playerExp");
        ES2.Save(GameVarriables._playerGold, "_playerGold");
        ES2.Save(GameVarriables._diamondTotal, "_diamondTotal");
        ES2.Save(GameVarriables._arrWeaponUsed, "_arrWeaponUsed");
        ES2.Save(GameVarriables._skillUse, "_skillUse");
        ES2.Save(GameVarriables._petUse, "_petUse");
        ES2.Save(GameVarriables.isStory, "isStory");
        ES2.Save(GameVarriables._levelPet, "_levelPet");

        ES2.Save(GameVarriables._levelSkillPet, "_levelSkillPet");
        ES2.Save(GameVarriables.arrQuestStatus, "arrQuestStatus");
        ES2.Save(GameVarriables._arrNotiWeapon, "_arrNotiWeapon");
        ES2.Save(GameVarriables.coutBoost, "coutBoost");
        ES2.Save(GameVarriables.NotiChar, "NotiChar");
        ES2.Save(GameVarriables.NotiPet, "NotiPet");
        ES2.Save(GameVarriables.isGift, "isGift");
    }


    /// <summary>
    /// Returns the stored list for key; if nothing is stored yet, saves value as the default and
    /// returns it, so on later launches the argument is ignored.
    /// </summary>
    List<int> LoadMyListInt(List<int> value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = (ES2.LoadList<int>(key));
        }

        return value;
    }

    /// <summary>
    /// Same read-or-seed pattern as LoadMyListInt, for a list of strings.
    /// </summary>
    List<string> LoadMyListString(List<string> value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = (ES2.LoadList<string>(key));
        }

        return value;
    }

    /// <summary>
    /// Example: on first launch with value 0 and the key missing, 0 is saved and returned; on the
    /// next launch the key exists, so the stored number comes back whatever value is passed.
    /// </summary>
    int LoadMyInt(int value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = (ES2.Load<int>(key));
        }

        return value;
    }

    /// <summary>
    /// Same read-or-seed pattern as LoadMyInt, for a float.
    /// </summary>
    float LoadMyFloat(float value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = (ES2.Load<float>(key));
        }

        return value;
    }

    /// <summary>
    /// Same read-or-seed pattern, for a bool.
    /// </summary>
    bool LoadMyBool(bool value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = ES2.Load<bool>(key);
        }

        return value;
    }

    /// <summary>
    /// When the key exists, the passed-in array is discarded and a new one from storage is
    /// returned, so the caller must assign the result, as LoadData does.
    /// </summary>
    int[] LoadMyArrayInt(int[] value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = (ES2.LoadArray<int>(key));
        }

        return value;
    }

    /// <summary>
    /// Same read-or-seed pattern for a two-dimensional int array.
    /// </summary>
    int[,] LoadMyArray2DInt(int[,] value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = (ES2.Load2DArray<int>(key));
        }

        return value;
    }

    /// <summary>
    /// Same read-or-seed pattern for a two-dimensional bool array.
    /// </summary>
    bool[,] LoadMyArray2DBool(bool[,] value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = (ES2.Load2DArray<bool>(key));
        }

        return value;
    }

    /// <summary>
    /// Same read-or-seed pattern for a one-dimensional bool array.
    /// </summary>
    bool[] LoadMyArrayBool(bool[] value, string key)
    {
        if (!ES2.Exists(key))
        {
            ES2.Save(value, key);
        }
        else
        {
            value = (ES2.LoadArray<bool>(key));
        }

        return value;
    }
}
