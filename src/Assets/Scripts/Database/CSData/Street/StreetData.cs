using UnityEngine;
/// <summary>
/// 街景生成规则
/// </summary>
public class StreetData : Data
{
    /// <summary>
    /// Rows are grouped by StreetId, while Id indexes a single row. MinSpacing/MaxSpacing and
    /// MinY/MaxY are pairs of bounds stored as given. MoveSpeed and MoveSpeedY are the default X
    /// and Y speeds, and MoveSelf marks self-driven movement.
    /// </summary>
    public StreetData()
        : base()
    {

    }

    /// <summary>
    /// 街景索引
    /// </summary>
    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// 街景ID（关卡分类）后续可用做动态加载规则
    /// </summary>
    [CsvColumn]
    public int StreetId { get; set; }

    /// <summary>
    /// 不同的类型影响其他游戏流程段的控制机制
    /// </summary>
    [CsvColumn]
    public int Type { get; set; }

    /// <summary>
    /// 预设路径
    /// </summary>
    [CsvColumn]
    public string Prefab { get; set; }

    /// <summary>
    /// 生成间距
    /// </summary>
    [CsvColumn]
    public float MinSpacing { get; set; }

    /// <summary>
    /// 生成间距
    /// </summary>
    [CsvColumn]
    public float MaxSpacing { get; set; }

    /// <summary>
    /// 生成范围y
    /// </summary>
    [CsvColumn]
    public float MinY { get; set; }

    /// <summary>
    /// 生成范围y
    /// </summary>
    [CsvColumn]
    public float MaxY { get; set; }

    /// <summary>
    /// 战场运行起始X
    /// </summary>
    [CsvColumn]
    public float InitX { get; set; }

    /// <summary>
    /// 初始生成数量
    /// </summary>
    [CsvColumn]
    public int InitGenerates { get; set; }

    /// <summary>
    /// 默认移速x
    /// </summary>
    [CsvColumn]
    public float MoveSpeed { get; set; }

    /// <summary>
    /// 默认移速y
    /// </summary>
    [CsvColumn]
    public float MoveSpeedY { get; set; }

    /// <summary>
    /// 是否自主移动
    /// </summary>
    [CsvColumn]
    public bool MoveSelf { get; set; }
}
