using UnityEngine;
/// <summary>
/// 玩家升级资料
/// </summary>
public class PlayerUpgradesData : Data
{
    public PlayerUpgradesData()
        : base()
    {

    }

    /// <summary>
    /// Each row covers one step from FromLevel to ToLevel along with its Experience value. The
    /// unlock reward uses UnLockType, ExtraData and Amount together.
    /// </summary>
    [CsvColumn]
    public int FromLevel { get; set; }

    [CsvColumn]
    public int ToLevel { get; set; }

    [CsvColumn]
    public int Experience { get; set; }

    /// <summary>
    /// 到达等级后解锁的标题
    /// </summary>
    [CsvColumn]
    public string UnLockTitle { get; set; }

    /// <summary>
    /// 玩家到达等级后解锁的奖励类型
    /// </summary>
    [CsvColumn]
    public int UnLockType { get; set; }

    /// <summary>
    /// 玩家到达等级后解锁的奖励需要的额外数据
    /// </summary>
    [CsvColumn]
    public int ExtraData { get; set; }

    /// <summary>
    /// 玩家到达等级后解锁的奖励的数量数据
    /// </summary>
    [CsvColumn]
    public int Amount { get; set; }

    /// <summary>
    /// 玩家到达等级后解锁的提示文本
    /// </summary>
    [CsvColumn]
    public string UnLockTips { get; set; }
}
