/*
 * Selects which glory rewards can be claimed, using the saved endless score and the achievement
 * ids the player has already received. Only glory rows with Category 1 are considered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class RankControler
{
    public RankControler()
    {

    }

    /// <summary>
    /// Returns the Category 1 glories whose target the endless score has reached and whose id is
    /// not yet in ReceivedAchievement, in table order.
    /// </summary>
    public static List<GloryData> GetAllAchievementDataShouldShow(RankBean myRankBean)
    {
        List<GloryData> allList = new List<GloryData>();
        List<GloryData> allGlorys = new List<GloryData>();

        //数据表数据已经按照Category,Target排好序的了   在Medal_Item按照再排序一遍
        foreach (GloryData data in DataManager.Glorys.Objects)
        {
            if (data.Category == 1)
            {
                allGlorys.Add(data);
            }
        }
        // 包括已达成和未达成  目前处理为已达成
        foreach (GloryData glory in allGlorys)
        {
            if (RewardCanGet(glory) == 1)
            {
                allList.Add(glory);
            }
        }
        return allList;
    }

    /// <summary>
    /// 只算无尽模式得分
    /// 暂定
    /// -1 未达到 
    ///  0 已经领取
    ///  1  可以领取
    /// </summary>
    public static int RewardCanGet(GloryData _achData)
    {
        // The endless score is read from saved data, with 0 when none is stored.
        int EndlessScore = GameRunningData.LoadData(Pref_Key.EndlessScore.ToString(), 0);
        if (EndlessScore < _achData.Target)
        {
            return -1;
        }
        if (GameRunningData.Instance.ReceivedAchievement.Contains(_achData.Id))
        {
            return 0;
        }
        return 1;
    }

}
