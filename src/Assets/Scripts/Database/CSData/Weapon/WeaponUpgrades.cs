/*
 * Holds one weapon level step with Gold and Gems amounts, a damage range, display figures and an
 * inherit fraction.
 */
using UnityEngine;
/// <summary>
/// 武器升级资料
/// </summary>
public class WeaponUpgrades : Data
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
    public float DamageMin { get; set; }

    [CsvColumn]
    public float DamageMax { get; set; }

    /// <summary>
    /// 由武器模块的显示伤害（已简化）
    /// </summary>
    public float Damage
    {
        get
        {
            // Each read draws a fresh value from UnityEngine.Random.Range for floats, which
            // includes both ends, so two reads usually differ. For example, a minimum of 10 and a
            // maximum of 20 can give any float from 10 to 20.
            return Random.Range(DamageMin, DamageMax);
        }
    }

    [CsvColumn]
    public int DisplayAttack { get; set; }

    [CsvColumn]
    public int DisplayOverall { get; set; }

    /// <summary>
    /// 选择继承的话，上一把武器的等级有百分之几能继承到
    /// </summary>
    [CsvColumn]
    public float InheritGold { get; set; }
}
