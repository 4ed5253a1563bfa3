/*
 * Defines one state: an Id, a display name, a ClassName string and a StateTime duration. It also
 * carries five free-form parameters, Param1 to Param5, which are kept as unparsed strings, so
 * whoever reads them must convert them.
 */
using UnityEngine;
public class StateData : Data
{
    public StateData()
        : base()
    {

    }

    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// 状态名，用于状态的展示
    /// </summary>
    [CsvColumn]
    public string StateName { get; set; }

    /// <summary>
    /// 类名，用于定位状态逻辑
    /// </summary>
    [CsvColumn]
    public string ClassName { get; set; }

    /// <summary>
    /// 状态的持续时间
    /// </summary>
    [CsvColumn]
    public float StateTime { get; set; }

    [CsvColumn]
    public string Param1 { get; set; }

    [CsvColumn]
    public string Param2 { get; set; }

    [CsvColumn]
    public string Param3 { get; set; }

    [CsvColumn]
    public string Param4 { get; set; }

    [CsvColumn]
    public string Param5 { get; set; }
}
