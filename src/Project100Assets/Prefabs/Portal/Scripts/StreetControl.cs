/*
 * Builds the level's scrolling scenery under this object. If the level's street has StreetData
 * rows, Awake adds one StaticObjectRandomGenerator per distinct Type. Otherwise it calls
 * BuildStreet, which portals also use. BuildStreet gives each street a child root named by its
 * StreetId and fills it once with one StaticObjectGenerator per Type, fed with StaticStreetData
 * rows. It then hides or shows the roots again as the player switches streets.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SceneStreetDate
{
    /// <summary>
    /// Selects the street's data rows and names that street's root child.
    /// </summary>
    public int StreetId;
    /// <summary>
    /// Local x of the street root; the generators also get it to shift their camera-based
    /// scrolling.
    /// </summary>
    public float OffsetX;
}
public class StreetControl : MonoBehaviour {
    public static StreetControl Instance;
    /// <summary>
    /// StreetId of the previously shown root, -1 before any switch.
    /// </summary>
    public int lastIndex;
    public int currIndex;
    public List<Portal> AllPortal = new List<Portal>();
    public SceneStreetDate currSceneStreetDate;

    private List<StaticStreetData> StaticStreets = new List<StaticStreetData>();

    void Awake()
    {
        Instance = this;
        lastIndex = -1;
        currIndex = -1;
        // Removes existing children so that roots and generators are rebuilt from data.
        TransformExtension.DestroyAllChild(transform);

        LevelData data = DataManager.Levels.GetObject(GameRunningData.Instance.LevelId);

        List<StreetData> tem_Street = new List<StreetData>();

        foreach (StreetData _streetData in DataManager.StreetDatas.Objects)
        {
            if (_streetData.StreetId == data.StreetId)
            {
                tem_Street.Add(_streetData);
            }
        }
        if (tem_Street.Count > 0)
        {

            List<int> OnTypechecks = new List<int>();
            OnTypechecks.Clear();
            foreach (StreetData _streetData in tem_Street)
            {
                // Only the first row of each Type creates a generator; the random generator reads
                // every row of its Type itself.
                if (!OnTypechecks.Contains(_streetData.Type))
                {
                    OnTypechecks.Add(_streetData.Type);
                    GameObject _streetTempObj = new GameObject();
                    _streetTempObj.name = "street" + _streetData.Type;
                    _streetTempObj.transform.parent = this.transform;
                    StaticObjectRandomGenerator _staticStreetObj = _streetTempObj.AddComponent<StaticObjectRandomGenerator>();
                    _staticStreetObj.TYPE = _streetData.Type;
                }
            }
        }
        else
        {
            SceneStreetDate ssd = new SceneStreetDate();
            ssd.StreetId = data.StreetId;
            ssd.OffsetX = 0f;

            // Falls back to the static layout with no portal and a zero offset.
            BuildStreet(null, ssd);
        }
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    public void BuildStreet(Portal portal, SceneStreetDate sceneStreetDate)
    {
        currSceneStreetDate = sceneStreetDate;
        if (portal != null && !AllPortal.Contains(portal)) 
        {
            AllPortal.Add(portal); 
        }
        // Example: going from street 2 to 5 hides child "2" and shows or creates "5"; a lastIndex
        // of -1 finds no child.
        lastIndex = currIndex;
        currIndex = sceneStreetDate.StreetId;

        Transform lastRoot = transform.Find(lastIndex.ToString());

        if (lastRoot != null)
        {
            lastRoot.gameObject.SetActive(false);
        }
        Transform curRoot = transform.Find(currIndex.ToString());

        //创建新的root
        if (curRoot == null)
        {

            curRoot = new GameObject().transform;
            curRoot.name = currIndex.ToString();
            curRoot.parent = this.transform;
            curRoot.localPosition = new Vector3(sceneStreetDate.OffsetX, 0); 
        }
        else
        {
            //下次进入此场景
            curRoot.gameObject.SetActive(true);
            curRoot.localPosition = new Vector3(sceneStreetDate.OffsetX, 0); 
            // An existing root keeps its generators and spawned objects, so only its offset is
            // refreshed.
            return;
        }  

        //生成静态物体
        StaticStreets.Clear(); 
        foreach (StaticStreetData ssd in DataManager.StaticStreetData.Objects)
        {
            if (ssd.StreetId == sceneStreetDate.StreetId)
            {
                StaticStreets.Add(ssd);
            }
        }
        List<int> OnTypechecks = new List<int>();
        OnTypechecks.Clear();
        foreach (StaticStreetData _staticStreetData in StaticStreets)
        {
            StreetData _streetData = DataManager.StreetDatas.GetObject(_staticStreetData.StreetObjId);
            StaticObjectGenerator _generator = null;
            // Rows that share a Type go to one generator; later rows find the "street"+Type child
            // made for the first.
            if (!OnTypechecks.Contains(_streetData.Type))
            {
                OnTypechecks.Add(_streetData.Type);
                _generator = new GameObject() { name = "street" + _streetData.Type, transform = { parent = curRoot, localPosition = Vector3.zero } }.AddComponent<StaticObjectGenerator>();
                _generator.moveSpeed = _streetData.MoveSpeed;
                _generator.moveSpeedY = _streetData.MoveSpeedY;
                _generator.TYPE = _streetData.Type;
            }
            else
            {
                _generator = curRoot.FindChild("street" + _streetData.Type).GetComponent<StaticObjectGenerator>();
            }
            // Only queues the row; the generator spawns it in its Start.
            _generator.InitStreetData(_staticStreetData, sceneStreetDate.OffsetX);
        }
    }
}
