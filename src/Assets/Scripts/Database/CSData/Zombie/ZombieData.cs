using UnityEngine;
/// <summary>
/// 丧尸资料
/// </summary>
public class ZombieData : CharacterData
{
    /// <summary>
    /// This class extends CharacterData. Its rows are what a nonzero LevelSpawnerData.ZombieId
    /// refers to, and that ID is checked there through CheckData.CheckZombie.
    /// </summary>
    public ZombieData()
        : base()
    {

    }

    /// <summary>
    /// 死亡后是否掉落金币，金币的数量
    /// </summary>
    [CsvColumn]
    public int Gold { get; set; }

    #region 无尽模式

    /// <summary>
    /// 忍者在无尽模式下的判定资料。
    /// 目前只有小忍者是 1
    /// </summary>
    [CsvColumn]
    public int EndlessBassScore { get; set; }

    #endregion

    /// <summary>
    /// 视野距离
    /// </summary>
    [CsvColumn]
    public float ViewRange { get; set; }

    [CsvColumn]
    public string Note { get; set; }

    /// <summary>
    /// 攻击范围X单位米
    /// </summary>
    [CsvColumn]
    public float AttackRangeX { get; set; }

    /// <summary>
    /// 攻击范围Y单位米
    /// </summary>
    [CsvColumn]
    public float AttackRangeY { get; set; }

    /// <summary>
    /// 攻击间隔
    /// </summary>
    [CsvColumn]
    public float AttackInterval { get; set; }

    /// <summary>
    /// 移动速度
    /// </summary>
    [CsvColumn]
    public float MoveSpeed { get; set; }

    /// <summary>
    /// 最⼤生命值
    /// </summary>
    [CsvColumn]
    public float LifeMax { get; set; }

    /// <summary>
    /// 攻击力
    /// </summary>
    [CsvColumn]
    public float Damage { get; set; }

    [CsvColumn]
    public string StartChastSoundPath { get; set; }

    /// <summary>
    /// The Bullet columns describe this zombie's own projectile and are separate from the bullet
    /// columns in the weapon tables.
    /// </summary>
    [CsvColumn]
    public string BulletPath { get; set; }

    [CsvColumn]
    public float BulletSpeed { get; set; }

    [CsvColumn]
    public float BulletMaxDistance { get; set; }

    [CsvColumn]
    public float BulletKnockback { get; set; }

    [CsvColumn]
    public float BulletYOffset { get; set; }

    [CsvColumn]
    public string DieRemainsPrefab { get; set; }

    /// <summary>
    /// PrefabPath is used as stored. Unlike HeroData and WeaponSimpleData, this class adds no
    /// folder prefix.
    /// </summary>
    [CsvColumn]
    public string PrefabPath { get; set; }

    /// <summary>
    /// 是否受关卡速度控制
    /// </summary>
    [CsvColumn]
    public bool LevelControl { get; set; }

    /// <summary>
    /// 死亡后遗产停留时间
    /// </summary>
    [CsvColumn]
    public float DieDelay { get; set; }

    /// <summary>
    /// 打掉几滴后死亡
    /// </summary>
    [CsvColumn]
    public int LifeSplit { get; set; }

    /// <summary>
    /// 出现时间
    /// </summary>
    [CsvColumn]
    public float AppearTime { get; set; }

    /// <summary>
    /// 怪物等级。策划用来确认怪物之间的强度关系
    /// 不以游戏强度为唯一标准
    /// </summary>
    [CsvColumn]
    public int ZombieLevel { get; set; }

    /// <summary>
    /// BreakHitTime is an int, unlike float time columns such as DieDelay and AppearTime.
    /// </summary>
    [CsvColumn]
    public int BreakHitTime { get; set; }

    /// <summary>
    /// 打到怪物身上的特效
    /// </summary>
    [CsvColumn]
    public string HitEffectPrefab { get; set; }
}
