/*
 * Tracks, for each VIP tier, which day of a 30-day award cycle the player is on, and grants that
 * day's award. The counter is stored per tier in a GameRunningData dictionary. CurrDay folds it
 * into 1..30, and the slot lookups match that day against award ids that encode tier and day.
 * getDaily marks the tier as received, advances the counter, clears the cached day and grants the
 * item.
 */
using Broadcast;
using UnityEngine;
using System.Collections.Generic;

public class DailyAwardsControler
{
    /// <summary>
    /// Cached days for tiers 1 to 3. A value of -1 means nothing is cached, which sends CurrDay to
    /// storage.
    /// </summary>
    private int CurrDay1;
    private int CurrDay2;
    private int CurrDay3;

    public DailyAwardsControler ()
    {
        CurrDay1 = -1;
        CurrDay2 = -1;
        CurrDay3 = -1 ;
    }

    private static DailyAwardsControler m_pIns = null;
    public static DailyAwardsControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new DailyAwardsControler();
            }
            return m_pIns;

        }
        set { m_pIns = value; }
    }

    public int CurrDay(int _vipId)
    {
        int currDay = -1;
        switch (_vipId)
        {
            case 1:
                currDay = CurrDay1;
                break;
            case 2:
                currDay = CurrDay2;
                break;
            case 3:
                currDay = CurrDay3;
                break;
        }
        if (currDay != -1)
            return currDay;

        // Other tier ids have no cache field. A tier with no stored counter starts at 1, and this
        // is saved at once.
        Dictionary<int, int> d = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyAward_LastWitch.ToString(), null);
        if (d == null)
        {
            d = new Dictionary<int,int>();
        }

        if (!d.TryGetValue(_vipId, out currDay))
        {
            currDay = 1;
            d[_vipId] = currDay;
            GameRunningData.Save(Pref_Key.DailyAward_LastWitch.ToString(), d);
        }
        // Folds the stored counter into 1..30: 1 stays 1, 30 stays 30, 31 becomes 1 and 45 becomes
        // 15.
        currDay = (currDay + 29) % 30 + 1;
        return currDay;
    }

    public void ResetCurrDay(int _vipId)
    {
        switch (_vipId)
        {
            case 1:
                CurrDay1 = -1;
                break;
            case 2:
                CurrDay2 = -1;
                break;
            case 3:
                CurrDay3 = -1;
                break;
        }
    }
     
    //当前领取的奖励
    public DailyAwardsData getCurrSlotData(int currVIPID)
    {
        int day = CurrDay(currVIPID);
        foreach (DailyAwardsData item in DataManager.DailyAwardsDatas.Objects)
        {
            // Ids are tier times 100 plus day, so id 215 is tier 2, day 15. The first match in
            // table order is returned, or null if none matches.
            if ((item.Id / 100) == currVIPID && (day) == (item.Id % 100))
            {
                return item;
            }
        }
        return null;
    }

    //上一次的奖励
    public DailyAwardsData getLastSlotData(int currVIPID)
    {
        int day = CurrDay(currVIPID) - 1;
        // Wraps the same way, so day 1 gives day 30.
        day = (day + 29) % 30 + 1;
        foreach (DailyAwardsData item in DataManager.DailyAwardsDatas.Objects)
        {
            if ((item.Id / 100) == currVIPID && (day) == (item.Id % 100))
            {
                return item;
            }
        }
        return null;
    }

    //领取奖励
    public void getDaily(int currVIPID)
    {
        DailyAwardsData data = getCurrSlotData(currVIPID);

        // Analytics events exist only for tiers 0, 1 and 2.
        if (currVIPID == 0)
            CollectInfoManager.GetDailyAwardSuccess(data.Id.ToString());
        else if (currVIPID == 1)
            CollectInfoManager.GetBronzeAwardSuccess(data.Id.ToString());
        else if (currVIPID == 2)
            CollectInfoManager.GetSilverAwardSuccess(data.Id.ToString());

        Dictionary<int, bool> m_daily_HasRecived = GameRunningData.Load<Dictionary<int, bool>>(Pref_Key.DailyAward_HasReceived.ToString(), null);
        m_daily_HasRecived[currVIPID] = true;
        GameRunningData.Save(Pref_Key.DailyAward_HasReceived.ToString(), m_daily_HasRecived);

        Dictionary<int, int> d = GameRunningData.Load<Dictionary<int, int>>(Pref_Key.DailyAward_LastWitch.ToString(), null);
        d[currVIPID] = d[currVIPID] + 1;
        GameRunningData.Save(Pref_Key.DailyAward_LastWitch.ToString(), d);
        // Both dictionaries are saved first, so clearing the cache makes the next CurrDay read the
        // advanced counter.
        ResetCurrDay(currVIPID);

        // 添加奖励

        ItemUIData item = new ItemUIData(data);
        Util.GetItem(item.Type, item.ExtraData, item.Num, true, HudType.PanelDailyAwards);

        // 刷新金币面板
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_GOLD_AND_GEM.ToString());
        // 刷新小提示
        BroadcastMsg.Instance.Broadcast(MSG_HUD.REFRESH_SYSTEM_PROMPT.ToString());
        AudioManager.PlaySound(AudioManager.GainGemsFilePath, 0.1f, 1);
    }

}
