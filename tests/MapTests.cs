/*
 * Drives the SelectMap scene through the test host and checks the menu screens: the stage map, the
 * boost and hero dialogs, weapons, skills, pets, quests, the shop, gifts, settings, the
 * leaderboard and the badges. Each test sets GameVarriables before Host.Start. It then calls
 * controller methods directly or sends tap and wait lines, and checks labels, sprite names, active
 * flags, stored values and printed lines. Spending follows one pattern: enough currency changes
 * the stored level and the balance, while too little leaves both as they were and dims the balance
 * label's green channel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests : GameTest
{
    static UISelectMapController Map() { return All<UISelectMapController>()[0]; }

    /// <summary>
    /// Finds the stage item by _indexMap, which the tests use as the stage number; First throws if
    /// no item matches.
    /// </summary>
    static ItemSelectMap Stage(int index) { return All<ItemSelectMap>().First(s => s._indexMap == index); }

    /// <summary>
    /// activeInHierarchy is also false when a parent is inactive, unlike the activeSelf checks
    /// elsewhere.
    /// </summary>
    static bool Active(string name) { return Host.Find(name).activeInHierarchy; }

    [Fact]
    public void MapShowsFifteenPanelsAndCentringPlaysTheCat()
    {
        // With 15 stages unlocked, stage 15 is open and stage 16 is locked.
        GameVarriables._gameLevelUnlock = 15;
        Host.Start("SelectMap");
        var scroll = All<ScrollMapController>()[0];
        Assert.Equal(15, scroll._arrPanelStage.Count);
        // 105 items over 15 panels is seven stages per panel; the grid's x is the negative of
        // panel 2's, which puts that panel at the grid's origin.
        Assert.Equal(105, All<ItemSelectMap>().Length);
        Assert.Equal(-scroll._arrPanelStage[2].transform.localPosition.x, scroll._grid.transform.localPosition.x);
        Assert.False(Stage(15)._lock.activeSelf);
        Assert.True(Stage(16)._lock.activeSelf);

        var panel = scroll._arrPanelStage[2].GetComponent<PanelStage>();
        // Centring a panel turns on only that panel's cat and plays animation2 on it, while the
        // background plays an a_yun_ animation.
        scroll._grid.GetComponent<UICenterOnChild>().CenterOn(panel.transform);
        Assert.All(scroll._arrPanelStage, p => Assert.Equal(p == panel.gameObject, p.GetComponent<PanelStage>()._cat.activeSelf));
        Assert.Equal("animation2", panel._cat.GetComponent<Spine.Unity.SkeletonAnimation>().state.ToString());
        Assert.StartsWith("a_yun_", scroll._animBG.state.ToString());

        Run("tap UISelectMapController.ShowQuestDialog");
        // Opening the quest dialog removes every gift box and cat; closing it brings back 15 gift
        // boxes, one count per panel.
        Assert.DoesNotContain(Engine.SceneObjects(true), g => g.name == "BoxGift" || g.name == "Cat");
        Run("tap UISelectMapController.HideQuestDialog");
        Assert.Equal(15, Engine.SceneObjects(true).Count(g => g.name == "BoxGift"));
    }

    [Fact]
    public void AnUnlockedStageOpensTheBoostDialogWithItsDrop()
    {
        GameVarriables._gameLevelUnlock = 13;
        GameVarriables._unlockBullet[2] = 1;
        Host.Start("SelectMap");
        // Stage 14 lies above unlock 13, so selecting it opens nothing; Engine.Frame(0) steps one
        // frame with no time passing before each check.
        Stage(14).SelectMap();
        Engine.Frame(0);
        Assert.False(Active("SelectBoostDialog"));

        Stage(13).SelectMap();
        Engine.Frame(0);
        // The open stage sets the current level and shows its drop of type 0, index 2: the name
        // comes from CSV row [0][2], the icon arm_0_3 counts from 1, and it is marked owned
        // because _unlockBullet[0 * 15 + 2] was set.
        Assert.True(Active("SelectBoostDialog"));
        Assert.Equal(13, GameVarriables._gameLevelCurrent);
        var boost = All<SelectBoostDialog>()[0];
        Assert.Equal(CSVReader.arrBulletData[0][2]._name, boost._labelName.text);
        Assert.Equal("arm_0_3", boost._iconWeaponDrop.spriteName);
        Assert.Equal("arm_bk1_1", boost._frame.spriteName);
        Assert.True(boost._isHave.activeSelf);
    }

    [Theory]
    [InlineData(8, 1, 1)]
    [InlineData(11, 2, 1)]
    [InlineData(14, 0, 2)]
    public void StagesDropWeaponsInCyclesOfEight(int stage, int type, int index)
    {
        GameVarriables._gameLevelUnlock = stage;
        Host.Start("SelectMap");
        // Each data row gives a stage and the drop type and index expected after the controller
        // selects it.
        Map().SelectMap(stage);
        Assert.Equal(type, GameVarriables._typeDropWeapon);
        Assert.Equal(index, GameVarriables._indexDropWeapon);
    }

    [Fact]
    public void BoostsToggleAndAreSpentWhenTheStageStarts()
    {
        GameVarriables._gameLevelUnlock = 7;
        GameVarriables.coutBoost = new[] { 2, 0, 1 };
        Host.Start("SelectMap");
        // Boost 0 has 2 in stock, so a tap toggles its tick; boost 1 has none, so a tap opens the
        // buy dialog instead.
        Run("tap UISelectMapController.SelectMap 7", "tap SelectBoostDialog.SelectBoost 0");
        Assert.True(Find<ItemSelectBoost>("Boost1")._tick.activeSelf);
        Run("tap SelectBoostDialog.SelectBoost 0");
        Assert.False(Find<ItemSelectBoost>("Boost1")._tick.activeSelf);
        Run("tap SelectBoostDialog.SelectBoost 1");
        Assert.True(Active("BuyBoostDialog"));

        // Starting with boosts 0 and 2 chosen takes one of each from stock, so {2, 0, 1} becomes
        // {1, 0, 0}. It records the choice in _listUseBoost, sets hero 1 at this unlock level and
        // loads GamePlay after 1.1 seconds.
        Run("tap SelectBoostDialog.SelectBoost 0", "tap SelectBoostDialog.SelectBoost 2", "tap SelectBoostDialog.SelectMap");
        Assert.Equal(new[] { 1, 0, 0 }, GameVarriables.coutBoost);
        Assert.Equal(new[] { 1, 0, 1 }, SelectBoostDialog._listUseBoost);
        Assert.Equal(1, GameVarriables._choiceChar);
        Run("wait 1.1");
        Assert.Contains("[scene] GamePlay", Printed());
    }

    [Fact]
    public void EachHeroSwitchHappensOnceInOrder()
    {
        GameVarriables._gameLevelUnlock = 14;
        Host.Start("SelectMap");
        var boost = Host.Find("SelectBoostDialog").GetComponent<SelectBoostDialog>();
        // At unlock 14 the first start keeps hero 0. Once firstChar is 1, the next start picks
        // hero 2, and after _choiceChar is put back to 0 a third start leaves it at 0.
        boost.SelectMap();
        Assert.Equal(0, GameVarriables._choiceChar);
        GameVarriables.firstChar = 1;
        boost.SelectMap();
        Assert.Equal(2, GameVarriables._choiceChar);
        GameVarriables._choiceChar = 0;
        boost.SelectMap();
        Assert.Equal(0, GameVarriables._choiceChar);
    }

    [Fact]
    public void TheCharacterDialogsTakeOnlyUnlockedHeroes()
    {
        GameVarriables._gameLevelUnlock = 10;
        GameVarriables._levelPlayer = 2;
        GameVarriables._playerExp = 300;
        Host.Start("SelectMap");
        var map = Map();
        // A bare object added to ObjectNonNgui2 shows that the change dialog hides that list while
        // open and shows it again on close.
        var hidden = new GameObject("HiddenByChange");
        map.ObjectNonNgui2.Add(hidden);
        Run("tap UISelectMapController.ShowCharDialog", "tap UISelectMapController.ChangeCharacter");
        Assert.False(hidden.activeSelf);
        var change = All<SelectCharDialog>()[0];
        // Hero 0 is ticked and hero 2 carries an unlock label, so ChoiceChar3 (index 2) is refused
        // while ChoiceChar2 (index 1) is taken.
        Assert.True(change.arrTick[0].activeSelf);
        Assert.False(change.arrLabeUnlock[1].activeSelf);
        Assert.True(change.arrLabeUnlock[2].activeSelf);

        Run("tap ChangeCharDialog.ChoiceChar3");
        Assert.Equal(0, GameVarriables._choiceChar);
        Run("tap ChangeCharDialog.ChoiceChar2", "tap UISelectMapController.CloseChangeCharacter");
        Assert.Equal(1, GameVarriables._choiceChar);
        Assert.True(change.arrTick[1].activeSelf);
        Assert.True(hidden.activeSelf);
        Assert.True(map._char[1].activeSelf && !map._char[0].activeSelf);
        // The label shows 3 for _levelPlayer 2, and the bar shows (300 - 100 - 115) / 132 = 85 /
        // 132 ≈ 0.644.
        Assert.Equal("3", map._levelTxt[0].text);
        Assert.Equal((300 - 100 - 115) / 132f, map._expBar[0].value, 3);
        Assert.Equal("112", Find<PointCharacterUI>("Health")._pointLabel.text);
    }

    [Fact]
    public void StatPointsCostMoreEachLevelNeedTheHerosLevelAndStopAtTen()
    {
        GameVarriables._levelPlayer = 5;
        GameVarriables.levelPointChar[0] = 2;
        Host.Start("SelectMap");
        Run("tap UISelectMapController.ShowCharDialog");
        var health = Find<PointCharacterUI>("Health");
        var mana = Find<PointCharacterUI>("Mana");
        // At health level 2 the next point costs 323 and adds 20; mana's button is hidden because
        // it needs hero level 14 and the hero is at 5.
        Assert.Equal("323", health._costUpgrade.text);
        Assert.Equal("+20", health._pointAddLabel.text);
        Assert.False(mana._btnUpgrade.activeSelf);
        Assert.Equal("Require \n Lv 14", mana._requireLabel.text);

        Run("tap Health.UpgardeItem");
        Assert.Equal(3, GameVarriables.levelPointChar[0]);
        // The coin label drops to 677 = 1000 - 323; 1000 is the gold the shop and gift tests
        // expect on a first run.
        Assert.Equal("677", Map()._coinTxt.text);
        // With 100 gold the upgrade is refused: the level stays 3, and the coin label's green
        // channel dips below 1 and is back at 1 a second later.
        GameVarriables._playerGold = 100;
        Run("tap Health.UpgardeItem");
        Assert.Equal(3, GameVarriables.levelPointChar[0]);
        Assert.True(Map()._coinTxt.color.g < 1);
        Run("wait 1");
        Assert.Equal(1, Map()._coinTxt.color.g);

        // Level 10 is the cap: the max label shows, the button hides and ten markers are lit.
        GameVarriables.levelPointChar[0] = 10;
        health.Refresh();
        Assert.True(health._maxPointLabel.gameObject.activeSelf);
        Assert.False(health._btnUpgrade.activeSelf);
        Assert.Equal(10, health._pointsUpgrade.Count(p => p.activeSelf));
    }

    [Fact]
    public void WeaponsListPreviewAndEquip()
    {
        Host.Start("SelectMap");
        // ShowWeapon 1 lists the 15 weapons of type 1, whose sprite names count from 1 (item 8 is
        // arm_1_9); the info panel starts on the first weapon.
        Run("tap UISelectMapController.ShowWeaponDialog", "tap Equipment.ShowWeapon 1");
        var weapons = All<SelectWeaponController>()[0];
        Assert.Equal(15, weapons.arrButton.Count);
        var items = weapons.arrButton.Select(b => b.GetComponent<UIItemSelectMap>()).ToArray();
        Assert.False(items[0]._locked.activeSelf);
        Assert.True(items[1]._locked.activeSelf);
        Assert.Equal("arm_bk1_2", items[8]._frame.spriteName);
        Assert.Equal("arm_1_9", items[8]._icon.spriteName);
        Assert.Equal("Lv 1", items[3]._levelTxt.text);
        Assert.Equal("Cannon 1", Find<UIInfoItemWeapon>("WeaponInfo")._name.text);

        // Clicking item 4 slides the preview in within 0.4 seconds to x = 190 showing "Cannon 5".
        // Equipping writes 4 into slot 1 of _arrWeaponUsed and slides the preview to x = -146.
        weapons.arrButton[4].GetComponent<UIButton>().OnClick();
        Run("wait 0.4");
        var preview = Find<UIInfoItemWeapon>("WeaponPreview");
        Assert.Equal("Cannon 5", preview._name.text);
        Assert.Equal(190, preview.transform.localPosition.x);
        Assert.Equal("92", preview._attackPoint.text);

        Run("tap SelectWeapon.EquipNewweapon", "wait 0.4");
        Assert.Equal(4, GameVarriables._arrWeaponUsed[1]);
        Assert.Equal(-146, preview.transform.localPosition.x);
        Run("tap SelectWeapon.CloseDialog");
        // Closing the dialog refreshes the character panel's slot-1 icon to arm_1_5.
        Assert.Equal("arm_1_5", All<CharacterWeaponAndSkill>()[0]._arrIconWeapon[1].spriteName);
    }

    [Fact]
    public void WeaponUpgradesCostGoldThenGemsUnlockSkillsAndStopAtNine()
    {
        GameVarriables._playerGold = 100000;
        GameVarriables.levelBullet[2] = 2;
        Host.Start("SelectMap");
        Run("tap UISelectMapController.ShowWeaponDialog", "tap Equipment.ShowWeapon 0");
        var weapons = All<SelectWeaponController>()[0];
        var info = Find<UIInfoItemWeapon>("WeaponInfo");
        // Weapon 0 of type 0 costs 500 gold at level 0; two taps in a row upgrade it once, leaving
        // 100000 - 500 = 99500.
        Assert.Equal("500", info._costUpgradeSkill.text);
        Run("tap WeaponInfo.UpgradeWeapon", "tap WeaponInfo.UpgradeWeapon");
        Assert.Equal(1, GameVarriables.levelBullet[0]);
        Assert.Equal(99500, GameVarriables._playerGold);

        // ShowInfo(1, 0, 2) opens the preview for type 0, index 2, whose level 2 costs 5200.
        // Reaching level 3 shows the popup for its first skill and unmasks that skill in the
        // preview.
        weapons.ShowInfo(1, 0, 2);
        var preview = Find<UIInfoItemWeapon>("WeaponPreview");
        Assert.Equal("5200", preview._costUpgradeSkill.text);
        Run("tap WeaponPreview.UpgradeWeapon", "wait 1.1");
        Assert.Equal(3, GameVarriables.levelBullet[2]);
        var popup = All<UnlockSkillUI>().Single();
        Assert.Equal(CSVReader.arrBulletData[0][2]._nameSkill1, popup._nameLabel.text);
        Assert.False(preview.arrMaskSkills[0].activeSelf);

        // From level 6 the price becomes 50 gems; with 40 gems the upgrade is refused and the
        // diamond label dims.
        GameVarriables.levelBullet[0] = 6;
        weapons.ShowInfo(0, 0, 0);
        Assert.Equal("sc_icon_zuanshi", info._iconCostUpgrade.spriteName);
        Assert.Equal("50", info._costUpgradeSkill.text);
        GameVarriables._diamondTotal = 40;
        Run("wait 1", "tap WeaponInfo.UpgradeWeapon");
        Assert.Equal(6, GameVarriables.levelBullet[0]);
        Assert.True(Map()._diamodTxt.color.g < 1);

        // At level 9 the upgrade button hides and a tap changes nothing.
        GameVarriables.levelBullet[0] = 9;
        weapons.ShowInfo(0, 0, 0);
        Run("tap WeaponInfo.UpgradeWeapon");
        Assert.False(info._btnUpgrade.activeSelf);
        Assert.Equal(9, GameVarriables.levelBullet[0]);

        // A panel without a cost label still charges the level's price.
        info._costUpgradeSkill = null;
        GameVarriables.levelBullet[0] = 0;
        // 400 gold is below the 500 that a level-0 upgrade costs, so the level and the gold stay
        // as they are.
        GameVarriables._playerGold = 400;
        weapons.ShowInfo(0, 0, 0);
        Run("tap WeaponInfo.UpgradeWeapon");
        Assert.Equal(0, GameVarriables.levelBullet[0]);
        Assert.Equal(400, GameVarriables._playerGold);
    }

    [Fact]
    public void SkillsAreBoughtWithGemsAndEquippedInTheSlot()
    {
        GameVarriables._diamondTotal = 1000;
        GameVarriables.levelSkill[5] = 1;
        Host.Start("SelectMap");
        // ShowSkill 1 hides the equipment panel and lists 11 skills; the info panel starts on
        // Missile.
        Run("tap UISelectMapController.ShowWeaponDialog", "tap Equipment.ShowSkill 1");
        Assert.False(Active("Equipment"));
        var skills = All<SelectSkillController>()[0];
        Assert.Equal(11, skills._grid1.transform.childCount);
        Assert.Equal("Missile", Find<UIInfoItemSkill>("SkillInfo")._name.text);

        // Child 3 is Chains at display level 1; buying it for 1000 - 900 = 100 gems sets
        // levelSkill[3] to 1, equips it in slot 1, and shows Lv Max and the unlock popup.
        skills._grid1.transform.GetChild(3).GetComponent<UIButton>().OnClick();
        var preview = Find<UIInfoItemSkill>("SkillPreview");
        Assert.Equal("Chains", preview._name.text);
        Assert.Equal("Lv 1", preview._level.text);
        Run("tap SkillPreview.UpgradeSkill", "wait 1.1");
        Assert.Equal(900, GameVarriables._diamondTotal);
        Assert.Equal(1, GameVarriables.levelSkill[3]);
        Assert.Equal(3, GameVarriables._skillUse[1]);
        Assert.Equal("Lv Max", preview._level.text);
        Assert.Equal("Chains", All<UnlockSkillUI>().Single()._nameLabel.text);

        // The test expects Equip to write the slot given by ShowInfo's second argument: (1, 1, 5)
        // puts skill 5 in slot 1, then (1, 0, 6) puts skill 6 in slot 0 and leaves slot 1 alone.
        skills.ShowInfo(1, 1, 5);
        Run("tap SkillPreview.Equip");
        Assert.Equal(5, GameVarriables._skillUse[1]);
        skills.ShowInfo(1, 0, 6);
        Run("tap SkillPreview.Equip");
        Assert.Equal(6, GameVarriables._skillUse[0]);
        Assert.Equal(5, GameVarriables._skillUse[1]);

        // 10 gems can't buy skill 4, so its level stays 0 and the diamond label dims.
        GameVarriables._diamondTotal = 10;
        skills.ShowInfo(1, 1, 4);
        Run("tap SkillPreview.UpgradeSkill");
        Assert.Equal(0, GameVarriables.levelSkill[4]);
        Assert.True(Map()._diamodTxt.color.g < 1);

        // Hiding the skill dialog brings the equipment panel back, with slot 1 showing jn_icon6
        // for skill 5.
        Run("tap SelectSkill.HideSkillDialog");
        Assert.True(Active("Equipment"));
        Assert.Equal("jn_icon6", All<CharacterWeaponAndSkill>()[0]._arrIconSkill[1].spriteName);
    }

    [Fact]
    public void PetsArePreviewedBoughtAndPutInUse()
    {
        // Only pet 0 is owned; selecting pet 1 shows it without putting it in use, with its skill
        // locked and a buy button.
        GameVarriables._levelPet = new[] { 0, -1, -1 };
        GameVarriables._diamondTotal = 1300;
        Host.Start("SelectMap");
        Run("tap UISelectMapController.ShowPetDialog");
        Assert.Equal(0, GameVarriables._petUse);
        Run("tap PetDialog.SelectPet 1");
        Assert.True(Active("PetShow2") && !Active("PetShow1"));
        Assert.Equal(0, GameVarriables._petUse);
        Assert.True(Find<ItemSkillPet>("PetSkill1")._lock.activeSelf);
        Assert.True(Find<ItemPetSelect>("Pet2")._btnBuy.activeSelf);

        // Buying pet 1 costs 1300 - 100 = 1200 gems, sets both its skills to level 0 (shown as "Lv
        // 1") and puts it in use.
        Run("tap PetDialog.BuyPet 1");
        Assert.Equal(100, GameVarriables._diamondTotal);
        Assert.Equal(new[] { 0, 0 }, new[] { GameVarriables._levelSkillPet[1, 0], GameVarriables._levelSkillPet[1, 1] });
        Assert.Equal(1, GameVarriables._petUse);
        Assert.True(Find<ItemPetSelect>("Pet2")._used.activeSelf);
        Assert.Equal("Lv 1", Find<ItemSkillPet>("PetSkill2")._levelLabel.text);

        // With 100 gems pet 2 can't be bought, and selecting the owned pet 0 puts it back in use.
        Run("tap PetDialog.BuyPet 2");
        Assert.Equal(-1, GameVarriables._levelPet[2]);
        Assert.True(Map()._diamodTxt.color.g < 1);
        Run("tap PetDialog.SelectPet 0");
        Assert.Equal(0, GameVarriables._petUse);
    }

    [Fact]
    public void QuestsOfMaxedWeaponsAreClaimedForGemsAndPoints()
    {
        // levelBullet[17] is type 1, index 2 (1 * 15 + 2) at level 9. The test expects its quest
        // to be claimable: the map badge lights, tab 2 lists 14 quests with its badge on, and the
        // single reward button sits on item 2.
        GameVarriables.levelBullet[17] = 9;
        GameVarriables.arrQuestStatus[1, 0] = true;
        Host.Start("SelectMap");
        Assert.True(Map()._arrNoti[0].activeSelf);
        Run("tap UISelectMapController.ShowQuestDialog", "tap QuestDialog.ChoiceTab2");
        var quest = All<QuestController>()[0];
        Assert.Equal(14, quest._gridQuest.transform.childCount);
        Assert.True(quest._arrNoti[1].activeSelf && !quest._arrNoti[0].activeSelf);
        var item = All<QuestItem>().Single(q => q._btnReward.activeSelf);
        Assert.Equal(2, item._index);

        // Claiming brings the gem total to 120 and shows +4 points. The quest leaves the list and
        // both badges clear.
        item.RewardQuest();
        Engine.Frame(0);
        Assert.Equal(120, GameVarriables._diamondTotal);
        Assert.Equal("+4", quest._arrAddPoint[1].text);
        Assert.Equal(13, quest._gridQuest.transform.childCount);
        Assert.False(quest._arrNoti[1].activeSelf);
        Assert.False(Map()._arrNoti[0].activeSelf);
    }

    [Fact]
    public void ShopTabsFollowThePageAndPurchasesNeedPayment()
    {
        Host.Start("SelectMap");
        // Centring the shop on ShopPage2 lights only the second tab circle.
        Run("tap UISelectMapController.ShowShopDialog", "wait 0.1", "tap ShopPages.CenterOn ShopPage2");
        var shop = All<ShopDialogController>()[0];
        Assert.Equal(new[] { false, true, false }, shop._arrTabCircle.Select(c => c.activeSelf));

        Printed();
        // Without payment, each of the seven purchases logs a not-paid store line and a popup and
        // grants nothing, so gold stays 1000 and the pet stays unowned.
        foreach (string buy in new[] { "BuyGold1", "BuyGold2", "BuyGold3", "BuyDiamond1", "BuyDiamond2", "BuyDiamond3", "BuyBird" })
            Run("tap UIRoot." + buy);
        string s = Printed();
        Assert.Equal(7, s.Split('\n').Count(l => l.StartsWith("[store]") && l.EndsWith("not paid")));
        Assert.Equal(7, s.Split('\n').Count(l => l.StartsWith("[popup]")));
        Assert.Equal(1000, GameVarriables._playerGold);
        Assert.Equal(-1, GameVarriables._levelPet[0]);

        // Once paid, BuyGold2 adds 100000 gold and BuyDiamond3 brings gems to 4100. BuyBird grants
        // pet 0 and puts it in use, closes the bird dialog and refreshes the coin label.
        AppStore.Paid = true;
        Run("tap UISelectMapController.ShowBirdDialog", "tap UIRoot.BuyGold2", "tap UIRoot.BuyDiamond3", "tap UIRoot.BuyBird");
        Assert.Equal(101000, GameVarriables._playerGold);
        Assert.Equal(4100, GameVarriables._diamondTotal);
        Assert.Equal(0, GameVarriables._levelPet[0]);
        Assert.Equal(0, GameVarriables._petUse);
        Assert.False(Active("BirdDialog"));
        Assert.Equal("101000", Map()._coinTxt.text);
    }

    [Fact]
    public void GiftsAndVideosGiveRewards()
    {
        Host.Start("SelectMap");
        // Opening a gift removes the gift boxes and asks for a video; video reward 0 raises gems
        // to 150.
        Run("tap UISelectMapController.ReceiveGift BoxGift");
        Assert.True(Active("WatchVideoDialog"));
        Assert.DoesNotContain(Engine.SceneObjects(true), g => g.name == "BoxGift");
        Run("tap AdsController.ShowVideoReward 0");
        Assert.Equal(150, GameVarriables._diamondTotal);
        Printed();
        // The first gold video fails with a popup and fetches a new video, paying nothing; the
        // second pays 6000 - 1000 = 5000 gold.
        Run("tap AdsController.ShowVideoReward 1");
        string s = Printed();
        Assert.Contains("[popup] Opps: Faild to load ads!", s);
        Assert.Contains("[ad] rewarded video fetched", s);
        Assert.Equal(1000, GameVarriables._playerGold);
        Run("tap AdsController.ShowVideoReward 1");
        Assert.Equal(6000, GameVarriables._playerGold);

        // OpenReward 30 adds 30 gems (150 + 30 = 180) and shows 30; closing it restores the 15
        // gift boxes.
        Run("tap UISelectMapController.OpenReward 30");
        Assert.Equal(180, GameVarriables._diamondTotal);
        Assert.Equal("30", Map()._labelReward.text);
        Run("tap UISelectMapController.CloseReward");
        Assert.False(Active("GiftReward"));
        Assert.Equal(15, Engine.SceneObjects(true).Count(g => g.name == "BoxGift"));
        Run("tap UISelectMapController.ShowDailyGift");
        Assert.True(Active("DailyGiftDialog"));
        Run("tap UISelectMapController.CloseDailyGift");
        Assert.False(Active("DailyGiftDialog"));
    }

    [Fact]
    public void SettingsSwitchSoundAndQuit()
    {
        Host.Start("SelectMap");
        string s = Printed();
        // The volume line must be printed before the menu music starts.
        Assert.True(s.IndexOf("[volume] Sound 1") < s.IndexOf("[music] BGMenu"));
        // A slider value of 0.3 turns sound off and prints music volume 0, and 0.5 turns it on
        // again.
        Run("tap UISelectMapController.ShowSettingDialog", "tap Volume.set_value 0.3");
        Assert.False(GameVarriables.isSound);
        Assert.Contains("[volume] Music 0", Printed());
        Run("tap Volume.set_value 0.5");
        Assert.True(GameVarriables.isSound);
        Run("tap SettingDialog.Resume");
        Assert.False(Active("SettingDialog"));
        // Quitting is checked through the engine's HasQuit flag.
        Run("tap UISelectMapController.ShowSettingDialog", "tap SettingDialog.QuitGame");
        Assert.True(Engine.HasQuit);
    }

    [Fact]
    public void TheLeaderboardOpensOnceSignedIn()
    {
        Host.Start("SelectMap");
        // Starting the scene signs in, so the leaderboard opens; with isLoginSuccess cleared,
        // OpenRank prints no leaderboard line.
        Assert.Contains("You've successfully logged in", Printed());
        Run("tap UISelectMapController.OpenRank");
        Assert.Contains("[leaderboard] shown", Printed());
        UISelectMapController.isLoginSuccess = false;
        Run("tap UISelectMapController.OpenRank");
        Assert.DoesNotContain("[leaderboard]", Printed());
    }

    [Fact]
    public void BadgesFollowTheStateAndTouchesAnswer()
    {
        // All badges start off. The pet and character flags, a weapon notice for type 2 and a
        // level-9 weapon light every badge after one frame, and opening weapon type 2 clears badge
        // 2.
        Host.Start("SelectMap");
        var map = Map();
        Assert.All(map._arrNoti, n => Assert.False(n.activeSelf));
        GameVarriables.NotiPet = GameVarriables.NotiChar = true;
        GameVarriables._arrNotiWeapon[2] = true;
        GameVarriables.levelBullet[5] = 9;
        Engine.Frame(0);
        Assert.All(map._arrNoti, n => Assert.True(n.activeSelf));
        Run("tap UISelectMapController.ShowWeaponDialog", "tap Equipment.ShowWeapon 2");
        Assert.False(map._arrNoti[2].activeSelf);

        GameVarriables._playerGold = 1234;
        Printed();
        // A touch start plays the click sound, refreshes the coin label from _playerGold and
        // spawns a click effect that is gone within 1.1 seconds.
        EasyTouch.RaiseTouchStart(Vector3.zero);
        Assert.Contains("[sound] Click", Printed());
        Assert.Equal("1234", map._coinTxt.text);
        Assert.Contains(Engine.SceneObjects(true), g => g.name == "EffectClick(Clone)");
        Run("wait 1.1");
        Assert.DoesNotContain(Engine.SceneObjects(true), g => g.name == "EffectClick(Clone)");
    }
}
