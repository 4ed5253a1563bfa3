/*
 * Holds one hero level step from FromId to ToId, with Gold and Gems amounts, move speed, damage
 * and life values, and display figures. Unlike HeroStarData, the Display fields here are ints, so
 * they cannot carry fractions.
 */
using UnityEngine;
/// <summary>
/// 英雄升级资料
/// </summary>
public class HeroUpgrades : Data
{
    [CsvColumn]
    public int FromId { get; set; }

    [CsvColumn]
    public int ToId { get; set; }

    [CsvColumn]
    public int Gold { get; set; }

    [CsvColumn]
    public int Gems { get; set; }

    [CsvColumn]
    public float MoveSpeed { get; set; }

    [CsvColumn]
    public int Damage { get; set; }

    [CsvColumn]
    public float LifeMax { get; set; }

    [CsvColumn]
    public int DisplayHealth { get; set; }

    [CsvColumn]
    public int DisplaySpeed { get; set; }

    [CsvColumn]
    public int DisplayArmor { get; set; }

    [CsvColumn]
    public int DisplayDamage { get; set; }

    [CsvColumn]
    public int DisplayOverall { get; set; }
}
