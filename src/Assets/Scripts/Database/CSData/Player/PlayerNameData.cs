/*
 * Holds one name string tagged with an integer Type.
 */
using UnityEngine;

public class PlayerNameData : Data
{
    [CsvColumn]
    public int Type { get; set; }

    [CsvColumn]
    public string Name { get; set; }
}
