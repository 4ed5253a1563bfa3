using UnityEngine;
/// <summary>
/// There is one row per level, keyed by Id. The two name properties carry no CsvColumn and are
/// built from ZoneId, StreetIndex and StreetName.
/// </summary>
public class LevelData : Data
{
    public LevelData()
        : base()
    {

    }

    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// 关卡类型 0普通关卡 1高难关卡 2无尽关卡 3：孵化所
    /// </summary>
    [CsvColumn]
    public int Type { get; set; }

    /// <summary>
    /// 机甲关卡
    /// </summary>
    [CsvColumn]
    public bool IsMechLevel { get; set; }

    /// <summary>
    /// 地带名
    /// </summary>
    [CsvColumn]
    public string ZoneName { get; set; }

    /// <summary>
    /// 地带号
    /// </summary>
    [CsvColumn]
    public int ZoneId { get; set; }

    /// <summary>
    /// 街道名
    /// </summary>
    [CsvColumn]
    public string StreetName { get; set; }

    /// <summary>
    /// 街道索引
    /// </summary>
    [CsvColumn]
    public int StreetIndex { get; set; }


    /// <summary>
    /// 全名：地带号-街道号 街道名
    /// </summary>
    public string FullStreetName
    {
        get
        {
            // With ZoneId 2, StreetIndex 5 and StreetName "Dock" this gives "2-5 Dock". A null
            // StreetName concatenates as empty and leaves "2-5 ".
            return ZoneId + "-" + StreetIndex + " " + StreetName;
        }
    }

    /// <summary>
    /// 地带号-街道号
    /// </summary>
    public string ZoneId_Index
    {
        get
        {
            // Same prefix as FullStreetName without the name, so "2-5" in that example.
            return ZoneId + "-" + StreetIndex;
        }
    }

    /// <summary>
    /// 货车X坐标
    /// </summary>
    [CsvColumn]
    public float StreetLocX { get; set; }

    /// <summary>
    /// 货车Y坐标
    /// </summary>
    [CsvColumn]
    public float StreetLocY { get; set; }

    /// <summary>
    /// StreetId is separate from StreetIndex, and only StreetIndex takes part in the display names
    /// above.
    /// </summary>
    [CsvColumn]
    public int StreetId { get; set; }

    [CsvColumn]
    public float StartX { get; set; }

    [CsvColumn]
    public float MoveRangeYMin { get; set; }

    [CsvColumn]
    public float MoveRangeYMax { get; set; }

    /// <summary>
    /// 任务目标种类
    /// </summary>
    [CsvColumn]
    public string QuestObjectiveType { get; set; }

    /// <summary>
    /// 任务数量
    /// </summary>
    [CsvColumn]
    public float QuestObjectiveTarget { get; set; }

    /// <summary>
    /// 任务参数
    /// </summary>
    [CsvColumn]
    public float QuestObjectiveParam { get; set; }

    /// <summary>
    /// 结算页显示的击杀数量 如果为 -1 则使用 QuestObjectiveTarget
    /// </summary>
    [CsvColumn]
    public string StageQuestObjectiveTarget { get; set; }

    /// <summary>
    /// 关卡获得
    /// </summary>
    [CsvColumn]
    public float ScoreLife { get; set; }

    /// <summary>
    /// ScoreCombo is an int, while ScoreLife is a float.
    /// </summary>
    [CsvColumn]
    public int ScoreCombo { get; set; }

    //难度系数
    [CsvColumn]
    public float DamageScale { get; set; }
    [CsvColumn]
    public float LifeScale { get; set; }
    [CsvColumn]
    public float SpeedScale { get; set; }

    //镜头范围
    [CsvColumn]
    public string CameraRangeX { get; set; }

    [CsvColumn]
    public int OpenLevel { get; set; }


    [CsvColumn]
    public string LevelTips { get; set; }

    [CsvColumn]
    public int RecommendedFighting { get; set; }

    [CsvColumn]
    public int RecommendAttribute { get; set; }

    [CsvColumn]
    public float FighterBombDamage { get; set; }

    /// <summary>
    /// Level rows are never rejected, because no column is validated here.
    /// </summary>
    public override bool Check()
    {

        return true;
    }
}
