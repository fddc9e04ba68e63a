using UnityEngine;

/// <summary>
/// The game's state, shared by every scene. The values here are the first run's; SaveController
/// saves them on the first start and loads the stored ones after that.
/// </summary>
public class GameVarriables {
	public static int countAds = 0;
	public static int firstChar = 0;
	// Set once the player has rated.
	public static bool isRate = false;
	public static bool isSound = true;
	public static bool isStory = false;
	public static bool NotiChar = false;
	public static bool NotiPet = false;

	public static int _gameLevelUnlock = 0;
	public static int _gameLevelCurrent = 0;
	public static int _levelPlayer = 0;
	// Hero 0 to 4.
	public static int _choiceChar = 0;
	// No tutorial runs in these scenes, so it starts as done.
	public static int _tutIndex = 27;
	public static int _playerExp = 0;
	public static int _playerGold = 1000;
	public static int _diamondTotal = 100;
	// -1 is no pet.
	public static int _petUse = -1;
	public static int _typeDropWeapon = 0;
	public static int _indexDropWeapon = 0;

	// Weapons: 3 types x 15, slot type * 15 + index; the first weapon of each type is owned.
	public static int[] levelBullet = new int[45];
	public static int[] _unlockBullet = Owned();
	public static int[] _countAttackBullet = new int[45];
	public static int[] _arrWeaponUsed = new int[3];
	public static bool[] _arrNotiWeapon = new bool[3];
	// Per weapon type, the upgrade price of levels 0 to 8: gold up to level 5, gems from 6.
	public static int[][] _priceUpgrade = new int[][]{
		new int[]{500, 1000, 2000, 4000, 8000, 16000, 50, 100, 200},
		new int[]{600, 1200, 2400, 4800, 9600, 19200, 60, 120, 240},
		new int[]{800, 1600, 3200, 6400, 12800, 25600, 80, 160, 240}
	};

	// Skills: 0 is not bought, 1 bought.
	public static int[] levelSkill = new int[11];
	public static string[] _nameIconSkill = new string[]{"jn_icon1", "jn_icon2", "jn_icon3", "jn_icon4", "jn_icon5", "jn_icon6", "jn_icon7", "jn_icon8", "jn_icon9", "jn_icon10", "jn_icon11"};
	// The two skill slots: -2 hidden, -1 empty, else the skill in it.
	public static int[] _skillUse = new int[]{-1, -1};

	// Stat points: Health, Mana, Armor, Attack, Increase Exp (%), Increase Gold (%).
	public static int[] levelPointChar = new int[6];
	public static int[] _increasePointChar = new int[]{10, 5, 2, 2, 5, 5};
	public static int[] _arrCostUpgradeChar = new int[]{100, 100, 100, 100, 100, 100};

	// Pets: -1 is not owned; each pet's two skills, -1 locked.
	public static int[] _levelPet = new int[]{-1, -1, -1};
	public static int[,] _levelSkillPet = new int[,]{{-1, -1}, {-1, -1}, {-1, -1}};

	// Boosts in stock: damage, gold, health.
	public static int[] coutBoost = new int[]{1, 1, 1};
	public static int[] isGift = new int[15];

	// Quests: 3 tabs x 15, one a weapon; claimed ones, and their gems and stat points.
	public static bool[,] arrQuestStatus = new bool[3, 15];
	public static int[][] _diamondQuest = new int[][]{
		new int[]{20, 20, 20, 30, 30, 30, 40, 40, 40, 50, 50, 50, 60, 60, 60},
		new int[]{20, 20, 20, 30, 30, 30, 40, 40, 40, 50, 50, 50, 60, 60, 60},
		new int[]{20, 20, 20, 30, 30, 30, 40, 40, 40, 50, 50, 50, 60, 60, 60}
	};
	public static int[][] _pointQuest = new int[][]{
		new int[]{1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5},
		new int[]{2, 2, 2, 4, 4, 4, 6, 6, 6, 8, 8, 8, 10, 10, 10},
		new int[]{1, 1, 1, 2, 2, 2, 3, 3, 3, 4, 4, 4, 5, 5, 5}
	};
	// Mana, Health and Attack points that claimed quests add.
	public static int[] _addPointQuest = new int[3];

	// The battle background of each stage: 15 panels x 7 stages, one background a panel in turn.
	public static int[] arrMapBG = MapBackgrounds();

	static int[] Owned(){
		int[] owned = new int[45];
		owned[0] = owned[15] = owned[30] = 1;
		return owned;
	}

	static int[] MapBackgrounds(){
		int[] bg = new int[105];
		for(int i = 0; i < bg.Length; i++)
			bg[i] = i / 7 % 3;
		return bg;
	}
}
