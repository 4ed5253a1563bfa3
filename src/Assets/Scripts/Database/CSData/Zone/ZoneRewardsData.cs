/*
 * Holds one zone reward row: the gems granted for a ZoneId at a star count and Type, with its own
 * row Id.
 */
using UnityEngine;
/// <summary>
/// 关卡地带奖励
/// </summary>
public class ZoneRewardsData : Data
{
    public ZoneRewardsData()
        : base()
    {

    }

    [CsvColumn]
    public int Id { get; set; }

    [CsvColumn]
    public int ZoneId { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public int Stars { get; set; }

    [CsvColumn]
    public int RewardGem { get; set; }
}
