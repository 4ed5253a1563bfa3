/*
 * Holds the rewards for one LevelId: score, gold and experience. It also holds optional drops of
 * hero fragments, weapon fragments and lottery items, each with an amount and a probability, plus
 * a random gold amount. Check rejects the row when either fragment ID fails its CheckData lookup.
 */
using UnityEngine;
public class LevelRewardData : Data
{
    public LevelRewardData()
        : base()
    {

    }

    [CsvColumn]
    public int LevelId { get; set; }

    [CsvColumn]
    public int Score { get; set; }

    [CsvColumn]
    public int Gold { get; set; }

    [CsvColumn]
    public int Experience { get; set; }

    /// <summary>
    /// 英雄碎片ID
    /// </summary>
    [CsvColumn]
    public int LootHeroFragment { get; set; }

    [CsvColumn]
    public int LootHeroFragmentAmount { get; set; }

    [CsvColumn]
    public float LootHeroFragmentProbability { get; set; }

    /// <summary>
    /// 武器碎片ID
    /// </summary>
    [CsvColumn]
    public int LootWeaponFragment { get; set; }

    [CsvColumn]
    public int LootWeaponFragmentAmount { get; set; }

    [CsvColumn]
    public float LootWeaponFragmentProbability { get; set; }

    [CsvColumn]
    public int LootLotteryAmount { get; set; }

    [CsvColumn]
    public float LootLotteryProbability { get; set; }

    /// <summary>
    /// 关卡随机金币奖励
    /// </summary>
    [CsvColumn]
    public int LootGoldAmount { get; set; }

    public override bool Check()
    {
        // Both fragment IDs are checked with the flag true, the same flag SlotData uses for
        // fragment items. The hero check runs first, so if it fails the method returns before the
        // weapon ID is checked.
        if (!CheckData.CheckHero(LootHeroFragment, true))
        {
            return false;
        }

        if (!CheckData.CheckWeapon(LootWeaponFragment, true))
        {
            return false;
        }

        return true;
    }
}
