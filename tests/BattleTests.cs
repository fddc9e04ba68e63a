/*
 * Drives the GamePlay scene through the test host. Each test seeds the static game state, starts
 * the scene, sends taps and waits as script lines, and then checks fields, scene objects and
 * printed output. A tap names an object and a method, sometimes with an argument. Printed()
 * returns what the game wrote and clears it, so a check after it sees only later output. State set
 * before Host.Start shapes how the battle is built, and state set after it changes the running
 * fight.
 */
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Takes the first PlayerController among the scene objects; indexing 0 throws if there is
    /// none.
    /// </summary>
    static PlayerController Player() { return All<PlayerController>()[0]; }

    /// <summary>
    /// Reads GameController's static enemy array, which the tests index from 0 to 3 only after
    /// Host.Start.
    /// </summary>
    static EnemyController Enemy(int i) { return GameController.arrCurrentEnemy[i].GetComponent<EnemyController>(); }

    /// <summary>
    /// Matches the exact object name, so spawned prefabs are looked up with their "(Clone)" suffix.
    /// </summary>
    static bool Exists(string name) { return Engine.SceneObjects(true).Any(g => g.name == name); }

    // Starts the battle and walks the hero to the first enemy.
    static void Arrive()
    {
        Host.Start("GamePlay");
        // After 1.6 seconds the first test expects the hero at x = 0.04 with the first enemy
        // current and attacks allowed; callers rely on that.
        Run("wait 1.6");
    }

    [Fact]
    public void EnteringSetsTheHeroTheBackgroundAndTheButtons()
    {
        // Hero, pet, boost, stage, weapon and skill choices are set before Host.Start so the scene
        // reads them while it builds the hero and the buttons.
        GameVarriables._levelPlayer = 3;
        GameVarriables.levelPointChar[0] = 2;
        GameVarriables._addPointQuest[1] = 5;
        GameVarriables._petUse = 0;
        GameVarriables._levelPet[0] = 0;
        GameVarriables._levelSkillPet[0, 1] = 1;
        SelectBoostDialog._listUseBoost = new[] { 0, 0, 1 };
        GameVarriables._gameLevelCurrent = 8;
        GameVarriables._arrWeaponUsed = new[] { 0, 2, 0 };
        GameVarriables.levelBullet[17] = 4;
        // With slot values -1 and -2 the test expects Skill1 shown without its icon and Skill2
        // hidden.
        GameVarriables._skillUse = new[] { -1, -2 };
        Host.Start("GamePlay");
        var player = Player();
        // The expected maximum is 93 * 2 * 1.15 = 213.9, compared to three decimal places; the
        // hero starts at that full health.
        Assert.Equal((50 + 18 + 5 + 20) * 2 * 1.15f, player._healthMax, 3);
        Assert.Equal(player._healthMax, player._health);
        var ui = All<UIController>()[0];
        Assert.Same(ui._dataBG[1], ui._bgGamePlay.skeletonDataAsset);
        // Slot 1 holds weapon 2 of type 1, stored at 1 * 15 + 2 = 17 in levelBullet; its level 4
        // is expected as "Lv5", and its icon arm_1_3 likewise counts from 1.
        Assert.Equal("Lv5", ui.arrButtonAttack[1].transform.GetChild(3).GetComponent<UILabel>().text);
        Assert.Equal("23", ui.arrButtonAttack[1].transform.GetChild(4).GetComponent<UILabel>().text);
        Assert.Equal("arm_1_3", ui.arrIconBullet[1].spriteName);
        Assert.Equal(1.7f, ui.arrButtonAttack[1].GetComponent<CountDownButton>()._time, 3);
        Assert.True(Host.Find("Skill1").activeSelf && !Host.Find("Skill2").activeSelf);
        Assert.False(Find<CountDownButton>("Skill1")._icon.enabled);
        Assert.True(ui._ultimateButton.activeSelf);
        Assert.Equal("zd_jineng1", ui._btnSkillPet.spriteName);

        Run("wait 1.6");
        Assert.Equal(0.04f, player.transform.position.x, 3);
        Assert.Same(Enemy(0), All<GameController>()[0]._currentEnemy);
        Assert.True(GameController.canAttack);
        Assert.Equal(300, Host.Find("TimeLine").transform.localPosition.y, 1);
    }

    [Fact]
    public void EnemyShotsAndHeroShotsTakeHealth()
    {
        GameVarriables._skillUse = new[] { 9, -1 };
        Arrive();
        var player = Player();
        var enemy = Enemy(0);
        // Setting the damage after arrival fixes the size of the enemy's shots for the checks
        // below.
        enemy._damage = 20;
        float health = player._health;
        // Skill 9 is expected to set reduceDamage to 1; over four seconds the hero then loses (20
        // - 6) / 2 = 7 health, with 20 being the damage set above, and the angry meter reaches 1.
        Run("tap Skill1.OnClick", "wait 4");
        Assert.Equal(1, player.reduceDamage);
        Assert.Equal(health - (20 - 6) / 2f, player._health, 3);
        Assert.Equal(1, UIController._angryValue);

        float mana = player._mana;
        float enemyHealth = enemy._health;
        // One hero shot is expected to cost mana and take 34 from the enemy within 0.9 seconds.
        Run("tap Attack1.OnClick", "wait 0.9");
        Assert.Equal(enemyHealth - 34, enemy._health, 3);
        Assert.True(player._mana < mana);

        // With 5 mana the second attack is refused: no mana is spent and no shot spawns. One
        // second later mana stands at 10.
        player._mana = 5;
        Run("tap Attack2.OnClick");
        Assert.Equal(5, player._mana);
        Assert.False(Exists("Shot(Clone)"));
        Run("wait 1");
        Assert.Equal(10, player._mana);
        // Printed() returns everything since the last clear, so this check covers the whole test.
        Assert.DoesNotContain("Exception", Printed());
    }

    [Fact]
    public void KillingEveryEnemyWinsTheStage()
    {
        GameVarriables.levelPointChar[5] = 2;
        SelectBoostDialog._listUseBoost = new[] { 0, 1, 0 };
        GameVarriables._playerExp = 95;
        GameVarriables._unlockBullet[1 + 0 * 15] = 1;
        Host.Start("GamePlay");
        // Every enemy of the stage gets 1 health, 10 experience and 20 coins, so one Attack1 shot
        // ends each fight.
        for (int i = 0; i < 4; i++)
        {
            Enemy(i)._health = 1;
            Enemy(i)._exp = 10;
            Enemy(i)._coin = 20;
        }
        Run("wait 1.6", "tap Attack1.OnClick", "wait 0.6");
        // Each kill is expected to float "+44"; four kills make the 176 coins on the win dialog,
        // and 4 * 10 = 40 is its experience.
        Assert.Contains(All<tk2dTextMesh>(), t => t.text == "+44");
        // 95 experience plus the 10 from the first kill is expected to raise the hero to level 1
        // and refill health.
        Assert.Equal(1, GameVarriables._levelPlayer);
        Assert.Equal(Player()._healthMax, Player()._health);
        Assert.Contains("[sound] LvUp", Printed());
        // Six seconds pass before each remaining enemy is shot; the Warning sound is expected
        // during these fights.
        for (int i = 1; i < 4; i++) Run("wait 6", "tap Attack1.OnClick", "wait 0.6");
        Assert.Contains("[sound] Warning", Printed());
        // The win dialog is expected 4.5 seconds after the last kill, with the stage unlocked and
        // score 1 sent.
        Run("wait 4.5");
        var win = All<WinDialog>()[0];
        Assert.Equal("176", win._coinLabel.text);
        Assert.Equal("40", win._expLabel.text);
        Assert.Equal("5", win._diamondLabel.text);
        Assert.Equal("20", win._diamondLabelStageBonus.text);
        Assert.Equal(125, GameVarriables._diamondTotal);
        Assert.Equal(1, GameVarriables._gameLevelUnlock);
        Assert.Contains("[leaderboard] score 1", Printed());
        // The return to the menu is seen through the printed scene line.
        Run("tap UIController.BackMenu");
        Assert.Contains("[scene] SelectMap", Printed());
    }

    [Fact]
    public void AWinDropsAWeaponNotOwnedAndAsksForARatingOrShowsAnAd()
    {
        // The drop of type 2, index 3 is stored at 2 * 15 + 3 = 33 in _unlockBullet and named with
        // the index counted from 1, "Staff 4".
        GameVarriables._gameLevelUnlock = 6;
        GameVarriables._gameLevelCurrent = 2;
        GameVarriables.countAds = 1;
        GameVarriables._typeDropWeapon = 2;
        GameVarriables._indexDropWeapon = 3;
        Host.Start("GamePlay");
        var ui = All<UIController>()[0];
        var win = ui._winDialog.GetComponent<WinDialog>();
        // Takes the smallest seed in 0..99 for which a System.Random's first NextDouble() * 100
        // falls below 30, and seeds Unity's Random with it; the assertions below expect the drop
        // under that seed.
        UnityEngine.Random.InitState(Enumerable.Range(0, 100).First(s => new System.Random(s).NextDouble() * 100 < 30));
        ui.ShowWin();
        Assert.Equal(1, GameVarriables._unlockBullet[33]);
        Assert.True(GameVarriables._arrNotiWeapon[2]);
        Assert.Equal("Staff 4", win._nameItemDrop.text);
        Assert.False(win._diamonStageBonus.activeSelf);
        Run("wait 1.1");
        // With countAds 1 a full-screen ad is expected about a second after the win.
        Assert.Contains("[ad] full-screen ad shown", Printed());

        // The dialog is closed before each further ShowWin so that each call opens it again.
        ui._winDialog.SetActive(false);
        // With countAds 4 the drop panel stays hidden and a rating prompt follows; with countAds 9
        // and isRate set, no prompt follows.
        GameVarriables.countAds = 4;
        ui.ShowWin();
        Assert.False(win._itemDrop.activeSelf);
        Run("wait 1.1");
        Assert.Contains("[rate] Rate this game?", Printed());

        ui._winDialog.SetActive(false);
        GameVarriables.countAds = 9;
        GameVarriables.isRate = true;
        ui.ShowWin();
        Run("wait 1.1");
        Assert.DoesNotContain("[rate] Rate this game?", Printed());
    }

    [Fact]
    public void SkillsCastTheirEquippedSkillWithItsCooldown()
    {
        // Slot 1 holds skill 2 and slot 2 holds skill 7; a tap before the hero arrives must cast
        // nothing.
        GameVarriables._skillUse = new[] { 2, 7 };
        Host.Start("GamePlay");
        Run("tap Skill1.OnClick");
        Assert.False(Exists("BigRocket(Clone)"));
        Run("wait 1.6");
        var enemy = Enemy(0);
        enemy._health = 1000;
        // A double tap spawns a single rocket and starts a 20-second cooldown.
        Run("tap Skill1.OnClick", "tap Skill1.OnClick");
        Assert.Single(Engine.SceneObjects(true), g => g.name == "BigRocket(Clone)");
        Assert.Equal(20, Find<CountDownButton>("Skill1")._time);
        // The camera is off x = 0 at 3.8 seconds; by 4.3 seconds the rocket has taken 1000 - 880 =
        // 120 health and the camera is back at 0.
        Run("wait 3.8");
        Assert.NotEqual(0, Host.Find("Camera").transform.position.x);
        Run("wait 0.5");
        Assert.Equal(880, enemy._health, 3);
        Assert.Equal(0, Host.Find("Camera").transform.position.x);

        var player = Player();
        player._health = 10;
        // While GameController.isSkill is set, Skill2 must not start.
        GameController.isSkill = true;
        Run("tap Skill2.OnClick");
        Assert.False(Exists("IceAge(Clone)"));
        GameController.isSkill = false;
        // A hit of 2 whose drain is still running when the heal lands.
        player.DamagePlayer(player._armor + 2);
        Run("tap Skill2.OnClick", "wait 0.6");
        // 10 health minus the 2-point hit leaves 8, and the heal adds 40% of the maximum; Skill2's
        // cooldown is then 30 seconds.
        Assert.Equal(8 + player._healthMax * 0.4f, player._health, 3);
        Assert.Equal(30, Find<CountDownButton>("Skill2")._time);
        Run("wait 1.1");
        // Clearing the output here lets the eight-second check see only later sounds, where no
        // Harm sound is expected.
        Printed();
        Run("wait 8");
        Assert.DoesNotContain("[sound] Harm", Printed());
    }

    [Fact]
    public void AnAngryPetsUltimateHitsAndEnds()
    {
        GameVarriables._petUse = 0;
        GameVarriables._levelPet[0] = 0;
        Arrive();
        var enemy = Enemy(0);
        enemy._health = 1000;
        Run("tap UltimateButton.OnClick");
        // The ultimate is refused while the angry meter is empty.
        Assert.Contains("can't be tapped now", Printed());
        // A meter value of 20 is expected to mark the pet angry and fill the bar within 0.1
        // seconds.
        UIController._angryValue = 20;
        Run("wait 0.1");
        Assert.True(GameController.isPetAngry);
        Assert.Equal(1, All<UIController>()[0]._angryBar.fillAmount);
        // The pet's x is read first because the ultimate is expected to move the hero there, set
        // isSkill, empty the meter and swap Pet1 for the PigUltimate object.
        float petX = Host.Find("Pet1").transform.position.x;
        Printed();
        Run("tap UltimateButton.OnClick", "wait 0.6");
        Assert.Equal(petX, Player().transform.position.x, 3);
        Assert.True(GameController.isSkill);
        Assert.Equal(0, UIController._angryValue);
        Assert.True(Exists("PigUltimate(Clone)") && !Exists("Pet1"));
        // After 2.7 seconds the pig has dealt 1000 - 870 = 130 damage, the hero has taken no hit,
        // and the pet is back.
        Run("wait 2.7");
        Assert.Equal(870, enemy._health, 2);
        Assert.DoesNotContain("[sound] Harm", Printed());
        Assert.False(GameController.isSkill);
        Assert.True(Exists("Pet1") && !Exists("PigUltimate(Clone)"));

        // Host.Start runs again inside this test to switch to pet 1, and the static meter is set
        // again after the restart.
        GameVarriables._petUse = 1;
        GameVarriables._levelPet[1] = 0;
        Arrive();
        UIController._angryValue = 20;
        Run("wait 0.1", "tap UltimateButton.OnClick");
        // The shell is parented to the hero, so it follows the hero's transform; isSkill clears
        // after 1.1 seconds.
        Assert.Same(Player().transform, Host.Find("TurtleShell(Clone)").transform.parent);
        Run("wait 1.1");
        Assert.False(GameController.isSkill);
        // The shell takes the enemy's shots and ends with that enemy.
        float health = Player()._health;
        Run("wait 3");
        Assert.Equal(health, Player()._health);
        Assert.DoesNotContain("[sound] Harm", Printed());
        // Killing the enemy is expected to remove the shell and bring Pet2 back.
        Enemy(0)._health = 1;
        Run("tap Attack1.OnClick", "wait 0.6");
        Assert.True(Exists("Pet2") && !Exists("TurtleShell(Clone)"));
        Assert.DoesNotContain("Exception", Printed());
    }

    [Fact]
    public void LosingOpensGameOverAndRebornGoesOn()
    {
        GameVarriables._skillUse = new[] { 2, -1 };
        Arrive();
        var player = Player();
        var enemy = Enemy(0);
        // Both sides are left with 1 health; three seconds after Skill1 the hero is expected dead,
        // with attacks stopped, the game-over dialog open and no shot in the scene.
        player._health = 1;
        enemy._health = 1;
        Run("tap Skill1.OnClick", "wait 3");
        Assert.Equal("death1", player._animator.state.ToString());
        Assert.False(GameController.canAttack);
        Assert.True(Host.Find("GameOverDialog").activeSelf);
        Assert.False(Exists("Shot(Clone)") || Exists("EnemyShot(Clone)"));
        Run("wait 1");
        // One more second moves the death animation from death1 to death2.
        Assert.Equal("death2", player._animator.state.ToString());
        // The rocket lands after the death: no kill, no reward, no walk.
        Assert.Equal(1, enemy._health);
        Assert.Equal(0, GameController._expInMap);
        Assert.Equal(0.04f, player.transform.position.x, 3);

        // Reborn restores full health, allows attacks and spawns its effect; three seconds later
        // the enemy's hits land again, heard as Harm.
        Run("tap GameOverDialog.ResumeReborn");
        Assert.Equal(player._healthMax, player._health);
        Assert.True(GameController.canAttack);
        Assert.True(Exists("RebornEffect(Clone)"));
        Printed();
        Run("wait 3");
        Assert.Contains("[sound] Harm", Printed());
        // The kill ends the fight: a shot after it spends no mana.
        Run("tap Attack1.OnClick", "wait 0.6");
        Assert.False(GameController.canAttack);
        float mana = player._mana;
        Run("tap Attack2.OnClick");
        Assert.Equal(mana, player._mana);
        // The dialog is reopened by hand before its BackMenu is tapped.
        Run("tap UIController.ShowGameOver", "tap GameOverDialog.BackMenu");
        Assert.Contains("[scene] SelectMap", Printed());
    }

    [Fact]
    public void PauseStopsTimeUntilResumed()
    {
        Arrive();
        var player = Player();
        Run("tap UIController.ShowDialogPause");
        var pause = Host.Find("PauseDialog");
        // Pausing sets the time scale to 0, yet the dialog still grows from scale 0 to 1 within
        // 0.6 seconds while mana stays put.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, pause.transform.localScale.x);
        Assert.True(pause.GetComponent<PauseDialog>()._btnbuyPet.activeSelf);
        float mana = player._mana;
        Run("wait 0.6");
        Assert.Equal(1, pause.transform.localScale.x, 3);
        Assert.Equal(mana, player._mana);
        // A volume of 0.2 is expected to turn sound off.
        Run("tap Volume.set_value 0.2");
        Assert.False(GameVarriables.isSound);
        Run("tap PauseDialog.Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(pause.activeSelf);

        // The pet's buy button asks the store; only a paid purchase grants the bird.
        Run("tap UIController.ShowDialogPause", "tap BuyPetButton.OnClick");
        Assert.Contains("[store] chicken_warrior: not paid", Printed());
        Assert.Equal(-1, GameVarriables._levelPet[0]);
        // With AppStore.Paid set, the purchase gives the pet level 0 and leaves 600 diamonds; the
        // buy button stays hidden even after the dialog is reopened.
        AppStore.Paid = true;
        Run("tap BuyPetButton.OnClick");
        Assert.Equal(0, GameVarriables._levelPet[0]);
        Assert.Equal(600, GameVarriables._diamondTotal);
        Assert.False(pause.GetComponent<PauseDialog>()._btnbuyPet.activeSelf);
        Run("tap PauseDialog.Resume", "tap UIController.ShowDialogPause");
        Assert.False(pause.GetComponent<PauseDialog>()._btnbuyPet.activeSelf);
        // Leaving through the pause dialog must restore the time scale to 1.
        Run("tap PauseDialog.BackMenu");
        Assert.Contains("[scene] SelectMap", Printed());
        Assert.Equal(1, Time.timeScale);
    }
}
