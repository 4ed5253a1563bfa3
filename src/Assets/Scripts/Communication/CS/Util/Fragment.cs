/*
 * Counts the pieces collected toward one weapon or one hero; the type and base ID are fixed when
 * the object is built. Each add method accepts pieces only when two things hold: the holder's type
 * matches, and FragmentUtils.GetFragmentBaseID maps the piece ID to this holder's BaseID.
 * Otherwise it logs an error and leaves both counters as they were. Only the counter that matches
 * the type can grow, so the other stays at the zero set by the constructor. The class is marked
 * Serializable so Unity can serialize it.
 */
using UnityEngine;

/// <summary>
/// 碎片(先实现武器和英雄的碎片)
/// </summary>
[System.Serializable]
public class Fragment
{
    /// <summary>
    /// 碎片的类型
    /// </summary>
    public Fragment_Type Type;

    /// <summary>
    /// Weapon:权杖表ID
    /// Hero:英雄表ID
    /// </summary>
    public int BaseID;
    /// <summary>
    /// 英雄碎片的数量
    /// </summary>
    public int HeroFragmentNum;
    /// <summary>
    /// 武器碎片的数量
    /// </summary>
    public int WeaponFragmentNum;

	/// <summary>
	/// Both counters start at zero whatever the type; BaseID is not checked against any table here.
	/// </summary>
	public Fragment (Fragment_Type type,int baseID)
    {
        this.Type = type;
        this.BaseID = baseID;
        HeroFragmentNum = 0;
        WeaponFragmentNum = 0;
	}

    /// <summary>
    /// 加入武器碎片
    /// </summary>
    /// <param name="fragmentID">碎片ID</param>
    /// <param name="Amount">武器碎片数量</param>
    public void AddWeaponFragment(int fragmentID, int Amount)
    {
        if (Type.Equals(Fragment_Type.Weapon))
        {
            // The piece ID is mapped back to its owner's base ID before adding. For example, if
            // the holder has BaseID 5 and the piece maps to 7, an error is logged and the method
            // returns before the count changes.
            int baseId = FragmentUtils.GetFragmentBaseID(fragmentID);
            if (baseId != BaseID)
            {
                Debug.LogError("This is not this Weapon's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
                return;
            }

            this.WeaponFragmentNum += Amount;
        }
        else
        {
            Debug.LogError("This is not Weapon Fragment");
        }
    }

    /// <summary>
    /// 加入英雄碎片
    /// </summary>
    /// <param name="fragmentID">碎片ID</param>
    /// <param name="Amount">英雄碎片数量</param>
    public void AddHeroFragment(int fragmentID, int Amount)
    {
        if (Type.Equals(Fragment_Type.Hero))
        {
            // The same ownership check as for weapons, applied to hero pieces.
            int baseId = FragmentUtils.GetFragmentBaseID(fragmentID);
            if (baseId != BaseID)
            {
                Debug.LogError("This is not this Hero's Fragment:BaseID:" + BaseID + " fragmentID:" + fragmentID);
                return;
            }
            this.HeroFragmentNum += Amount;
        }
        else 
        {
            Debug.LogError("This is not Hero Fragment");
        }
    }
}
