/*
 * Holds one slot-machine prize row with a type, an ExtraData ID, an amount, a probability and a
 * quality. Name and LeftNum carry no [CsvColumn] tag. Check casts Type to Item_Type and validates
 * ExtraData against the weapon or hero lookup that matches that type.
 */
using UnityEngine;
using System;
/// <summary>
/// 保存老虎机配置信息
/// </summary>
public class SlotData : Data
{
    public SlotData()
        : base()
    {

    }

    /// <summary>
    /// 英雄或枪等的名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 剩余的数量
    /// </summary>
    public int LeftNum { get; set; }

    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    /// <summary>
    /// 英雄ID或武器ID
    /// </summary>
    [CsvColumn]
    public int ExtraData { get; set; }

    [CsvColumn]
    public int Amount { get; set; }

    [CsvColumn]
    public float Probability { get; set; }

    [CsvColumn]
    public int Quality { get; set; }

    public override bool Check()
    {
        // Weapon and Character entries are checked with flag false, and the fragment types with
        // true. Any other Item_Type, or a Type value outside the enum, falls to default and
        // passes. For example, a CharacterFragment row whose ExtraData names no known hero makes
        // CheckHero return false, so the row fails.
        switch ((Item_Type)Type)
        {
            case Item_Type.Weapon:
                if (!CheckData.CheckWeapon(ExtraData, false))
                {
                    return false;
                }
                break;
            case Item_Type.WeaponFragment:
                if (!CheckData.CheckWeapon(ExtraData, true))
                {
                    return false;
                }
                break;
            case Item_Type.Character:
                if (!CheckData.CheckHero(ExtraData, false))
                {
                    return false;
                }
                break;
            case Item_Type.CharacterFragment:
                if (!CheckData.CheckHero(ExtraData, true))
                {
                    return false;
                }
                break;
            default:
                break;
        }
        return true;
    }
}
