/*
 * Places and scrolls one layer of scenery. Start spawns the rows queued by InitStreetData from the
 * pool. Update then moves the whole layer each frame from the camera position, either as parallax
 * or, when moveSelf is set, as a loop that steps back every minSpacing.
 */
using System.Collections.Generic;
using UnityEngine;

public class StaticObjectGenerator : MonoBehaviour
{
    public float minSpacing;                // 这个代表此 实体生成随机位置最小的间距
    public float moveSpeed;                 // 移动速度，X正方向
    public float moveSpeedY;                // 移动速度，Y正方向
    public float OffsetX;
    public int TYPE;
    public bool moveSelf;                   // 是否按照最小生成间距自己生成运动
    private float deltaOnceMove;            // 通过计算每次移动的距离判断是否达到了最小生成间距

    private List<StaticStreetData> staticStreetDatas = new List<StaticStreetData>();
    private List<GameObject> streetObjs = new List<GameObject>();

    protected virtual void Start()
    {
        StaticGenrate();
    }
    public void InitStreetData(StaticStreetData _staticData,float _offsetx)
    {
        OffsetX = _offsetx;
        // Must run before Start, because Start spawns only the rows queued by then.
        staticStreetDatas.Add(_staticData);
    }

    #region 静态类生成
    /// <summary>
    /// 普通类静态类的生成
    /// </summary>
    public void StaticGenrate()
    {
        if (MockFights.Instance != null) return;
        for (int i = 0; i < staticStreetDatas.Count; i++)
        {
            StreetData _staticStreetData = DataManager.StreetDatas.GetObject(staticStreetDatas[i].StreetObjId);
            GameObject _temp = PoolManager.Instance.BorrowResource(_staticStreetData.Prefab);
            _temp.transform.parent = transform;
            // z is -0.01 times x, so SpawnX 30 gives z -0.3.
            _temp.transform.localPosition = new UnityEngine.Vector3(staticStreetDatas[i].SpawnX, staticStreetDatas[i].SpawnY, staticStreetDatas[i].SpawnX * -0.01f);

            // The last row decides moveSelf and minSpacing for the whole layer.
            moveSelf = _staticStreetData.MoveSelf;
            minSpacing = _staticStreetData.MinSpacing;
            if (moveSelf)
            {
                streetObjs.Add(_temp);
            }
        }
    }
    #endregion


    protected virtual void Update()
    {
        // Parallax example: camera x 30, OffsetX 10 and moveSpeed 0.5 give a layer x of 10.
        float x = (CameraManager.Instance.transform.position.x - OffsetX) * moveSpeed;
        if (moveSelf)
        {
            x = transform.localPosition.x + moveSpeed;
            deltaOnceMove += moveSpeed;
            // Example: with moveSpeed 0.1 per frame and minSpacing 1, the layer moves for ten
            // frames, then is pulled back by the distance it covered.
            if (Mathf.Abs(deltaOnceMove) >= minSpacing)
            {
                x -= deltaOnceMove;
                deltaOnceMove = 0;
            }
        }
        transform.localPosition = new Vector3(x, -CameraManager.Instance.transform.position.y * moveSpeedY);
    }
}
