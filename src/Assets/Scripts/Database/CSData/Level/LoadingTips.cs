using UnityEngine;

/// <summary>
/// 加载界面的提示文字表
/// </summary>
public class LoadingTips : Data
{
    /// <summary>
    /// This class declares a single column, and each row is one tip text.
    /// </summary>
    [CsvColumn]
    public string Tip { get; set; }
}
