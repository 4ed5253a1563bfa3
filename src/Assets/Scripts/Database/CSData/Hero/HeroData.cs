/*
 * Holds one hero row, extending CharacterData with display order, quality, star range, fragment
 * total, a preferred weapon and its bonus, text, and voice clip names. The resource-path
 * properties each build a path by putting a folder in front of PrefabName. UIPrefabPath picks a
 * separate folder only for the ZhuJue character type. Check passes the favorite weapon ID to
 * CheckData.CheckWeapon and fails the row if that lookup fails.
 */
using UnityEngine;
/// <summary>
/// 角色资料
/// </summary>
public class HeroData : CharacterData
{
    public HeroData()
        : base()
    {

    }

    [CsvColumn]
    public int DisplayIndex { get; set; }

    [CsvColumn]
    public int Quality { get; set; }

    [CsvColumn]
    public string PrefabName { get; set; }

    [CsvColumn]
    public float RollSpeedScaleCorrection { get; set; }

    [CsvColumn]
    public float RollCoolDown { get; set; }

    [CsvColumn]
    public int DefaultStar { get; set; }

    [CsvColumn]
    public int MaxStar { get; set; }

    [CsvColumn]
    public int FragmentTotal { get; set; }

    /// <summary>
    /// 武器偏好
    /// </summary>
    [CsvColumn]
    public int FavoriteWeaponID { get; set; }

    /// <summary>
    /// 武器偏好增益
    /// </summary>
    [CsvColumn]
    public float WeaponBuff { get; set; }

    [CsvColumn]
    public string HeroText { get; set; }

    [CsvColumn]
    public string SkillText { get; set; }

    [CsvColumn]
    public string PartnerPos { get; set; }

    #region 配音
    /// <summary>
    /// 英雄选择音效
    /// </summary>
    [CsvColumn]
    public string ShowClickSounds { get; set; }

    /// <summary>
    /// 战前配音
    /// </summary>
    [CsvColumn]
    public string SetBattleSound { get; set; }

    /// <summary>
    /// 战斗结算页-胜利配音
    /// </summary>
    [CsvColumn]
    public string BattleWinSound { get; set; }

    /// <summary>
    /// 战斗-战吼配音
    /// </summary>
    [CsvColumn]
    public string Skill1Sound { get; set; }

    /// <summary>
    /// 战斗-正常攻击配音
    /// </summary>
    [CsvColumn]
    public string Skill2Sound { get; set; }
    #endregion

    /// <summary>
    /// For example, PrefabName "A" gives "Prefab/Character/Head/A"; PrefabPath for the same name
    /// gives "Prefab/Character/A".
    /// </summary>
    public string PrefabHeadPath
    {
        get
        {
            return "Prefab/Character/Head/" + PrefabName;
        }
    }

    public string PrefabPath
    {
        get
        {
            return "Prefab/Character/" + PrefabName;
        }
    }

    /// <summary>
    /// Type comes from CharacterData and is compared as an int against the CharacterType cast.
    /// ZhuJue gets "Prefab/Character/UIPrefab/" plus the name, while every other type reuses
    /// PrefabPath, so its UI and scene prefabs are the same asset.
    /// </summary>
    public string UIPrefabPath
    {
        get
        {
            // 伙伴界面的路径和正常的不一样。
            if (Type == (int)CharacterType.ZhuJue)
            {
                return "Prefab/Character/UIPrefab/" + PrefabName;
            }
            else
            {
                return PrefabPath;
            }
        }
    }

    /// <summary>
    /// 商店图标放于Prefab/Shop/HeroGift目录下 
    /// </summary>
    public string PrefabShopIconPath
    {
        get
        {
            // The path actually returned lies under Prefab/Character/Shop/, built from the same
            // PrefabName as the other paths.
            return "Prefab/Character/Shop/" + PrefabName;
        }
    }

    /// <summary>
    /// 老虎机图标放于Prefab/Slot/HeroSlot目录下 
    /// </summary>
    public string PrefabSlotIconPath
    {
        get
        {
            // The returned path lies under Prefab/Character/Slot/.
            return "Prefab/Character/Slot/" + PrefabName;
        }
    }

    /// <summary>
    /// 领取奖励奖盘图标放于Prefab/GiftBox/Gift/HeroHead目录下
    /// </summary>
    public string PrefabGiftIconPath
    {
        get
        {
            // The returned path lies under Prefab/Character/Gift/.
            return "Prefab/Character/Gift/" + PrefabName;
        }
    }

    public override bool Check()
    {
        // The flag passed here is false, the same flag SlotData.Check uses for whole-weapon
        // entries; fragment entries use true.
        if (!CheckData.CheckWeapon(FavoriteWeaponID, false))
        {
            return false;
        }
        return true;
    }
}
