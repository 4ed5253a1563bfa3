/*
 * Holds one hero star step from FromId to ToId, with its Fragment count.
 */
using UnityEngine;
/// <summary>
/// 角色升星资料
/// </summary>
public class HeroStarUprades : Data
{
    [CsvColumn]
    public int FromId { get; set; }

    [CsvColumn]
    public int ToId { get; set; }

    [CsvColumn]
    public int Fragment { get; set; }
}
