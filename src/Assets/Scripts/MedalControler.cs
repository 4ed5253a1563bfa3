/*
 * Builds the achievement and daily task lists shown to the player and records progress on daily
 * tasks. Achievement progress is read from GameRunningData counters. Daily tasks live in a
 * dictionary saved under Pref_Key.DailyTask_New that maps each picked task id to a counter.
 * RefreshDailyData creates that dictionary, RefreshCountDailyTask adds to it, and
 * GetAllDailyDataShouldShow reads it. Both list builders write Progress onto the shared table
 * objects and put finished entries first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class MedalControler
{
    public MedalControler()
    {

    }

    /// <summary>
    /// Per category, the result shows finished but unclaimed achievements plus only the first
    /// unfinished one. Once an unfinished entry sets lasthave, later entries of that category are
    /// skipped. Example, Kill targets 100, 500 and 1000 with 600 kills and none claimed: 100 and
    /// 500 are finished, 1000 shows progress 600, and any higher Kill entry is skipped. Claimed
    /// entries are passed over before the category check, so they do not change lastCategory.
    /// </summary>
    public static List<AchievementData> GetAllAchievementDataShouldShow()
    {
        List<AchievementData> allList = new List<AchievementData>();
        List<AchievementData> alreadyDoneList = new List<AchievementData>();
        List<AchievementData> allAchievementData = DataManager.Achievements.Objects;
        int lastCategory = -1;
        bool lasthave = false;
        //数据表数据已经按照Category,Target排好序的了   在Medal_Item按照再排序一遍
        for (int i = 0; i < allAchievementData.Count; i++)
        {
            AchievementData achData = allAchievementData[i];
            if (GameRunningData.Instance.ReceivedAchievement.Contains(achData.Id))
            {
                continue;
            }
            if (lastCategory == achData.Category)
            {
                if (lasthave)
                {
                    continue;
                }
            }
            else
            {
                lasthave = false;
                lastCategory = achData.Category;
            }
            int target = 0;
            switch ((AchievementType)achData.Category)
            {
                case AchievementType.Kill:
                    target = GameRunningData.Instance.AchievementKill;
                    break;
                case AchievementType.Boss:
                    target = GameRunningData.Instance.AchievementBoss;
                    break;
                case AchievementType.PlayTime:
                    // Play time is divided by 60 and truncated, so 150 becomes 2.
                    target = (int)(GameRunningData.Instance.AchievementPlayTime / 60f);
                    break;
                case AchievementType.Day:
                    target = GameRunningData.Instance.CurrLevel;
                    break;
                case AchievementType.WeaponOwn:
                    // The count starts at 1 for the base weapon. It then adds each bought weapon
                    // whose WeaponType is not 0, so base-type entries in the bought list are not
                    // counted twice.
                    int ACC = 0;
                    ACC++;// 基础武器
                    List<int> flags = GameRunningData.Instance.WeaponsBuyFlag;
                    foreach (int flag in flags)
                    {
                        WeaponData _wData = DataManager.Weapons.GetObject(flag);
                        if (_wData.WeaponType == 0)//基础武器
                        {
                            continue;
                        }
                        ACC++;
                    }
                    target = ACC;// 已尝试武器数量
                    break;
                case AchievementType.WeaponUpgrades:
                    target = GameRunningData.Instance.AchievementWeaponUpgrades;
                    break;
                case AchievementType.HeroUpgrades:
                    target = GameRunningData.Instance.AchievementHeroUpgrades;
                    break;
            }

            // An unfinished entry stores its current count in Progress. A finished one stores -100
            // as a marker. Finished entries go to allList, and the unfinished ones are appended
            // after them at the end.
            if (target < achData.Target)
            {
                achData.Progress = target;
                lasthave = true;
                alreadyDoneList.Add(achData);
            }
            else
            {
                achData.Progress = -100;
                allList.Add(achData);
            }
        }
        for (int i = 0; i < alreadyDoneList.Count; i++)
        {
            allList.Add(alreadyDoneList[i]);
        }
        return allList;

    }

    /// <summary>
    /// Picks one random task per daily category and maps its id to a starting counter of 0. The
    /// exception is the upgrade task: its value is the current hero-plus-weapon upgrade total,
    /// which serves as the baseline for later progress. The dictionary is saved and ReceivedDaily
    /// is cleared, so every new task starts unclaimed.
    /// </summary>
    public static void RefreshDailyData()
    {
        Dictionary<int, int> m_new = new Dictionary<int, int>();
        m_new.Add(GetRandomDailyData(DailyData_Type.Level), 0);
        m_new.Add(GetRandomDailyData(DailyData_Type.Level_Hard), 0);
        m_new.Add(GetRandomDailyData(DailyData_Type.TJLBossGold), 0);
        m_new.Add(GetRandomDailyData(DailyData_Type.TJLBossE), 0);
        m_new.Add(GetRandomDailyData(DailyData_Type.WeaponUpgrades), GameRunningData.Instance.AchievementHeroUpgrades + GameRunningData.Instance.AchievementWeaponUpgrades);
        m_new.Add(GetRandomDailyData(DailyData_Type.TJLBossWeapon), 0);
        m_new.Add(GetRandomDailyData(DailyData_Type.BigWheel), 0);
        m_new.Add(GetRandomDailyData(DailyData_Type.Slot), 0);
        m_new.Add(GetRandomDailyData(DailyData_Type.Endless), 0);

        GameRunningData.Save(Pref_Key.DailyTask_New.ToString(), m_new);
        GameRunningData.Instance.ReceivedDaily.Clear();
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so any row in the pool can be picked.
    /// The category must have at least one row in DailyDatas.
    /// </summary>
    public static int GetRandomDailyData(DailyData_Type DType)
    {
        List<DailyData> missionpool = new List<DailyData>();
        foreach (var task in DataManager.DailyDatas.Objects)
        {
            if (task.Category == (int)DType)
            {
                missionpool.Add(task);
            }
        }
        DailyData dailydata = missionpool[UnityEngine.Random.Range(0, missionpool.Count)];
        return dailydata.Id;
    }

    /// <summary>
    /// Builds the dictionary on first use when it is missing or empty. Claimed tasks are left out.
    /// The order and the -100 marker work the same way as in the achievement list.
    /// </summary>
    public static List<DailyData> GetAllDailyDataShouldShow()
    {
        List<DailyData> allList = new List<DailyData>();
        List<DailyData> alreadyDoneList = new List<DailyData>();
        Dictionary<int, int> m_new = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(),null);
        if(m_new ==null || m_new.Count <= 0)
        { 
            RefreshDailyData();
            m_new = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), null);
        }

        foreach (var _data in m_new)
        {
            if (GameRunningData.Instance.ReceivedDaily.Contains(_data.Key))
            {
                continue;
            }

            DailyData dailydata = DataManager.DailyDatas.GetObject(_data.Key);

            int target = 0;
            if(dailydata.Category == (int)DailyData_Type.WeaponUpgrades)
            {
                // For the upgrade task, progress is the growth since the baseline saved at
                // refresh: a baseline of 10 and a current total of 13 give progress 3.
                target = GameRunningData.Instance.AchievementHeroUpgrades + GameRunningData.Instance.AchievementWeaponUpgrades - _data.Value;
            }
            else
            {
                target = _data.Value;
            }


            if (target < dailydata.Target)
            {
                dailydata.Progress = target;
                alreadyDoneList.Add(dailydata);
            }
            else
            {
                dailydata.Progress = -100;
                allList.Add(dailydata);
            }
        }
        for (int i = 0; i < alreadyDoneList.Count; i++)
        {
            allList.Add(alreadyDoneList[i]);
        }
        return allList;
    }

    /// <summary>
    /// Maps a finished level's type to one daily category and adds 1 to it. Level types not listed
    /// here record nothing.
    /// </summary>
    public static void RefreshLevelCountDailyTask(LevelData leveltype)
    {
        if (leveltype.Type == (int)Level_Type.Level_normal)//普通关卡掉落
        {
            RefreshCountDailyTask((int)DailyData_Type.Level, 1);
        }
        else if (leveltype.Type == (int)Level_Type.Level_hard)//地牢关卡掉落
        {
            RefreshCountDailyTask((int)DailyData_Type.Level_Hard, 1);
        }
        else if(leveltype.Type == (int)Level_Type.Level_TJL)//铁甲龙boss 掉落灰尘
        {
            int _type = Util.GetTJLType(leveltype.Id);
            switch (_type)
            {
                case 1:
                    RefreshCountDailyTask((int)DailyData_Type.TJLBossGold, 1);
                    break;
                case 2:
                    RefreshCountDailyTask((int)DailyData_Type.TJLBossE, 1);
                    break;
                default:
                    RefreshCountDailyTask((int)DailyData_Type.TJLBossWeapon, 1);
                    break;

            }

        }
       
    }

    /// <summary>
    /// If several saved tasks share the category, the last one in the dictionary's enumeration
    /// order receives the count. Nothing is recorded when no saved task matches, or when the task's
    /// OpenLevel is above CurrLevel. Only the daily task key is saved here.
    /// </summary>
    public static void RefreshCountDailyTask(int Category, int times)
    {
        DailyData m_data = null;

        Dictionary<int, int> m_new = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), null);
        if (m_new == null || m_new.Count <= 0)
        {
            RefreshDailyData();
            m_new = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyTask_New.ToString(), null);
        }

        foreach (var _data in m_new)
        {
            DailyData dailydata = DataManager.DailyDatas.GetObject(_data.Key);
             if (dailydata.Category == Category)
            {
                m_data = dailydata;
            }
        }

        if (m_data != null)
        {
            if (m_data.OpenLevel > GameRunningData.Instance.CurrLevel)
            {
                return;
            }
            int _times = m_new[m_data.Id] + times;
            m_new[m_data.Id] = _times;
            GameRunningData.Save(Pref_Key.DailyTask_New.ToString(), m_new);
        }

    }

}
