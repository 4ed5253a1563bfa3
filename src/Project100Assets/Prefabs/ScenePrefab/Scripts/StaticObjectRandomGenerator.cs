/*
 * A scenery layer that spawns random prefabs ahead of the camera instead of fixed rows. Start
 * loads the settings for its TYPE from the level's street data and spawns a first batch. Update
 * scrolls through the base class and calls GenerateOne whenever a frontier that follows the camera
 * passes the last spawn. Near the end of boss levels it swaps "Foreground" prefabs for boss
 * variants.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticObjectRandomGenerator : StaticObjectGenerator
{
    public List<string> prefabs;

    public float maxSpacing;
    public float initX;
    public int initGenerates;

    //Sprite edge
    public float minY;
    public float maxY;

    private float _lastX;
    private float _heroMaxX;


    private bool isBossScene = false;
    protected override void Start()
    {
        List<StreetData> tem_Street = new List<StreetData>();
        foreach (StreetData data in DataManager.StreetDatas.Objects)
        {
            if (data.StreetId == BattleScene.Instance.levelData.StreetId && data.Type == TYPE)
            {
                tem_Street.Add(data);
            }
        }
        prefabs = new List<string>();
        foreach (StreetData data in tem_Street)
        {
            prefabs.Add(data.Prefab);

            // Spacing, range and speed come from the last matching row, while prefabs are
            // collected from all of them.
            minSpacing = data.MinSpacing;
            maxSpacing = data.MaxSpacing;
            initX = data.InitX;
            initGenerates = data.InitGenerates;
            minY = data.MinY;
            maxY = data.MaxY;
            moveSpeed = data.MoveSpeed;
            moveSpeedY = data.MoveSpeedY;
        }
        _lastX = initX;
        for (int i = 0; i < initGenerates; i++)
        {
            GenerateOne();
        }
    }

    /// <summary>
    /// Replaces each prefab name containing "Foreground" with that name plus "_Boss"; the flag is
    /// set only if one was replaced, so the check can run again.
    /// </summary>
    void ChangeToBossScene()
    {
        List<string> removedList = new List<string>();
        foreach (string str in prefabs)
        {
            if (str.Contains("Foreground"))
            {
                removedList.Add(str);
            }
        }

        foreach (string str in removedList)
        {
            prefabs.Remove(str);
            prefabs.Add(str + "_Boss");
            isBossScene = true;
        }
    }

    public void GenerateOne()
    {
        string prefab = prefabs[Random.Range(0, prefabs.Count)];
        GameObject instance = PoolManager.Instance.BorrowResource(prefab);
        instance.transform.parent = transform;
        // Example: last x 10 with spacing 2 to 4 places the new object between 12 and 14.
        float x = _lastX + Random.Range(minSpacing, maxSpacing);
        instance.transform.localPosition = new Vector3(x, Random.Range(minY, maxY), x * -0.01f);
        _lastX = x;

    }


    protected override void Update()
    {
        base.Update();

        if (CameraManager.Instance.transform.position.x + 4 > _heroMaxX)
        {
            // The frontier trails camera x plus 4 but moves at most minSpacing a frame, so a
            // camera jump spawns objects over several frames.
            if (CameraManager.Instance.transform.position.x + 4 - _heroMaxX > minSpacing)
            {
                _heroMaxX += minSpacing;
            }
            else
            {
                _heroMaxX = CameraManager.Instance.transform.position.x + 4;
            }

            if (_heroMaxX > _lastX + CameraManager.Instance.transform.position.x * moveSpeed - minSpacing)
            {
                if (BattleScene.Instance.levelData.QuestObjectiveType.Equals("Boss"))
                {
                    int[] nums = Util.GetIntArrayFromString(BattleScene.Instance.levelData.CameraRangeX, ',');
                    // Uses the second-to-last CameraRangeX value; "0,40,80,120" gives 80.
                    if (nums.Length >= 2 && _lastX + maxSpacing >= nums[nums.Length - 2] && !isBossScene)
                    {
                        ChangeToBossScene();
                    }
                }

                GenerateOne();
            }
        }
    }
}
