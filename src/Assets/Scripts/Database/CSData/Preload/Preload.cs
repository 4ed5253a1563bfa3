/*
 * Holds one preload entry: a prefab path for a scene, minimum level gates, and whether to destroy
 * it on scene change.
 */
using UnityEngine;

public class Preload : Data
{
    [CsvColumn]
    public string SceneName { get; set; }

    [CsvColumn]
    public string PrefabPath { get; set; }

    [CsvColumn]
    public int MinOpenLevel { get; set; }

    [CsvColumn]
    public int MinOpenHeroLevel { get; set; }

    [CsvColumn]
    public bool DestroyWhenSceneChange { get; set; }
}
