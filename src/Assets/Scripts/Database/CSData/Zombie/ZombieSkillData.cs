using UnityEngine;
/// <summary>
/// 丧尸技能资料。目前用来记录BOSS猛击表格，之前的ZombieData表格里面加BOSS猛击的参数太尴尬了
/// </summary>
public class ZombieSkillData : Data
{
    /// <summary>
    /// Param1 and Param2 have no fixed meaning here; each Name decides how they are read.
    /// </summary>
    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// 用来标记是丧尸技能
    /// 目前只有 SmashGround = 猛击地面
    /// </summary>
    [CsvColumn]
    public string Name { get; set; }

    /// <summary>
    /// 参数1
    /// 临时使用战斗模块的，可进行更动
    /// 猛击战斗模块的参数是地震伤害
    /// </summary>
    [CsvColumn]
    public float Param1 { get; set; }

    /// <summary>
    /// 参数2
    /// 临时使用战斗模块的，可进行更动
    /// 猛击战斗模块的参数是地震延迟
    /// </summary>
    [CsvColumn]
    public float Param2 { get; set; }
}
