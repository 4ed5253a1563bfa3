// The saved game: the player's progress as one object kept in PlayerPrefs as JSON, plus the key/value helpers over
// PlayerPrefs and the daily tries of challenge and hard levels.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

public class GameRunningData
{
    private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };

    private static GameRunningData _instance;

    public static GameRunningData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameRunningData();
            }
            return _instance;
        }
        set { _instance = value; }
    }

    // Progress: CurrLevel below 0 is a new game (the tutorial level 0 comes first); hard levels start at 2000101.
    public int CurrLevel = -1;
    public int CurrLevel_Hard = 2000100;
    public int LevelId;
    public bool LastResult;
    public bool EffectiveUser;
    public bool isGuide = true;
    public List<int> FinishedGuideZoneID = new List<int>();
    public Dictionary<int, bool[]> LevelScore = new Dictionary<int, bool[]>();
    public List<int> TJLScore = new List<int>();
    public int ShowDailyAwards;

    // The team: the first main hero (Heroes.csv 1) with its favourite weapon (Weapons.csv 1) in slot 0 of three.
    public BattleHeroData BattleHero = new BattleHeroData { HeroId = 1, Weapons = new BattleWeapon[] { new BattleWeapon { WeaponId = 1 }, null, null } };
    public List<BattleHeroData> BattleAllPartners = new List<BattleHeroData>();

    public int GoldSize = 1000;
    public int GemSize = 50;

    public List<int> CharactersBuyFlag = new List<int> { 1 };
    public List<int> WeaponsBuyFlag = new List<int> { 1 };
    public Dictionary<int, int> HerosUpgradesFlag = new Dictionary<int, int>();
    public Dictionary<int, int> WeaponsUpgradesFlag = new Dictionary<int, int>();
    public Dictionary<int, int> HerosStarsFlag = new Dictionary<int, int>();
    public Dictionary<int, int> WeaponsStarsFlag = new Dictionary<int, int>();
    public Dictionary<int, Fragment> HeroFragments = new Dictionary<int, Fragment>();
    public Dictionary<int, Fragment> WeaponFragments = new Dictionary<int, Fragment>();
    public Dictionary<int, int> Vip_WeaponBuff = new Dictionary<int, int>();
    public Dictionary<int, int> Vip_WeaponOwn = new Dictionary<int, int>();

    public bool LuckyGiftIsBuy;
    public bool FuHuoGiftIsBuy;
    public bool ShouChongGiftIsBuy;
    public bool First_BuyMaxGold;
    public bool UniquePayingUser;

    public List<int> ReceivedAchievement = new List<int>();
    public List<int> ReceivedDaily = new List<int>();
    public int AchievementKill;
    public int AchievementBoss;
    public int AchievementWeaponUpgrades;
    public int AchievementHeroUpgrades;
    public float AchievementPlayTime;

    public float musicVolume = 1f;
    public float soundVolume = 1f;

    public static void Load()
    {
        Instance = Load<GameRunningData>(Pref_Key.GameRunningData.ToString());
    }

    public static void Save()
    {
        Save(Pref_Key.GameRunningData.ToString(), Instance);
    }

    // One value under its own key: int and bool as PlayerPrefs ints, anything else (long, string) as its text.
    public static T LoadData<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        if (typeof(T) == typeof(int))
        {
            return (T)(object)PlayerPrefs.GetInt(key);
        }
        if (typeof(T) == typeof(bool))
        {
            return (T)(object)(PlayerPrefs.GetInt(key) != 0);
        }
        return (T)Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T), CultureInfo.InvariantCulture);
    }

    public static void SaveData<T>(string key, T value)
    {
        if (value is int i)
        {
            PlayerPrefs.SetInt(key, i);
        }
        else if (value is bool b)
        {
            PlayerPrefs.SetInt(key, b ? 1 : 0);
        }
        else
        {
            PlayerPrefs.SetString(key, Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    // A collection (or the whole game) under its own key as JSON; saving null removes the key.
    public static T Load<T>(string key, T defaultValue = default(T))
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }
        return JsonSerializer.Deserialize<T>(PlayerPrefs.GetString(key), Json);
    }

    public static void Save<T>(string key, T value)
    {
        if (value == null)
        {
            PlayerPrefs.DeleteKey(key);
        }
        else
        {
            PlayerPrefs.SetString(key, JsonSerializer.Serialize(value, Json));
        }
    }

    // Tries left today of a challenge type (Util.GetTJLType of the level; 8 = endless).
    public static int GetTJLTypeCount(int type)
    {
        return GetCount(Pref_Key.TJLTypeCount, type, Util.GetTJLTypeDefaultCount(type));
    }

    public static void SaveTJLTypeCountData(int type, int delta)
    {
        AddCount(Pref_Key.TJLTypeCount, type, Util.GetTJLTypeDefaultCount(type), delta);
    }

    public static void ResetTJLCount()
    {
        Save<Dictionary<int, int>>(Pref_Key.TJLTypeCount.ToString(), null);
    }

    // Tries left today of a hard level.
    public static int GetHardLevelCount(int levelId)
    {
        return GetCount(Pref_Key.HardLevelCount, levelId, Util.HardLevelDefaultCount);
    }

    public static void SaveHardLevelCount(int levelId, int delta)
    {
        AddCount(Pref_Key.HardLevelCount, levelId, Util.HardLevelDefaultCount, delta);
    }

    public static void ResetHardLevelCount()
    {
        Save<Dictionary<int, int>>(Pref_Key.HardLevelCount.ToString(), null);
    }

    // The tries left of one id in a saved table of counts, its default until it is first changed.
    private static int GetCount(Pref_Key key, int id, int defaultCount)
    {
        return CountOf(Load(key.ToString(), new Dictionary<int, int>()), id, defaultCount);
    }

    private static void AddCount(Pref_Key key, int id, int defaultCount, int delta)
    {
        Dictionary<int, int> counts = Load(key.ToString(), new Dictionary<int, int>());
        counts[id] = CountOf(counts, id, defaultCount) + delta;
        Save(key.ToString(), counts);
    }

    private static int CountOf(Dictionary<int, int> counts, int id, int defaultCount)
    {
        int count;
        return counts.TryGetValue(id, out count) ? count : defaultCount;
    }
}
