/*
 * Maps each VIP level flag to its save key and reads the saved count for that level, with 0 as the
 * default when none is stored.
 */
using UnityEngine;
using LitJson;

public class VipControler
{
    public VipControler()
    {

    }
    private static VipControler m_pIns = null;
    public static VipControler Instance
    {
        get
        {
            if (m_pIns == null)
            {
                m_pIns = new VipControler();
            }
            return m_pIns;
        }
        set
        {
            m_pIns = value;
        }
    }

    public int GetVIPLeft(VIPFLAG vipflag)
    {
        string flag = GetSaveKey(vipflag);
        return GameRunningData.LoadData(flag, 0);
    }

    /// <summary>
    /// VIP1, VIP2, VIP3 and VIP4 get their matching key, and any other flag value falls back to the
    /// VIP1 key.
    /// </summary>
    public string GetSaveKey(VIPFLAG vipflag)
    {
        string flag = Pref_Key.VIP1.ToString();
        switch (vipflag)
        {
            case VIPFLAG.VIP1:
               flag = Pref_Key.VIP1.ToString();
                break;
            case VIPFLAG.VIP2:
               flag = Pref_Key.VIP2.ToString();
                break;
            case VIPFLAG.VIP3:
                flag = Pref_Key.VIP3.ToString();
                break;
            case VIPFLAG.VIP4:
                flag = Pref_Key.VIP4.ToString();
                break;
        }
        return flag;
    }
}
