using UnityEngine;
/// <summary>
/// 任务资料
/// </summary>
public class QuestData : Data
{
    public QuestData()
        : base()
    { }

    /// <summary>
    /// ObjectiveTarget is a float. ObjectiveParam is a string even when it holds a zombie ID or
    /// type. StatusTextFormat may use {Current} and {Target}; for example, "{Current}/{Target}"
    /// shows progress such as 3/10.
    /// </summary>
    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int RewardCoin { get; set; }

    /// <summary>
    /// 任务目标的种类
    /// </summary>
    [CsvColumn]
    public string ObjectiveType { get; set; }

    /// <summary>
    /// 任务目标的数量。
    /// </summary>
    [CsvColumn]
    public float ObjectiveTarget { get; set; }

    /// <summary>
    /// 任务需要的参数
    /// 可以为空，
    /// 如果需要参数，放置任务需要的参数ZombieId
    /// 目前可用
    /// 1 IncreaseType_KillZombieByID （参数：丧尸ID）
    /// 2 IncreaseType_KillZombieByType（参数：丧尸种类）
    /// </summary>
    [CsvColumn]
    public string ObjectiveParam { get; set; }

    /// <summary>
    /// 任务的状态显示文本格式
    /// 支持 {Current}, {Target}
    /// </summary>
    [CsvColumn]
    public string StatusTextFormat { get; set; }
}
