/*
 * Lays out one map zone by placing its level markers and a zone background, once per instance. It
 * can also scroll the enclosing panel to this zone.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneItem : MonoBehaviour
{
    public int ZoneID;
    public bool isInit;

    void Awake()
    {
        isInit = false;
    }

    public void Init(int _ZoneID, List<LevelData> _levels,Level_Type levelType) {
        // Init runs only once per instance; isInit is reset only in Awake.
        if (isInit)
        {
            return;
        }
        ZoneID = _ZoneID;
        this.name = ZoneID.ToString();
        transform.DestroyAllChild();
        // Zones sit 666 units apart, so zone 3 is at x = 1332.
        transform.localPosition = new Vector3((ZoneID - 1) * 666, 0, 0);

        foreach (var item in _levels)
        {
            // The marker prefab is chosen by a suffix taken from the level's objective type.
            string effectPath = PoolManager.Map_TargetEffectFilePath + "_" + item.QuestObjectiveType;
            Transform map = PoolManager.Instance.BorrowResource(effectPath).transform;
            map.name = item.Id.ToString();
            transform.AttachChild(map, true);
            map.localPosition = new Vector3(item.StreetLocX, item.StreetLocY);
            map.GetComponent<StreetItem>().Init(item.Id);
        }
        // Backgrounds alternate by zone parity: zone 3 uses map1 and zone 4 uses map0, with
        // mapHard variants for hard levels.
        string bgpath = "Prefab/Scene/Map/map" + ZoneID % 2;
        if (levelType == Level_Type.Level_hard)
        {
            bgpath = "Prefab/Scene/Map/mapHard" + ZoneID % 2;
        }

        Transform mapbg = PoolManager.Instance.BorrowResource(bgpath).transform;
        transform.AttachChild(mapbg, true);
        mapbg.localPosition = Vector3.zero;


        isInit = true;
    }


    public void ScrallToThis() {
        UIPanel this_panel = Util.GetPanel(this.gameObject);
        if (this_panel != null)
        {
            // Moves the panel to minus this zone's x, so the zone lines up at the panel origin.
            SpringPanel.Begin(this_panel.cachedGameObject, new Vector3(this.transform.localPosition.x * -1, 0, 0), 6);
        }
    }
}
