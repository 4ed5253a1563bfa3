/*
 * Holds one row of per-star hero values: an Id, fixed growth amounts for life, armor, move speed,
 * damage and overall, the base stat values, and Display-prefixed values. All numbers are floats.
 * Nothing is derived or validated here, because Check is not overridden.
 */
using UnityEngine;
/// <summary>
/// 角色星级资料
/// </summary>
public class HeroStarData : Data
{
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public float LifeFixedGrowth { get; set; }

    [CsvColumn]
    public float ArmorFixedGrowth { get; set; }

    [CsvColumn]
    public float MoveSpeedFixedGrowth { get; set; }

    [CsvColumn]
    public float DamageFixedGrowth { get; set; }

    [CsvColumn]
    public float OverallFixedGrowth { get; set; }

    [CsvColumn]
    public float Life { get; set; }

    [CsvColumn]
    public float Armor { get; set; }

    [CsvColumn]
    public float MoveSpeed { get; set; }

    [CsvColumn]
    public float Damage { get; set; }

    [CsvColumn]
    public float DisplayHealth { get; set; }

    [CsvColumn]
    public float DisplayArmor { get; set; }

    [CsvColumn]
    public float DisplaySpeed { get; set; }

    [CsvColumn]
    public float DisplayDamage { get; set; }

    [CsvColumn]
    public float DisplayOverall { get; set; }
}
