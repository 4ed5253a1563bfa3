/*
 * Holds one row of per-star weapon values: fixed growth amounts for damage, rate, ammo and
 * overall, the base values, and display values. All fields are floats, including ammo. Check is
 * not overridden.
 */
using UnityEngine;
/// <summary>
/// 武器升星资料
/// </summary>
public class WeaponStarData : Data
{
    public WeaponStarData()
        : base()
    {

    }

    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public float DamageFixedGrowth { get; set; }

    [CsvColumn]
    public float RateFixedGrowth { get; set; }

    [CsvColumn]
    public float AmmoFixedGrowth { get; set; }

    [CsvColumn]
    public float OverallFixedGrowth { get; set; }

    [CsvColumn]
    public float Damage { get; set; }

    /// <summary>
    /// 过渡资料，和策划对过。攻击速度和射速赞不一致。这里统一到设定上
    /// </summary>
    [CsvColumn]
    public float Rate { get; set; }

    [CsvColumn]
    public float Ammo { get; set; }

    [CsvColumn]
    public float DisplayOverall { get; set; }

    [CsvColumn]
    public float DisplayDamage { get; set; }

    [CsvColumn]
    public float DisplayRate { get; set; }

    [CsvColumn]
    public float DisplayAmmo { get; set; }

}
