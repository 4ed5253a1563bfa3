using UnityEngine;
/// <summary>
/// 关卡突袭部队刷新表
/// </summary>
public class LevelSpawnerData : Data
{
    /// <summary>
    /// Each row configures one spawner for the map given by Level. NormalOrHard uses 0 for normal
    /// and 1 for hard.
    /// </summary>
    public LevelSpawnerData()
        : base()
    {

    }

    /// <summary>
    /// 关卡系统内部地图ID
    /// </summary>
    [CsvColumn]
    public int Level { get; set; }

    [CsvColumn]
    public int BaseLevel { get; set; }

    [CsvColumn]
    public int StageLevel { get; set; }

    /// <summary>
    /// 0 = 通常
    /// 1 = 高难
    /// </summary>
    [CsvColumn]
    public int NormalOrHard { get; set; }

    /// <summary>
    /// 物件的路径
    /// </summary>
    [CsvColumn]
    public string PrefabPath { get; set; }

    /// <summary>
    /// 如果为0就用PrefabPath的
    /// 不为0用ZombieId所指向的丧尸prefab
    /// 依此优先级
    /// </summary>
    [CsvColumn]
    public int ZombieId { get; set; }

    /// <summary>
    /// 攻击路线，忽略方向键的指针
    /// 默认 左方
    /// 小军起点在右边
    /// </summary>
    [CsvColumn]
    public string AttackMode { get; set; }

    /// <summary>
    /// Boss首个镜头起始出生点，只有最后一波有
    /// </summary>
    [CsvColumn]
    public float StartX { get; set; }

    /// <summary>
    /// Boss首个镜头起始y轴位置
    /// </summary>
    [CsvColumn]
    public float StartY { get; set; }

    /// <summary>
    /// Spawn运作后开始计算间隔的时间
    /// </summary>
    [CsvColumn]
    public float StartTime { get; set; }

    /// <summary>
    /// 下一个刷新和上一个刷新之间最少要间隔的秒数
    /// </summary>
    [CsvColumn]
    public float MinInterval { get; set; }

    [CsvColumn]
    public float MaxInterval { get; set; }

    /// <summary>
    /// 在X轴方向延伸多少米
    /// </summary>
    [CsvColumn]
    public float DistanceX { get; set; }

    /// <summary>
    /// 在Y轴方向延伸多少米。
    /// SpawnerY + DistaneY = 所需的Y值
    /// e.g. (-3.7)+3.7 = 0
    /// </summary>
    [CsvColumn]
    public float DistanceY { get; set; }

    /// <summary>
    /// 出生点X
    /// </summary>
    [CsvColumn]
    public float SpawnX { get; set; }

    /// <summary>
    /// 出生点Y
    /// </summary>
    [CsvColumn]
    public float SpawnY { get; set; }

    /// <summary>
    /// 名额
    /// 用于设定最大数量
    /// 如果是0，代表不会Prepare
    /// </summary>
    [CsvColumn]
    public int Capacity { get; set; }

    /// <summary>
    /// 会刷新多少个
    /// </summary>
    [CsvColumn]
    public int Count { get; set; }

    /// <summary>
    /// LootPrefabPath, LootCount, LootValue and Probability are not validated by Check below.
    /// </summary>
    [CsvColumn]
    public string LootPrefabPath { get; set; }

    [CsvColumn]
    public int LootCount { get; set; }

    [CsvColumn]
    public int LootValue { get; set; }

    [CsvColumn]
    public float Probability { get; set; }

    /// <summary>
    /// ZombieId 0 means the row spawns PrefabPath and skips this check. Any other value overrides
    /// PrefabPath and must pass CheckZombie, or the whole row is rejected.
    /// </summary>
    public override bool Check()
    {
        if (ZombieId != 0)
        {
            if (!CheckData.CheckZombie(ZombieId))
            {
                return false;
            }
        }

        return true;
    }
}
