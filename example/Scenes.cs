// Builds each scene in code, in place of the scene files: the objects with their scripts, the inspector
// references and the prefabs (templates outside the scene). Art is blank: placeholder skeleton data, whose
// animations list the events that the scripts wait for. Fields still unassigned after a scene is made by
// hand are filled by Fill, as a scene file would hold them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The game scripts' assembly. Fill and Make use it to tell game scripts, whose fields get
    /// filled and whose references point to the scene's instance, apart from library components
    /// such as widgets and skeletons.
    /// </summary>
    static readonly Assembly GameAssembly = typeof(GameVarriables).Assembly;
    /// <summary>
    /// Root objects built this scene as templates rather than scene objects; the list is cleared at
    /// each Build and handed to Engine.Prefab at its end.
    /// </summary>
    static List<GameObject> _prefabs = new List<GameObject>();
    /// <summary>
    /// Fixes that run after Fill, for fields that must stay unassigned even though Fill would fill
    /// them.
    /// </summary>
    static List<Action> _after = new List<Action>();

    public static void Build(string scene)
    {
        // Both lists are cleared so the previous scene's templates and fixes don't carry over.
        _prefabs.Clear();
        _after.Clear();
        // An unknown name builds nothing by hand, but Fill and the rest still run.
        switch (scene)
        {
            case "Menu": Menu(); break;
            case "Story": Story(); break;
            case "Loading": Obj("Loading").AddComponent<LoadingController>(); break;
            case "SelectMap": SelectMap(); break;
            case "GamePlay": GamePlay(); break;
        }
        // The order matters: Fill needs the hand-made objects, the fixes must undo part of Fill's
        // work, and templates are handed over only once they are complete.
        Fill();
        foreach (Action a in _after) a();
        foreach (GameObject p in _prefabs) Engine.Prefab(p);
    }

    static void Menu()
    {
        Obj("SaveController").AddComponent<SaveController>();
        Obj("MenuController").AddComponent<MenuController>();
        Obj("AdsController").AddComponent<AdsController>();
        Obj("CheckMyConnection").AddComponent<CheckMyConnection>();
        Obj("GiftVideo").AddComponent<GiftVideo>();
    }

    static void Story()
    {
        var story = Obj("Story").AddComponent<StoryController>();
        // The cutscene starts on animation "1", unlooped; each animation lasts 2 seconds and
        // raises the events listed for it.
        story._animator = Anim(Obj("Cutscene", story.gameObject), "1", false, 2f,
            ("1", new[] { "hoa roi", "1" }), ("2", new[] { "sui bot", "2" }), ("3", new[] { "3" }), ("4", new[] { "4" }));
        story._effectStory = Effect("EffectStory");
    }

    static void SelectMap()
    {
        GameObject root = Obj("UIRoot");
        var map = root.AddComponent<UISelectMapController>();
        Obj("AdsController").AddComponent<AdsController>();
        // These arrays are sized but left null; Fill then fills every element, so _char gets
        // children named _char0 to _char4.
        map._effectClick = Effect("EffectClick");
        map._char = new GameObject[5];
        map._char1 = new GameObject[5];
        map._dataSpine = new SkeletonDataAsset[5];
        map._levelTxt = new UILabel[1];
        map._expBar = new UISlider[1];
        map._arrNoti = new GameObject[4];

        // The map: 15 panels of 7 stages; the 4th stage of each panel holds a gift box.
        var scroll = Obj("ScrollMap", root).AddComponent<ScrollMapController>();
        // UICenterOnChild sits on the grid's own object.
        scroll._grid = Add<UIGrid>("MapGrid", scroll.gameObject);
        scroll._grid.gameObject.AddComponent<UICenterOnChild>();
        // The panel is a template; ScrollMapController gets it as _MapItem below.
        var panel = Prefab("Panel").AddComponent<PanelStage>();
        // With a null animation name, the cat starts with no animation set.
        Anim(panel._cat = Obj("Cat", panel.gameObject), null);
        panel._itemMap = new ItemSelectMap[7];
        for (int i = 0; i < 7; i++) panel._itemMap[i] = Obj("Stage" + (i + 1), panel.gameObject).AddComponent<ItemSelectMap>();
        // Only index 3, the 4th stage, gets a real gift box.
        panel._itemMap[3]._boxGift = Obj("BoxGift", panel._itemMap[3].gameObject);
        // Fill would give every stage a "_boxGift" child of its own; this runs after Fill and
        // clears the field again on the six other stages.
        _after.Add(() => { foreach (ItemSelectMap item in panel._itemMap) if (item != panel._itemMap[3]) item._boxGift = null; });
        scroll._MapItem = panel.gameObject;

        // Dialogs are built inactive so they start hidden; their children are built active.
        var boost = Obj("SelectBoostDialog", root, false).AddComponent<SelectBoostDialog>();
        boost._selectBoostItem = new ItemSelectBoost[3];
        for (int i = 0; i < 3; i++)
        {
            boost._selectBoostItem[i] = Obj("Boost" + (i + 1), boost.gameObject).AddComponent<ItemSelectBoost>();
            // _index records each item's slot, 0 to 2.
            boost._selectBoostItem[i]._index = i;
        }
        map._selectMapDialog = boost.gameObject;

        var pet = Obj("PetDialog", root, false).AddComponent<SelectPetController>();
        pet._petItem = new ItemPetSelect[3];
        pet.arrPetShow = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            pet._petItem[i] = Obj("Pet" + (i + 1), pet.gameObject).AddComponent<ItemPetSelect>();
            pet._petItem[i]._index = i;
            pet.arrPetShow[i] = Obj("PetShow" + (i + 1), pet.gameObject);
            Anim(pet.arrPetShow[i], null);
            // Each shown pet gets _type 0 to 2, matching its slot.
            pet.arrPetShow[i].AddComponent<PetShow>()._type = i;
        }
        pet._arrSkillPet = new[] { Obj("PetSkill1", pet.gameObject).AddComponent<ItemSkillPet>(), Obj("PetSkill2", pet.gameObject).AddComponent<ItemSkillPet>() };
        map._petDialog = pet.gameObject;

        // The weapon dialog: the hero's equipment, and the weapon and skill lists it opens.
        GameObject weaponDialog = Obj("WeaponDialog", root, false);
        // Equipment is active under the inactive dialog, so it appears as soon as the dialog is
        // switched on.
        var equipment = Obj("Equipment", weaponDialog).AddComponent<CharacterWeaponAndSkill>();
        equipment._arrIconWeapon = new UISprite[3];
        equipment._arrFrameWeapon = new UISprite[3];
        equipment._arrLevelWeapon = new UILabel[3];
        equipment._arrSkillSlot = new GameObject[2];
        equipment._arrIconSkill = new UISprite[2];
        map._weaponDialog = weaponDialog;

        var weapons = Obj("SelectWeapon", weaponDialog, false).AddComponent<SelectWeaponController>();
        // Button<T> makes a template holding T and a UIButton and returns its Frame child's
        // sprite, which is passed on to T's _frame here.
        weapons._btnBullet = Button<UIItemSelectMap>("WeaponButton", out UISprite weaponFrame);
        weapons._btnBullet.GetComponent<UIItemSelectMap>()._frame = weaponFrame;
        weapons._tabInfo = new[] { WeaponInfo("WeaponInfo", weapons.gameObject), WeaponInfo("WeaponPreview", weapons.gameObject) };
        // Scroll sets the controller's _grid1 through its out parameter.
        weapons._scroll = Scroll(weapons.gameObject, out weapons._grid1);
        weapons._char = new GameObject[5];

        var skills = Obj("SelectSkill", weaponDialog, false).AddComponent<SelectSkillController>();
        skills._btnSkill = Button<UISkillSelectMap>("SkillButton", out UISprite skillFrame);
        skills._btnSkill.GetComponent<UISkillSelectMap>()._frame = skillFrame;
        skills._tabInfo = new[] { SkillInfo("SkillInfo", skills.gameObject), SkillInfo("SkillPreview", skills.gameObject) };
        skills._usedItem = Add<UISprite>("UsedItem", skills.gameObject).gameObject;
        skills._usedItem2 = Add<UISprite>("UsedItem2", skills.gameObject).gameObject;
        skills._scroll = Scroll(skills.gameObject, out skills._grid1);

        var quest = Obj("QuestDialog", root, false).AddComponent<QuestController>();
        // Quest rows are a template: QuestItem is added to the prefab, not to a scene object.
        quest._questItem = Prefab("QuestItem");
        quest._questItem.AddComponent<QuestItem>();
        quest.arrBtnTab = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            quest.arrBtnTab[i] = Obj("QuestTab" + (i + 1), quest.gameObject);
            // Each tab gets a sprite and a button.
            quest.arrBtnTab[i].AddComponent<UISprite>();
            quest.arrBtnTab[i].AddComponent<UIButton>();
        }
        quest._arrAddPoint = new UILabel[3];
        quest._arrNoti = new GameObject[3];
        map._questDialog = quest.gameObject;

        var character = Obj("CharDialog", root, false).AddComponent<CharacterControllerDialog>();
        // This order fixes each stat's _type: Health 0, Mana 1, Armor 2, Attack 3, Exp 4, Gold 5.
        string[] stats = { "Health", "Mana", "Armor", "Attack", "Exp", "Gold" };
        character._arrPoint = new PointCharacterUI[6];
        for (int i = 0; i < 6; i++)
        {
            character._arrPoint[i] = Obj(stats[i], character.gameObject).AddComponent<PointCharacterUI>();
            character._arrPoint[i]._type = i;
            // Each stat has ten point markers, made by Fill as children _pointsUpgrade0 to
            // _pointsUpgrade9.
            character._arrPoint[i]._pointsUpgrade = new GameObject[10];
        }
        map._charDialog = character.gameObject;

        var changeChar = Obj("ChangeCharDialog", root, false).AddComponent<SelectCharDialog>();
        changeChar.arrLabeUnlock = new GameObject[5];
        changeChar.arrTick = new GameObject[5];
        map._changeCharDialog = changeChar.gameObject;

        var setting = Obj("SettingDialog", root, false).AddComponent<SettingDialog>();
        // Moving the slider calls ChangeVolume on this dialog.
        setting._slideVolume = Slider(setting.gameObject, setting.ChangeVolume);
        map._settingDialog = setting.gameObject;

        var shop = Obj("ShopDialog", root, false).AddComponent<ShopDialogController>();
        shop._centerOnChildController = Add<UICenterOnChild>("ShopPages", shop.gameObject);
        shop._arrTabCircle = new GameObject[3];
        shop.arrPanel = new GameObject[3];
        // The pages are children of the centering object, so it centers on them.
        for (int i = 0; i < 3; i++) shop.arrPanel[i] = Obj("ShopPage" + (i + 1), shop._centerOnChildController.gameObject);
        map._shopDialog = shop.gameObject;

        // These are plain inactive objects: they hold no game script, so Fill leaves them as they
        // are.
        map._dialogDailyGift = Obj("DailyGiftDialog", root, false);
        map._buyBoostDialog = Obj("BuyBoostDialog", root, false);
        map._buyCoinDialog = Obj("BuyCoinDialog", root, false);
        map._buyDiamondDialog = Obj("BuyDiamondDialog", root, false);
        map._birdDialog = Obj("BirdDialog", root, false);
        map._giftReward = Obj("GiftReward", root, false);
        map._dialogWatchVideo = Obj("WatchVideoDialog", root, false);
    }

    static void GamePlay()
    {
        var game = Obj("GameController").AddComponent<GameController>();
        Obj("Camera").AddComponent<CameraController>();

        var player = Obj("Player").AddComponent<PlayerController>();
        // The hero loops "standby".
        player._animator = Anim(player.gameObject, "standby", true);
        player._arrSpinePlayer = new SkeletonDataAsset[5];
        // Template for the exp and gold text: a sprite with a child text mesh named "Text".
        player._txtExpAndGold = Prefab("ExpAndGold");
        player._txtExpAndGold.AddComponent<tk2dSprite>();
        Add<tk2dTextMesh>("Text", player._txtExpAndGold);
        player.txtHealthLost = Prefab("HealthLost");
        player.txtHealthLost.AddComponent<tk2dTextMesh>();
        player._effectLostHeal = Effect("LostHeal");
        player._effectLostHealFly = Effect("LostHealFly");
        player._effectHealPlayer = Effect("HealEnemy");
        player._effectLostMana = Effect("LostMana");
        player._effectLostManaFly = Effect("LostManaFly");
        player._effectManaPlayer = Effect("ManaEnemy");
        // Pets follow the hero: 0 and 2 swap places for their ultimate, 1 shields the hero.
        player._arrPet = new[] { PigPet("Pet1", player, 130), TurtlePet("Pet2", player), PigPet("Pet3", player, 200) };

        GameObject enemyShot = Prefab("EnemyShot");
        // A single shot template, tagged BulletEnemy, is shared by all enemies.
        enemyShot.tag = "BulletEnemy";
        // A single prop template; each enemy lists it once for every prop it drops.
        var prop = Prefab("Prop").AddComponent<PropDropController>();
        prop._animator = Anim(prop.gameObject, null);
        // The arguments run health, damage, exp, coin, drain, shot, prop, prop count. The boss,
        // for example, has 200 health, hits for 15, drains 5 health and mana per hit, gives 100
        // exp and 80 coin, and drops 3 props, the third being its chest.
        game._arrEnemy = new[]
        {
            Enemy("Enemy1", 60, 8, 30, 20, 0, enemyShot, prop.gameObject, 2),
            Enemy("Enemy2", 80, 10, 40, 30, 0, enemyShot, prop.gameObject, 2),
            Enemy("Boss", 200, 15, 100, 80, 5, enemyShot, prop.gameObject, 3),
        };
        game._bullet = Prefab("Shot");
        // The hero's shot template is tagged Bullet.
        game._bullet.tag = "Bullet";
        // Eleven entries, the last two null; Fill leaves them null because the array isn't all
        // null.
        game._arrSkill = new[]
        {
            Rocket("Missile", 0, 30), Rocket("Meteor", 1, 50), Rocket("BigRocket", 2, 120), Slow("Chains", 1), Slow("Frost", 2),
            Slow("Blizzard", 3), Slow("Stun", 4), Slow("IceAge", 5), Rocket("FireRain", 0, 60), null, null,
        };

        var ui = Obj("UI").AddComponent<UIController>();
        ui.arrButtonAttack = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            CountDownButton btn = CountDown("Attack" + (i + 1), ui.gameObject, i);
            // btn is declared inside the loop, so each click delegate passes its own button.
            btn.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => game.AttackBullet(btn)));
            // Children 3 and 4 show the weapon's level and mana cost.
            string[] parts = { "Icon", "Frame", "Frame2", "Level", "Mana" };
            for (int c = 0; c < 5; c++)
            {
                GameObject part = Obj(parts[c], btn.gameObject);
                // Only children 3 and 4 get labels.
                if (c >= 3) part.AddComponent<UILabel>();
            }
            ui.arrButtonAttack[i] = btn.gameObject;
        }
        ui._arrSkillAttack = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            CountDownButton btn = CountDown("Skill" + (i + 1), ui.gameObject, i);
            // Each delegate keeps its own button here too.
            btn.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => ui.MakeItemSupport(btn)));
            ui._arrSkillAttack[i] = btn.gameObject;
        }
        ui._ultimateButton = Obj("UltimateButton", ui.gameObject);
        // player._pet is read when the button is clicked, not when the scene is built.
        ui._ultimateButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => player._pet.SendMessage("MakeUltimate", null)));
        // The collider doubles as _angryBox. Host.Tap refuses an object whose BoxCollider is
        // disabled, so switching it off blocks the ultimate button.
        ui._angryBox = ui._ultimateButton.AddComponent<BoxCollider>();
        ui.arrIconBullet = new UISprite[3];
        ui._arrFrame = new UISprite[3];
        ui._arrFrame2Attack = new UISprite[3];
        ui._dataBG = new SkeletonDataAsset[3];
        ui._winDialog = Obj("WinDialog", ui.gameObject, false).AddComponent<WinDialog>().gameObject;
        // _type 1 is game over and 0 is pause; both are built the same way.
        ui._gameOverDialog = Pause("GameOverDialog", ui.gameObject, 1);
        ui._pauseDialog = Pause("PauseDialog", ui.gameObject, 0);
        // The four checkpoints are made by Fill as children of TimeLine.
        Obj("TimeLine", ui.gameObject).AddComponent<TimeLineController>().arrCheckPoint = new GameObject[4];
    }

    static GameObject PigPet(string name, PlayerController player, float damage)
    {
        GameObject go = Obj(name, player.gameObject);
        // Pets are children of the hero, placed 1.2 units to its left, so they move with it.
        go.transform.localPosition = new Vector3(-1.2f, 0, 0);
        var pig = go.AddComponent<Pig>();
        pig._animator = Anim(go, "standby", true);
        pig._damage = damage;
        pig._pigUltimate = Prefab("PigUltimate");
        var ultimate = pig._pigUltimate.AddComponent<PigUltimate>();
        // The ultimate lasts 2.6 seconds and raises MakeDamage 13 times.
        ultimate._animator = Anim(pig._pigUltimate, "animation", false, 2.6f, ("animation", Enumerable.Repeat("MakeDamage", 13).ToArray()));
        return go;
    }

    static GameObject TurtlePet(string name, PlayerController player)
    {
        GameObject go = Obj(name, player.gameObject);
        go.transform.localPosition = new Vector3(-1.2f, 0, 0);
        var turtle = go.AddComponent<Turtle>();
        turtle._animator = Anim(go, "standby", true);
        turtle._turtleOld = Prefab("TurtleShell");
        // The shell starts on "skill_1", unlooped.
        turtle._turtleOld.AddComponent<TurtleOld>()._animator = Anim(turtle._turtleOld, "skill_1");
        return go;
    }

    static GameObject Enemy(string name, float health, float damage, int exp, int coin, float drain, GameObject shot, GameObject prop, int props)
    {
        var enemy = Prefab(name).AddComponent<EnemyController>();
        // Health starts full.
        enemy._healthMax = enemy._health = health;
        enemy._damage = damage;
        enemy._exp = exp;
        enemy._coin = coin;
        enemy._drain = drain;
        enemy._bullet = shot;
        // The same template is repeated; EnemyController tells the copies apart through
        // SetAnim(i).
        enemy._arrProp = Enumerable.Repeat(prop, props).ToArray();
        enemy._animator = Anim(enemy.gameObject, "standby", true);
        return enemy.gameObject;
    }

    // Missile-like rockets hit when their animation's event calls MakeDamage; type 2 times its own hit.
    static GameObject Rocket(string name, int type, float damage)
    {
        var rocket = Prefab(name).AddComponent<Rocket>();
        rocket.type = type;
        rocket._Damage = damage;
        // Type 2 lasts 4 seconds and raises no events.
        rocket._animator = type == 2 ? Anim(rocket.gameObject, "animation", false, 4f)
            : Anim(rocket.gameObject, "animation", false, 1f, ("animation", new[] { "MakeDamage" }));
        return rocket.gameObject;
    }

    static GameObject Slow(string name, int type)
    {
        var slow = Prefab(name).AddComponent<SlowTool>();
        slow.type = type;
        // Type 1 uses "chihuan_1"; every other type uses "animation".
        slow._animator = Anim(slow.gameObject, type == 1 ? "chihuan_1" : "animation");
        return slow.gameObject;
    }

    static CountDownButton CountDown(string name, GameObject parent, int index)
    {
        var btn = Obj(name, parent).AddComponent<CountDownButton>();
        btn._index = index;
        // CountDownButton reaches its UIButton through GetComponent, so both must sit on the same
        // object.
        btn.gameObject.AddComponent<UIButton>();
        return btn;
    }

    static GameObject Pause(string name, GameObject parent, int type)
    {
        var pause = Obj(name, parent, false).AddComponent<PauseDialog>();
        pause._type = type;
        pause._slideVolume = Slider(pause.gameObject, pause.ChangeVolume);
        pause._effReborn = Effect("RebornEffect");
        pause._btnbuyPet = Obj("BuyPetButton", pause.gameObject);
        // When clicked, the buy button calls InappController.BuyProductID with _chickenWarrior.
        pause._btnbuyPet.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => InappController.BuyProductID(InappController._chickenWarrior)));
        return pause.gameObject;
    }

    static UISlider Slider(GameObject parent, EventDelegate.Callback onChange)
    {
        var slider = Add<UISlider>("Volume", parent);
        // The callback joins the slider's onChange, so the owner's volume method runs when the
        // slider moves.
        slider.onChange.Add(new EventDelegate(onChange));
        return slider;
    }

    static GameObject Button<T>(string name, out UISprite frame) where T : Component, new()
    {
        GameObject go = Prefab(name);
        go.AddComponent<T>();
        go.AddComponent<UIButton>();
        frame = Add<UISprite>("Frame", go);
        // The frame has its own UIButton, besides the template's.
        frame.gameObject.AddComponent<UIButton>();
        return go;
    }

    static UIScrollView Scroll(GameObject parent, out UIGrid grid)
    {
        var scroll = Add<UIScrollView>("Scroll", parent);
        // The scroll view gets a UIPanel on the same object.
        scroll.gameObject.AddComponent<UIPanel>();
        grid = Add<UIGrid>("Grid", scroll.gameObject);
        return scroll;
    }

    static UIInfoItemWeapon WeaponInfo(string name, GameObject parent)
    {
        var info = Obj(name, parent).AddComponent<UIInfoItemWeapon>();
        info.arrMaskSkills = new GameObject[2];
        info._uiLevelUp = Effect("LevelUpEffect");
        info._unlockSkill = UnlockSkill();
        return info;
    }

    static UIInfoItemSkill SkillInfo(string name, GameObject parent)
    {
        var info = Obj(name, parent).AddComponent<UIInfoItemSkill>();
        info._uiLevelUp = Effect("LevelUpEffect");
        info._unlockSkill = UnlockSkill();
        return info;
    }

    // The popup that a weapon or skill level-up unlocks.
    static GameObject UnlockSkill()
    {
        GameObject popup = Prefab("UnlockSkill");
        popup.AddComponent<UnlockSkillUI>();
        return popup;
    }

    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // The parent is set before the active state, and the new object is active unless asked
        // otherwise.
        if (parent != null) go.transform.parent = parent.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Obj(name, parent).AddComponent<T>();
    }

    static GameObject Prefab(string name)
    {
        // Templates have no parent, and each is recorded so that Fill and Build treat it as a
        // template.
        GameObject go = Obj(name);
        _prefabs.Add(go);
        return go;
    }

    // Blank skeleton data: each animation lasts length seconds and raises the events listed for it.
    static SkeletonAnimation Anim(GameObject go, string animation = "animation", bool loop = false, float length = 1f, params (string animation, string[] events)[] events)
    {
        // Events are keyed by animation name; a name given twice keeps its last list.
        var anim = go.AddComponent<SkeletonAnimation>();
        anim.AnimationName = animation;
        anim.loop = loop;
        anim.skeletonDataAsset.length = length;
        foreach (var e in events) anim.skeletonDataAsset.events[e.animation] = e.events;
        return anim;
    }

    static GameObject Effect(string name)
    {
        GameObject go = Prefab(name);
        // Uses the default animation "animation", unlooped, lasting 1 second, with no events.
        Anim(go);
        return go;
    }

    // Fills each script's unassigned inspector fields: a child object for an object or a widget,
    // blank skeleton data, an empty list, and for a reference to another script, the scene's one.
    // An array that was sized by hand is filled only where all of it is unassigned.
    static void Fill()
    {
        // The objects are copied to an array first, so children that Make creates during the loop
        // are not walked in this pass.
        foreach (GameObject go in Engine.SceneObjects(false).ToArray())
        {
            // Fields on any object under a template are filled as for a template; see Make.
            bool inPrefab = _prefabs.Contains(go.transform.root.gameObject);
            foreach (Component c in go.GetComponents<Component>())
            {
                // Only game scripts are filled; library components keep what they have.
                if (c.GetType().Assembly != GameAssembly) continue;
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    // Fields hidden from the inspector are skipped, as a scene file holds none.
                    if (f.IsDefined(typeof(HideInInspector))) continue;
                    object v = f.GetValue(c);
                    // An array is filled element by element only when its element type is a class
                    // and every element is null. An int array never is, and _arrSkill, with nine
                    // entries set, stays as it is.
                    if (v is Array arr && f.FieldType.GetElementType().IsClass && arr.Cast<object>().All(e => e == null))
                    {
                        for (int i = 0; i < arr.Length; i++) arr.SetValue(Make(f.FieldType.GetElementType(), f.Name + i, go, inPrefab), i);
                    }
                    else if (v == null) f.SetValue(c, Make(f.FieldType, f.Name, go, inPrefab));
                }
            }
        }
    }

    static object Make(Type type, string name, GameObject owner, bool inPrefab)
    {
        // A GameObject or Transform field gets a new child of the owner, named after the field.
        if (type == typeof(GameObject)) return Obj(name, owner);
        if (type == typeof(Transform)) return Obj(name, owner).transform;
        if (type == typeof(SkeletonDataAsset)) return new SkeletonDataAsset();
        // A List field gets an empty list of its type.
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
        // Anything else that isn't a component, such as a string, stays null.
        if (!typeof(Component).IsAssignableFrom(type)) return null;
        // A library component field, such as a widget, gets a new child that holds one.
        if (type.Assembly != GameAssembly) return Obj(name, owner).AddComponent(type);
        // Templates get no references to game scripts in the scene.
        if (inPrefab) return null;
        // Otherwise the first matching script on any non-template object, active or not, is used,
        // or null if there is none.
        return Engine.SceneObjects(false).Where(g => !_prefabs.Contains(g.transform.root.gameObject))
            .SelectMany(g => g.GetComponents<Component>()).FirstOrDefault(type.IsInstanceOfType);
    }
}
