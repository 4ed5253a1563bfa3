/*
 * Works out the price in gems of single and ten-pull slot spins, and the time left until the next
 * free single spin, from counters and a timestamp in saved data.
 */
using UnityEngine;
using LitJson;

public class SlotControler
{
    public SlotControler()
    {

    }
    private static SlotControler m_pIns = null;
    public static SlotControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new SlotControler();
            }
            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    /// <summary>
    /// Cooldown in seconds: 1800 until OneSlotCount is non-zero, then 36000.
    /// </summary>
    public static int FreeSlotOneTime
    {
        get {

            int OneSlotCount = GameRunningData.LoadData(Pref_Key.OneSlotCount.ToString(), 0);
            if (OneSlotCount == 0)//没用过免费机会
            {
                return 30 * 60;
            }
            else
            {
                return 10 * 60 * 60;
            }

        }
    }

    /// <summary>
    /// A single spin is free while no cooldown is left, and costs 20 gems otherwise.
    /// </summary>
    public static int OneSlotGem
    {
        get {

            if (GetFreeSlotTime() > 0)
            {
                return 20;
            }
            return 0;

        }
    }

    public static int TenSlotGem
    {
        get {

            int TenSlotCount = GameRunningData.LoadData(Pref_Key.TenSlotCount.ToString(), 0);
            if (TenSlotCount == 0)//没用过免费机会
            {
                return 0;
            }
            else
            {
                return 180;
            }

        }
    }

    public static int GetFreeSlotTime()
    {
        long lastfreetime = GameRunningData.LoadData(Pref_Key.FreeSlot_One_New.ToString(),0L);
        long leftfreeslottime = 0;
        if (lastfreetime > 0)
        {
            // Only the server time in milliseconds is divided by 1000 here, so the stored
            // timestamp is read as seconds. Example: stored 1000 s, now 1,500,000 ms = 1500 s,
            // cooldown 1800 gives 1300 seconds left. A stored value of 0 means no timer, and
            // negative results are clamped to 0.
            leftfreeslottime = FreeSlotOneTime + (lastfreetime - DateTimeExtension.currenttimemillis(ServerTime.Instance.GetTime(false)) / 1000);

        }
        if(leftfreeslottime<0)
        {
            leftfreeslottime = 0;
        }   

        return (int)leftfreeslottime;
    }

}
