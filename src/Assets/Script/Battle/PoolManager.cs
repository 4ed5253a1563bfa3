/*
 * One lazily created PoolManager maps each path string to a single GameObjectPool, which
 * InitResource makes on the first request for that path; BorrowResource and ReturnResource both go
 * through it, so a borrow and the matching return for a path reach the same pool unless Clear runs
 * between them. Clear empties every pool and forgets them all, and the next borrow on any path
 * builds a fresh pool. The constants are the paths callers pass in, for example
 * ResurrectionFighter borrowing and returning ResurrectionBaozhaFilePath.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's prefab pools, one GameObjectPool per Resources path, and the paths of the prefabs the code borrows.
/// </summary>
public class PoolManager
{
    /// <summary>
    /// Each constant is both the dictionary key and the text given to the GameObjectPool
    /// constructor, so two constants with identical text would share one pool.
    /// </summary>
    public const string HudMaskFilePath = "Prefab/UI/HudMask";
    public const string HeroIconScrollViewFilePath = "Prefab/UI/HeroIconScrollView";
    public const string HeroIconScrollViewSplitFilePath = "Prefab/UI/HeroIconScrollViewSplit";
    public const string WeaponIconScrollViewFilePath = "Prefab/UI/WeaponIconScrollView";
    public const string WeaponIconScrollViewSplitFilePath = "Prefab/UI/WeaponIconScrollViewSplit";
    public const string IconSmallUIFilePath = "Prefab/UI/IconSmallUI";
    public const string AchievementItemFilePath = "Prefab/UI/AchievementItem";
    public const string AchievementItemDailyFilePath = "Prefab/UI/AchievementItemDaily";
    public const string ActivityScrollViewFilePath = "Prefab/UI/ActivityScrollView";
    public const string Activity2ScrollViewFilePath = "Prefab/UI/Activity2ScrollView";
    public const string BattleOverUpgradeItemFilePath = "Prefab/UI/BattleOverUpgradeItem";
    public const string BattleOverUpgradeItemEmptyFilePath = "Prefab/UI/BattleOverUpgradeItemEmpty";
    public const string BigWheelItemFilePath = "Prefab/UI/BigWheelItem";
    public const string BigWheelItemCountFilePath = "Prefab/UI/BigWheelItemCount";
    public const string MailScrollViewFilePath = "Prefab/UI/MailScrollView";
    public const string RankItemFilePath = "Prefab/UI/RankItem";
    public const string SlotShowUIFilePath = "Prefab/UI/SlotShowUI";
    public const string GETAnimFilePath = "Prefab/UI/GETAnim";
    public const string ExtralRewardInfoFilePath = "Prefab/UI/ExtralRewardInfo";
    public const string Map_TargetEffectFilePath = "Prefab/Scene/Map/TargetEffect";
    public const string TJL_TargetEffectFilePath = "Prefab/Scene/Map/TJL_TargetEffect";
    public const string DamageTextFilePath = "Prefab/Effect/DamageText";
    public const string LifeBarFilePath = "Prefab/Effect/LifeBar";
    public const string BossLifeBarFilePath = "Prefab/Effect/BossLifeBar";
    public const string HeroLifeBarFilePath = "Prefab/Effect/HeroLifeBar";
    public const string WarningFilePath = "Prefab/Effect/Warning";
    public const string RangeWarnCircleFilePath = "Prefab/Effect/RangeWarnCircle";
    public const string GoldFilePath = "Prefab/Loot/Gold1";
    public const string WeaponLightFilePath = "Prefab/Loot/WeaponLight";
    public const string CompleteAircraftFilePath = "Prefab/Effect/CompleteAircraft";
    public const string DianTiCengFilePath = "Prefab/Effect/DianTiCeng";
    public const string ResurrectionFighterFilePath = "Prefab/Effect/ResurrectionFighter";
    public const string ResurrectionFilePath = "Prefab/Effect/Resurrection";
    public const string ResurrectionBaozhaFilePath = "Prefab/Effect/ResurrectionBaozha";
    public const string WinLightFilePath = "Prefab/Effect/WinLight";
    public const string GJJBFilePath = "Prefab/Effect/GJJB";
    public const string AddBloodFilePath = "Prefab/Effect/AddBlood";
    public const string HitGlowFilePath = "Prefab/Effect/HitGlow";
    public const string Hit_BeiKeFilePath = "Prefab/Effect/Hit_BeiKe";
    public const string Hit_kezhiFilePath = "Prefab/Effect/Hit_kezhi";
    public const string Hit_fly_1_aFilePath = "Prefab/Effect/Hit_fly_1_a";
    public const string JiFeiFilePath = "Prefab/Effect/JiFei";
    public const string LevelUpPath = "Prefab/Effect/LevelUp";
    public const string FrozenFilePath = "Prefab/Effect/Frozen";
    public const string BossDieFilePath = "Prefab/Effect/BossDie";
    public const string ZombieAppearFilePath = "Prefab/Effect/ZombieAppear";
    public const string ZombieBreak1FilePath = "Prefab/Effect/ZombieBreak1";
    public const string ZombieBreak2FilePath = "Prefab/Effect/ZombieBreak2";
    public const string ZombieBreak3FilePath = "Prefab/Effect/ZombieBreak3";
    public const string ZombieHuiDunFilePath = "Prefab/Effect/ZombieHuiDun";
    public const string ZombiePoDunFilePath = "Prefab/Effect/ZombiePoDun";
    public const string ZombieSleepFilePath = "Prefab/Effect/ZombieSleep";
    public const string PoisonFasFilePath = "Prefab/Effect/PoisonFas";
    public const string changeWeaponAmmoPrefab = "Prefab/Effect/ChangeWeaponAmmo";

    /// <summary>
    /// Unlike the constants this is an instance field, so it is read through PoolManager.Instance
    /// and can be reassigned at run time; it works as a key the same way.
    /// </summary>
    public string GloryItemFilePath = "Prefab/UI/GloryItem";

    private static PoolManager _instance;

    /// <summary>
    /// Created on first read and kept in the static field; PoolManager is a plain class, not a
    /// component, so loading a scene does not remove it, only its pools' contents need Clear.
    /// </summary>
    public static PoolManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new PoolManager();
            return _instance;
        }
    }

    /// <summary>
    /// Keyed by the exact path string with the default ordinal comparer; entries are added only by
    /// InitResource and removed only all at once by Clear.
    /// </summary>
    public Dictionary<string, GameObjectPool> _resourcePool = new Dictionary<string, GameObjectPool>();

    /// <summary>Prefabs preloaded for the current scene.</summary>
    public List<GameObject> destroyPrefab = new List<GameObject>();

    /// <summary>Prefabs preloaded once and kept for every scene.</summary>
    public List<GameObject> dontDestroyPrefab = new List<GameObject>();

    /// <summary>
    /// Get-or-create: the first call with, say, HitGlowFilePath builds and stores a pool, and every
    /// later call with that string returns that same pool object.
    /// </summary>
    public GameObjectPool InitResource(string path)
    {
        GameObjectPool pool;
        if (!_resourcePool.TryGetValue(path, out pool))
        {
            pool = new GameObjectPool(path);
            _resourcePool.Add(path, pool);
        }
        return pool;
    }

    public GameObject BorrowResource(string path)
    {
        return InitResource(path).Borrow();
    }

    /// <summary>
    /// The path must be the one the object was borrowed with; any other path puts the object into
    /// that other pool, creating it if it does not exist yet.
    /// </summary>
    public void ReturnResource(string path, GameObject go)
    {
        InitResource(path).Return(go);
    }

    /// <summary>Destroys what the pools lent out: the scene they lived in is being replaced.</summary>
    public void Clear()
    {
        // Each pool is cleared before the dictionary drops it; an object returned after this goes
        // into a newly created pool for its path.
        foreach (GameObjectPool pool in _resourcePool.Values)
        {
            pool.Clear();
        }
        _resourcePool.Clear();
    }
}
