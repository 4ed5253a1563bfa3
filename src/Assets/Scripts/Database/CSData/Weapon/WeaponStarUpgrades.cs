/*
 * Holds one weapon star step from FromId to ToId, with its Fragment count.
 */
using UnityEngine;
/// <summary>
/// 武器升星资料
/// </summary>
public class WeaponStarUpgrades : Data
{
    [CsvColumn]
    public int FromId { get; set; }

    [CsvColumn]
    public int ToId { get; set; }

    [CsvColumn]
    public int Fragment { get; set; }
}
