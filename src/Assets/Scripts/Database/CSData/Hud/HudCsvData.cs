using UnityEngine;
/// <summary>
/// UI表格，用于UI层级管理
/// </summary>
public class HudCsvData : Data
{
    public HudCsvData()
        : base()
    {

    }

    /// <summary>
    /// HudType and HudLevelType are read as plain strings, not enums, and their values are not
    /// checked here.
    /// </summary>
    [CsvColumn]
    public string HudType { get; set; }

    [CsvColumn]
    public string HudLevelType { get; set; }

    /// <summary>
    /// 层级大小
    /// </summary>
    [CsvColumn]
    public int Level { get; set; }

    /// <summary>
    /// MaskAlpha below is on a 0 to 255 scale per its note: 51 becomes 51/255 = 0.2, and 255 is
    /// fully opaque.
    /// </summary>
    [CsvColumn]
    public bool HasMask { get; set; }

    /// <summary>
    /// 用于计算maskAlpha.计算公式maskAlpha/255
    /// </summary>
    [CsvColumn]
    public float MaskAlpha { get; set; }

    /// <summary>
    /// 用于检测遮罩是否可以关闭
    /// </summary>
    [CsvColumn]
    public bool MaskClose { get; set; }

    /// <summary>
    /// 打开音效
    /// </summary>
    [CsvColumn]
    public string OpenSound { get; set; }

    /// <summary>
    /// 关闭音效
    /// </summary>
    [CsvColumn]
    public string CloseSound { get; set; }

    [CsvColumn]
    public int OpenLevel { get; set; }
}
