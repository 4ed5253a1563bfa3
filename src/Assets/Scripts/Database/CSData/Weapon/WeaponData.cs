/*
 * Holds a full weapon row, adding to WeaponSimpleData the upgrade source ID, quality, display
 * order, and a flag for firing by animation. It also adds the equip sound, display rate and
 * feature text, fragment total, default and maximum stars, and a description. No validation or
 * derived values are added here.
 */
using UnityEngine;
/// <summary>
/// 武器详细资料。这系列表格里的Id不能超过32767
/// </summary>
public class WeaponData : WeaponSimpleData
{
    public WeaponData()
        : base()
    {

    }

    /// <summary>
    /// 武器升级源自（可用0表示没有这功能）
    /// </summary>
    [CsvColumn]
    public int UpgradeFromId { get; set; }

    [CsvColumn]
    public int Quality { get; set; }

    [CsvColumn]
    public int DisplayIndex { get; set; }

    [CsvColumn]
    public bool TriggerFireByAnimation { get; set; }

    /// <summary>
    /// 装备任意武器后都播放的音效
    /// </summary>
    [CsvColumn]
    public string EquipSoundPath { get; set; }

    [CsvColumn]
    public float DisplayRate { get; set; }

    [CsvColumn]
    public string DisplayFeature { get; set; }

    [CsvColumn]
    public int FragmentTotal { get; set; }

    [CsvColumn]
    public int DefaultStar { get; set; }

    [CsvColumn]
    public int MaxStar { get; set; }

    /// <summary>
    /// 枪械介绍文本
    /// </summary>
    [CsvColumn]
    public string WeaponDescribe { get; set; }

}
