/*
 * Holds the core weapon values read from a table: weapon, attack and animation kinds, ammo,
 * cooldown, ranges, freeze time, a Knockback spec string and piercing. It also holds bullet speed,
 * range and offset, plus prefab and sound names. Four computed properties turn the bare prefab
 * names into resource paths by putting a folder in front. The two fire-effect paths return
 * string.Empty when their name is unset rather than returning a path with only a folder.
 * WeaponData extends this class.
 */
using UnityEngine;
/// <summary>
/// 武器简要资料(NEW)。这系列表格里的Id不能超过32767
/// </summary>
public class WeaponSimpleData : Data
{
    public WeaponSimpleData()
        : base()
    {

    }

    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public string Name { get; set; }

    [CsvColumn]
    public int WeaponType { get; set; }

    /// <summary>
    /// 攻击类型
    /// </summary>
    [CsvColumn]
    public int AttackType { get; set; }

    /// <summary>
    /// 是否是单发枪械
    /// </summary>
    [CsvColumn]
    public int AnimType { get; set; }

    /// <summary>
    /// 装弾上限
    /// </summary>
    [CsvColumn]
    public int AmmoCapacity { get; set; }

    /// <summary>
    /// 攻击硬直
    /// </summary>
    [CsvColumn]
    public float Cooldown { get; set; }

    /// <summary>
    /// 攻击范围 X
    /// </summary>
    [CsvColumn]
    public float RangeX { get; set; }

    /// <summary>
    /// 攻击范围 Y
    /// </summary>
    [CsvColumn]
    public float RangeY { get; set; }

    /// <summary>
    /// 冻结时间
    /// </summary>
    [CsvColumn]
    public float FreezingTime { get; set; }

    /// <summary>
    /// 击飞效果 次数  方向  距离   速度  fliter  从前往后
    /// </summary>
    [CsvColumn]
    public string Knockback { get; set; }

    /// <summary>
    /// 是否穿透
    /// </summary>
    [CsvColumn]
    public float Piercing { get; set; }

    [CsvColumn]
    public string PrefabName { get; set; }

    [CsvColumn]
    public string FirePrefabName { get; set; }

    [CsvColumn]
    public string BreakFirePrefabName { get; set; }

    [CsvColumn]
    public float BulletsSpeed { get; set; }

    [CsvColumn]
    public float BulletsMaxRange { get; set; }

    [CsvColumn]
    public float BulletYOffset { get; set; }

    [CsvColumn]
    public string BulletPrefab { get; set; }

    /// <summary>
    /// 声音
    /// </summary>
    [CsvColumn]
    public string FireSoundPath { get; set; }
    [CsvColumn]
    public string HitSoundPath { get; set; }

    /// <summary>
    /// 每次攻击都出现的闪光
    /// </summary>
    [CsvColumn]
    public string BulletLinePrefab { get; set; }
    [CsvColumn]
    public string HitEffectPrefab { get; set; }
    [CsvColumn]
    public string OutOfAmmoSoundPath { get; set; }
    [CsvColumn]
    public float BreakTime { get; set; }

    /// <summary>
    /// 外显资料
    /// </summary>
    public string IconPrefab
    {
        get
        {
            // For example, PrefabName "G1" gives "Prefab/Weapons/NewWeaponUI/G1", and PrefabPath
            // gives "Prefab/Weapons/NewWeapon/G1". The icon and the model therefore need the same
            // name in the two folders.
            return "Prefab/Weapons/NewWeaponUI/" + PrefabName;
        }
    }

    public string PrefabPath
    {
        get
        {
            return "Prefab/Weapons/NewWeapon/" + PrefabName;
        }
    }

    public string FirePrefabNamePath
    {
        get
        {
            // A null or empty FirePrefabName yields string.Empty, so an unset name never turns
            // into the bare "Prefab/Weapons/GunFire/" folder path.
            if (string.IsNullOrEmpty(FirePrefabName))
            {
                return string.Empty;
            }
            else
            {
                return "Prefab/Weapons/GunFire/" + FirePrefabName;
            }
        }
    }

    public string BreakFirePrefabNamePath
    {
        get
        {
            // The same empty-name rule applies to the break effect, which lives under the
            // BreakZhuiJi folder.
            if (string.IsNullOrEmpty(BreakFirePrefabName))
            {
                return string.Empty;
            }
            else
            {
                return "Prefab/Weapons/BreakZhuiJi/" + BreakFirePrefabName;
            }
        }
    }
}
