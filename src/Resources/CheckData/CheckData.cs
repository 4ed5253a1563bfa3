/*
 * Runs a validation pass over the loaded DataManager tables. It calls each row's own Check and
 * logs an error naming the row whenever that returns false, with Start and Over log lines around
 * each table. Nothing is thrown or returned, so a bad row never stops the pass and later tables
 * are still checked. The three static helpers let row checks confirm that a referenced weapon,
 * hero or zombie id resolves in DataManager, with 0 accepted as no reference.
 */
using UnityEngine;
public static class CheckData
{
    public static void Check()
    {
        Debug.Log("ChackDailyAwardsData Start");
        foreach (DailyAwardsData v in DataManager.DailyAwardsDatas.Objects)
        {
            if (!v.Check())
                Debug.LogError("ChackDailyAwardsData id:" + v.Id + " is error!");
        }
        Debug.Log("ChackDailyAwardsData Over");

        Debug.Log("SlotDatas Start");
        foreach (SlotData v in DataManager.SlotDatas.Objects)
        {
            if (!v.Check())
                Debug.LogError("SlotDatas id:" + v.Id + " is error!");
        }
        Debug.Log("SlotDatas Over");
        Debug.Log("HeroData Start");
        foreach (HeroData v in DataManager.Heroes.Objects)
        {
            if (!v.Check())
                Debug.LogError("HeroData id:" + v.Id + " is error!");
        }
        Debug.Log("HeroData Over");
        Debug.Log("LevelData Start");
        foreach (LevelData v in DataManager.Levels.Objects)
        {
            if (!v.Check())
                Debug.LogError("LevelData id:" + v.Id + " is error!");
        }
        Debug.Log("LevelData Over");
        Debug.Log("LevelRewardData Start");
        foreach (LevelRewardData v in DataManager.LevelRewads.Objects)
        {
            // Reward rows are reported by LevelId rather than Id.
            if (!v.Check())
                Debug.LogError("LevelRewardData id:" + v.LevelId + " is error!");
        }
        Debug.Log("LevelRewardData Over");
        Debug.Log("LevelSpawnerData Start");
        // Ordinary spawner tables are fetched one per level number, here 0 through 49.
        for (int i = 0; i < 50; i++)
        {
            foreach (LevelSpawnerData v in DataManager.GetLevelSpawners(i).Objects)
            {
                if (!v.Check())
                    Debug.LogError("LevelSpawnerData Level:" + v.Level + " ZombieID:" + v.ZombieId + " is error!");
            }
        }
        // Further spawner tables use id j * 100 + n for j from 10001 to 10006 and n from 1 to 3,
        // e.g. j = 10001 gives 1000101, 1000102 and 1000103, 18 tables in all.
        for (int j = 10001; j < 10007; j++)
        {
            foreach (LevelSpawnerData v in DataManager.GetLevelSpawners(j * 100 + 1).Objects)
            {
                if (!v.Check())
                    Debug.LogError("LevelSpawnerData Level:" + v.Level + " ZombieID:" + v.ZombieId + " is error!");
            }
            foreach (LevelSpawnerData v in DataManager.GetLevelSpawners(j * 100 + 2).Objects)
            {
                if (!v.Check())
                    Debug.LogError("LevelSpawnerData Level:" + v.Level + " ZombieID:" + v.ZombieId + " is error!");
            }
            foreach (LevelSpawnerData v in DataManager.GetLevelSpawners(j * 100 + 3).Objects)
            {
                if (!v.Check())
                    Debug.LogError("LevelSpawnerData Level:" + v.Level + " ZombieID:" + v.ZombieId + " is error!");
            }
        }
        Debug.Log("LevelSpawnerData Over");
    }

    /// <summary>
    /// Returns true when id is 0 or resolves to a base weapon. With isFragment the id must end in
    /// 01 (id % 100 == 1, e.g. 123401 passes while 123402 logs and fails), and it is first mapped
    /// to its base id through FragmentUtils.GetFragmentBaseID.
    /// </summary>
    public static bool CheckWeapon(int id, bool isFragment)
    {
        if (id == 0)
            return true;
        if (isFragment)
        {
            if (id % 100 != 1)
            {
                UnityEngine.Debug.LogError("碎片ID 不是01结尾：" + id);
                return false;
            }
            WeaponData wbase = DataManager.GetBaseWeaponData(FragmentUtils.GetFragmentBaseID(id));
            return (wbase != null);
        }
        else
        {
            WeaponData wbase = DataManager.GetBaseWeaponData(id);
            return (wbase != null);
        }
    }
    /// <summary>
    /// Same rules as CheckWeapon, but the id is resolved against base hero data.
    /// </summary>
    public static bool CheckHero(int id, bool isFragment)
    {
        if (id == 0)
            return true;
        if (isFragment)
        {
            if (id % 100 != 1)
            {
                UnityEngine.Debug.LogError("碎片ID 不是01结尾：" + id);
                return false;
            }
            HeroData wbase = DataManager.GetBaseHeroData(FragmentUtils.GetFragmentBaseID(id));
            return (wbase != null);
        }
        else
        {
            HeroData wbase = DataManager.GetBaseHeroData(id);
            return (wbase != null);
        }
    }

    /// <summary>
    /// 0 counts as no zombie and passes; any other id must exist in DataManager.Zombies.
    /// </summary>
    public static bool CheckZombie(int id)
    {
        if (id == 0)
            return true;
        ZombieData zbase = DataManager.Zombies.GetObject(id);
        return (zbase != null);
    }

}
