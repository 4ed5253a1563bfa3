/*
 * Holds each game table as a static CsvData that is built from a Resources text asset on first
 * access. Each property getter checks its field and, if it is empty, calls loadResources with a
 * path under Data/ and, for keyed tables, the header whose values index GetObject. Later calls
 * return the cached instance, and the private fields are set nowhere else. LoadCsvBattle and
 * LoadCsvLevel touch groups of getters to pay the parse cost early. The remaining helpers scan
 * BuyDatas by mobile type, map ids through Util.GetOriginalID, read the attack/defence float grid,
 * and load per-level spawner tables without caching.
 */
using UnityEngine;

public static class DataManager
{
	private static CsvData<WeaponData> _weapons;

	private static CsvData<WeaponUpgrades> _weaponUpgrades;

	private static CsvData<HeroUpgrades> _heroUpgrades;

	private static CsvData<WeaponStarUpgrades> _weaponStarUpgrades;

	private static CsvData<WeaponStarData> _weaponStars;

	private static CsvData<HeroStarUprades> _heroStarUpgrades;

	private static CsvData<HeroStarData> _heroStars;

	private static CsvData<HeroData> _heroes;

	private static CsvData<PlayerNameData> _playerNames;

	private static CsvData<ZombieData> _zombies;

	private static CsvData<ZombieSkillData> _zombieSkills;

	private static CsvData<StateData> _states;

	private static CsvData<EndlessLevelsData> _endlessLevels;

	private static CsvData<StateTriggerData> _stateTriggers;

	private static CsvData<GloryData> _glorys;

	private static CsvData<AchievementData> _achievements;

	private static CsvData<DailyData> _dailyDatas;

	private static CsvData<BuyData> _buyDatas;

	private static CsvData<GuideData> _guideDatas;

	private static CsvData<GuideCharacterData> _guideCharacterDatas;

	private static CsvData<GuideCameraData> _guideCameraDatas;

	private static CsvData<LevelData> _levels;

	private static CsvData<LevelRewardData> _levelRewards;

	private static CsvData<ZoneRewardsData> _zoneRewards;

	private static CsvData<MockFightData> _mockFightDatas;

	private static CsvData<SlotData> _slotDatas;

	private static CsvData<GiftData> _giftDatas;

	private static CsvData<GiftPopData> _giftPopDatas;

	private static CsvData<ShopData> _shopDatas;

	private static CsvData<LoadingTips> _loadingTips;

	private static CsvData<DailyAwardsData> _dailyAwardsDatas;

	private static CsvData<Preload> _preloadDatas;

	private static CsvData<StreetData> _streetDatas;

	private static CsvData<StaticStreetData> _staticStreetData;

	private static CsvData<PlayerUpgradesData> _playerUpgrades;

	private static CsvData<HudCsvData> _hudCsvDatas;

	private static CsvData<SlotShowData> _slotShowDatas;

	/// <summary>
	/// Parsed once on the first GetAttackDefenceFactor call; the row is the attack type and the
	/// column is the defence type.
	/// </summary>
	private static float[][] _attackDefenceFactors;

	/// <summary>
	/// Reads the asset text, parses it fully, then unloads the TextAsset, since the parsed objects
	/// no longer need it. If the path is missing, Resources.Load returns null and reading .text
	/// throws. Util.ShowTime runs before and after, with the path as its label.
	/// </summary>
	public static CsvData<T> loadResources<T>(string filePath, string idField = null) where T : new()
	{
		Util.ShowTime(string.Empty);
		TextAsset textAsset = Resources.Load<TextAsset>(filePath);
		CsvData<T> result = new CsvData<T>(textAsset.text, idField);
		Resources.UnloadAsset(textAsset);
		Util.ShowTime("CSV:" + filePath);
		return result;
	}

	public static CsvData<WeaponData> Weapons
	{
		get
		{
			if (_weapons == null)
			{
				// Keyed by Id, so GetObject takes that column's converted value.
				_weapons = loadResources<WeaponData>("Data/Weapons", "Id");
			}
			return _weapons;
		}
	}

	public static CsvData<WeaponUpgrades> WeaponUpgrades
	{
		get
		{
			if (_weaponUpgrades == null)
			{
				// Keyed by FromId; if several rows share a FromId, GetObject returns the last of
				// them while Objects keeps all.
				_weaponUpgrades = loadResources<WeaponUpgrades>("Data/WeaponUpgrades", "FromId");
			}
			return _weaponUpgrades;
		}
	}

	public static CsvData<HeroUpgrades> HeroUpgrades
	{
		get
		{
			if (_heroUpgrades == null)
			{
				_heroUpgrades = loadResources<HeroUpgrades>("Data/HeroUpgrades", "FromId");
			}
			return _heroUpgrades;
		}
	}

	public static CsvData<WeaponStarUpgrades> WeaponStarUpgrades
	{
		get
		{
			if (_weaponStarUpgrades == null)
			{
				_weaponStarUpgrades = loadResources<WeaponStarUpgrades>("Data/WeaponStarUpgrades", "FromId");
			}
			return _weaponStarUpgrades;
		}
	}

	public static CsvData<WeaponStarData> WeaponStars
	{
		get
		{
			if (_weaponStars == null)
			{
				_weaponStars = loadResources<WeaponStarData>("Data/WeaponStars", "Id");
			}
			return _weaponStars;
		}
	}

	public static CsvData<HeroStarUprades> HeroStarUpgrades
	{
		get
		{
			if (_heroStarUpgrades == null)
			{
				_heroStarUpgrades = loadResources<HeroStarUprades>("Data/HeroStarUpgrades", "FromId");
			}
			return _heroStarUpgrades;
		}
	}

	public static CsvData<HeroStarData> HeroStars
	{
		get
		{
			if (_heroStars == null)
			{
				_heroStars = loadResources<HeroStarData>("Data/HeroStars", "Id");
			}
			return _heroStars;
		}
	}

	public static CsvData<HeroData> Heroes
	{
		get
		{
			if (_heroes == null)
			{
				_heroes = loadResources<HeroData>("Data/Heroes", "Id");
			}
			return _heroes;
		}
	}

	public static CsvData<PlayerNameData> PlayerNames
	{
		get
		{
			if (_playerNames == null)
			{
				// No id field, so this table is only read by index, RandomObject or through
				// Objects.
				_playerNames = loadResources<PlayerNameData>("Data/PlayerNames");
			}
			return _playerNames;
		}
	}

	public static CsvData<ZombieData> Zombies
	{
		get
		{
			if (_zombies == null)
			{
				_zombies = loadResources<ZombieData>("Data/Zombies", "Id");
			}
			return _zombies;
		}
	}

	public static CsvData<ZombieSkillData> ZombieSkills
	{
		get
		{
			if (_zombieSkills == null)
			{
				_zombieSkills = loadResources<ZombieSkillData>("Data/ZombieSkill", "Id");
			}
			return _zombieSkills;
		}
	}

	public static CsvData<StateData> States
	{
		get
		{
			if (_states == null)
			{
				_states = loadResources<StateData>("Data/States", "Id");
			}
			return _states;
		}
	}

	public static CsvData<EndlessLevelsData> EndlessLevels
	{
		get
		{
			if (_endlessLevels == null)
			{
				// Keyed by BaseLevelId, which EndlessLevelsData declares as int, so lookups must
				// pass an int.
				_endlessLevels = loadResources<EndlessLevelsData>("Data/EndlessLevels", "BaseLevelId");
			}
			return _endlessLevels;
		}
	}

	public static CsvData<StateTriggerData> StatesTriggers
	{
		get
		{
			if (_stateTriggers == null)
			{
				_stateTriggers = loadResources<StateTriggerData>("Data/StateTriggers", "Id");
			}
			return _stateTriggers;
		}
	}

	public static CsvData<GloryData> Glorys
	{
		get
		{
			if (_glorys == null)
			{
				_glorys = loadResources<GloryData>("Data/Glory", "Id");
			}
			return _glorys;
		}
	}

	public static CsvData<AchievementData> Achievements
	{
		get
		{
			if (_achievements == null)
			{
				_achievements = loadResources<AchievementData>("Data/Achievement", "Id");
			}
			return _achievements;
		}
	}

	public static CsvData<DailyData> DailyDatas
	{
		get
		{
			if (_dailyDatas == null)
			{
				_dailyDatas = loadResources<DailyData>("Data/Daily", "Id");
			}
			return _dailyDatas;
		}
	}

	public static CsvData<BuyData> BuyDatas
	{
		get
		{
			if (_buyDatas == null)
			{
				// No id field: buy rows are found by scanning, because a match needs MobileType
				// together with Id or PayCode.
				_buyDatas = loadResources<BuyData>("Data/Buy");
			}
			return _buyDatas;
		}
	}

	public static CsvData<GuideData> GuideDatas
	{
		get
		{
			if (_guideDatas == null)
			{
				// No id field; guide rows are reached by position.
				_guideDatas = loadResources<GuideData>("Data/Guide");
			}
			return _guideDatas;
		}
	}

	public static CsvData<GuideCharacterData> GuideCharacterDatas
	{
		get
		{
			if (_guideCharacterDatas == null)
			{
				_guideCharacterDatas = loadResources<GuideCharacterData>("Data/GuideCharacter", "Id");
			}
			return _guideCharacterDatas;
		}
	}

	public static CsvData<GuideCameraData> GuideCameraDatas
	{
		get
		{
			if (_guideCameraDatas == null)
			{
				_guideCameraDatas = loadResources<GuideCameraData>("Data/GuideCamera", "Id");
			}
			return _guideCameraDatas;
		}
	}

	public static CsvData<LevelData> Levels
	{
		get
		{
			if (_levels == null)
			{
				_levels = loadResources<LevelData>("Data/Levels", "Id");
			}
			return _levels;
		}
	}

	public static CsvData<LevelRewardData> LevelRewads
	{
		get
		{
			if (_levelRewards == null)
			{
				_levelRewards = loadResources<LevelRewardData>("Data/LevelRewards");
			}
			return _levelRewards;
		}
	}

	public static CsvData<ZoneRewardsData> ZoneRewards
	{
		get
		{
			if (_zoneRewards == null)
			{
				_zoneRewards = loadResources<ZoneRewardsData>("Data/ZoneRewards");
			}
			return _zoneRewards;
		}
	}

	public static CsvData<MockFightData> MockFightDatas
	{
		get
		{
			if (_mockFightDatas == null)
			{
				_mockFightDatas = loadResources<MockFightData>("Data/MockFights", "Id");
			}
			return _mockFightDatas;
		}
	}

	public static CsvData<SlotData> SlotDatas
	{
		get
		{
			if (_slotDatas == null)
			{
				_slotDatas = loadResources<SlotData>("Data/Slot");
			}
			return _slotDatas;
		}
	}

	public static CsvData<GiftData> GiftDatas
	{
		get
		{
			if (_giftDatas == null)
			{
				_giftDatas = loadResources<GiftData>("Data/Gift", "Id");
			}
			return _giftDatas;
		}
	}

	public static CsvData<GiftPopData> GiftPopDatas
	{
		get
		{
			if (_giftPopDatas == null)
			{
				_giftPopDatas = loadResources<GiftPopData>("Data/GiftPop", "Id");
			}
			return _giftPopDatas;
		}
	}

	public static CsvData<ShopData> ShopDatas
	{
		get
		{
			if (_shopDatas == null)
			{
				_shopDatas = loadResources<ShopData>("Data/Shop", "Id");
			}
			return _shopDatas;
		}
	}

	public static CsvData<LoadingTips> LoadingTips
	{
		get
		{
			if (_loadingTips == null)
			{
				_loadingTips = loadResources<LoadingTips>("Data/LoadingTips");
			}
			return _loadingTips;
		}
	}

	public static CsvData<DailyAwardsData> DailyAwardsDatas
	{
		get
		{
			if (_dailyAwardsDatas == null)
			{
				_dailyAwardsDatas = loadResources<DailyAwardsData>("Data/DailyAwards");
			}
			return _dailyAwardsDatas;
		}
	}

	public static CsvData<Preload> PreloadDatas
	{
		get
		{
			if (_preloadDatas == null)
			{
				_preloadDatas = loadResources<Preload>("Data/Preload");
			}
			return _preloadDatas;
		}
	}

	public static CsvData<StreetData> StreetDatas
	{
		get
		{
			if (_streetDatas == null)
			{
				_streetDatas = loadResources<StreetData>("Data/Street", "Id");
			}
			return _streetDatas;
		}
	}

	public static CsvData<StaticStreetData> StaticStreetData
	{
		get
		{
			if (_staticStreetData == null)
			{
				_staticStreetData = loadResources<StaticStreetData>("Data/StaticStreet");
			}
			return _staticStreetData;
		}
	}

	public static CsvData<PlayerUpgradesData> PlayerUpgrades
	{
		get
		{
			if (_playerUpgrades == null)
			{
				// Keyed by FromLevel, so GetObject takes a level value in that column's type.
				_playerUpgrades = loadResources<PlayerUpgradesData>("Data/PlayerUpgrades", "FromLevel");
			}
			return _playerUpgrades;
		}
	}

	public static CsvData<HudCsvData> HudCsvDatas
	{
		get
		{
			if (_hudCsvDatas == null)
			{
				// Keyed by HudType; lookups must use the same type as that property for the boxed
				// keys to match.
				_hudCsvDatas = loadResources<HudCsvData>("Data/HudCsvData", "HudType");
			}
			return _hudCsvDatas;
		}
	}

	public static CsvData<SlotShowData> SlotShowDatas
	{
		get
		{
			if (_slotShowDatas == null)
			{
				_slotShowDatas = loadResources<SlotShowData>("Data/SlotShow");
			}
			return _slotShowDatas;
		}
	}

	public static float GetAttackDefenceFactor(int attackType, int defenceType)
	{
		if (_attackDefenceFactors == null)
		{
			// ParseMatrix drops the first line and first column, so attackType 0 and defenceType 0
			// read the second line's second cell. An index outside the grid throws, and so does a
			// null row left by a line that was too short.
			_attackDefenceFactors = CsvData<float>.ParseMatrix(Resources.Load<TextAsset>("Data/AttackDefenceFactors").text);
		}
		return _attackDefenceFactors[attackType][defenceType];
	}

	public static CsvData<LevelSpawnerData> GetLevelSpawners(int levelID)
	{
		// Not cached: every call loads and parses again, so levelID 3 reads Data/Level/Level3 each
		// time.
		return loadResources<LevelSpawnerData>("Data/Level/Level" + levelID);
	}

	public static BuyData GetBuyDataByID(int id)
	{
		// Reads sharedInstance without a null check, so the IAP manager must already exist;
		// GetBuyDataByCode instead falls back to mobile type 1.
		int mobileType = (int)PGIAPManager.sharedInstance.MobileType;
		BuyData buyData = null;
		// The first row matching both mobile type and Id wins; the result is null if none matches.
		foreach (BuyData objects in BuyDatas.Objects)
		{
			if (objects.MobileType == mobileType && objects.Id == id)
			{
				buyData = objects;
				break;
			}
		}
		return buyData;
	}

	public static BuyData GetBuyDataByCode(string code)
	{
		// Used when no IAP manager instance exists.
		int mobileType = 1;
		if (PGIAPManager.sharedInstance != null)
		{
			mobileType = (int)PGIAPManager.sharedInstance.MobileType;
		}
		BuyData buyData = null;
		foreach (BuyData objects in BuyDatas.Objects)
		{
			if (objects.MobileType == mobileType && objects.PayCode == code)
			{
				buyData = objects;
				break;
			}
		}
		return buyData;
	}

	public static WeaponData GetBaseWeaponData(int weaponID)
	{
		// The id goes through Util.GetOriginalID before the keyed Weapons lookup; a miss logs an
		// error and returns default.
		return Weapons.GetObject(Util.GetOriginalID(weaponID));
	}

	public static HeroData GetBaseHeroData(int heroID)
	{
		// Same mapping as for weapons, looked up in the Heroes table keyed by Id.
		return Heroes.GetObject(Util.GetOriginalID(heroID));
	}

	public static void LoadCsvBattle()
	{
		// GetHashCode is called only to run each getter and force its table to load; the hash is
		// discarded.
		Weapons.GetHashCode();
		WeaponStars.GetHashCode();
		WeaponUpgrades.GetHashCode();
		Levels.GetHashCode();
		Heroes.GetHashCode();
		HeroUpgrades.GetHashCode();
		StatesTriggers.GetHashCode();
		Zombies.GetHashCode();
		StaticStreetData.GetHashCode();
		StreetDatas.GetHashCode();
	}

	public static void LoadCsvLevel()
	{
		// Loads these tables ahead of use, so later getter calls return them without parsing.
		ShopDatas.GetHashCode();
		LevelRewads.GetHashCode();
		DailyAwardsDatas.GetHashCode();
	}
}
