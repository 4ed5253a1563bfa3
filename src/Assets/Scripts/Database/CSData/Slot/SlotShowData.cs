/*
 * Holds one slot-machine display entry keyed by Category, with an item Type, ExtraData and
 * Quality; no validation is done.
 */
using UnityEngine;
/// <summary>
/// 保存老虎机显示信息
/// </summary>
public class SlotShowData : Data
{
    public SlotShowData()
        : base()
    {

    }

    /// <summary>
    /// Key
    /// </summary>
    [CsvColumn]
    public int Category { get; set; }

    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public int ExtraData { get; set; }

    [CsvColumn]
    public int Quality { get; set; }
}
