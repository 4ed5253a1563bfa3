using UnityEngine;
using System;
/// <summary>
/// 状态机行为模式具体配置表，除了State_Fire中是根据开火的时间切换 ToFlyState 状态需要记录开火，并把开火时间持久化保存。
/// 目前有几种行为模式
/// 隐秘模式：Type = 1
/// 机动模式：Type = 2
/// 狂野模式：Type = 3
/// 躲避模式：Type = 4
/// 怪物当前使用的行为模式用 MonsterState_{Id}表征。
/// 逐条解读表格，每行代表 FromStateId 状态下，什么情况下会切换到 ToStateId 状态。
/// 按行遍历，遍历到以下条件则切换到FromStateId 状态
/// </summary>
public class StateTriggerData : Data
{
    /// <summary>
    /// This is the backing field for DelayTime. It has no CsvColumn, so it holds a value set on the
    /// object rather than a table value.
    /// </summary>
    private float _DelayTime;

    /// <summary>
    /// Per the class note, rows are walked in table order, so moving a row can change which switch
    /// is taken.
    /// </summary>
    public StateTriggerData()
        : base()
    {

    }

    [CsvColumn]
    public int Id { get; set; }

    /// <summary>
    /// 名称，用于检查策划配置，一般不需要使用
    /// </summary>
    [CsvColumn]
    public string Name { get; set; }

    /// <summary>
    /// 需要配置项，根据此项区分怪物类型
    /// </summary>
    [CsvColumn]
    public int ZombieID { get; set; }

    /// <summary>
    /// These state IDs are strings, while StateData.Id is an int. The 0/1 flag columns below are
    /// floats, not bools, and are compared against 0 and 1.
    /// </summary>
    [CsvColumn]
    public string FromStateId { get; set; }

    [CsvColumn]
    public string ToStateId { get; set; }

    /// <summary>
    /// 是否在遍历到当前行时执行该项切换，只执行一次
    /// 0 = false
    /// 1 = true
    /// </summary>
    [CsvColumn]
    public float TriggerOnce { get; set; }

    /// <summary>
    /// 目标在视野范围内
    /// 0 = false
    /// 1 = true
    /// </summary>
    [CsvColumn]
    public float InViewRange { get; set; }

    /// <summary>
    /// 怪物在攻击范围内
    /// 0 = false
    /// 1 = true
    /// </summary>
    [CsvColumn]
    public float InAttackRange { get; set; }

    /// <summary>
    /// 目标在自定义范围内
    /// 0 = false
    /// 1 = true
    /// </summary>
    [CsvColumn]
    public float InCustomRange { get; set; }

    /// <summary>
    /// 自定义范围单位米，当InCustomRange = 1 必须填该项
    /// </summary>
    [CsvColumn]
    public float CustomRange { get; set; }

    /// <summary>
    /// 索引到 StateData 中的状态，记录进入条件后，延迟几秒切换状态
    /// </summary>
    [CsvColumn]
    public float CastInRange { get; set; }

    /// <summary>
    /// The X and Y range bounds are separate floats, and nothing here enforces Min being below Max.
    /// </summary>
    [CsvColumn]
    public float MinRangeX { get; set; }

    [CsvColumn]
    public float MaxRangeX { get; set; }

    [CsvColumn]
    public float MinRangeY { get; set; }

    [CsvColumn]
    public float MaxRangeY { get; set; }

    /// <summary>
    /// 是否在受击中
    /// 0 = false
    /// 1 = true
    /// </summary>
    [CsvColumn]
    public float IsTakeDamage { get; set; }

    /// <summary>
    /// 是否有目标(主动攻击类怪物不填此项)
    /// 0 = false
    /// 1 = true
    /// </summary>
    [CsvColumn]
    public float HaveTarget { get; set; }

    /// <summary>
    /// 怪物攻击模式
    /// 1 = Initiative = 主动
    /// 2 = Passive 被动
    /// </summary>
    [CsvColumn]
    public float AttackMode { get; set; }

    /// <summary>
    /// 随机延迟时间范围 -下限
    /// 切换条件满足后延迟随机范围时间后，状态才会切换
    /// </summary>
    [CsvColumn]
    public float DelayTimeMin { get; set; }

    /// <summary>
    /// 随机延迟时间范围 -上限
    /// </summary>
    [CsvColumn]
    public float DelayTimeMax { get; set; }

    /// <summary>
    /// 怪物在屏幕内
    /// 0 = false
    /// 1 = true
    /// </summary>
    [CsvColumn]
    public float InScreen { get; set; }

    /// <summary>
    /// 血量低限制
    /// </summary>
    [CsvColumn]
    public float MinLife { get; set; }

    /// <summary>
    /// 血量高限制
    /// </summary>
    [CsvColumn]
    public float MaxLife { get; set; }

    /// <summary>
    /// 末日前瞻概率表，用分号‘；’间隔，每一串又使用‘ ’（空格）间隔，每一串有2个数字，0 是末日性质，1是概率，为了使每个卡都有机会给到玩家，所以无末日要有概率，
    /// </summary>
    [CsvColumn]
    public string Probability { get; set; }

    /// <summary>
    /// 目标装甲大于0,0是，1是
    /// </summary>
    [CsvColumn]
    public float TargetHasArmor { get; set; }

    /// <summary>
    /// 目标的敌人种类 Item_Type的int。
    /// </summary>
    [CsvColumn]
    public string TargetEnemyType { get; set; }

    /// <summary>
    /// 突袭部队是否有突破点敌人了
    /// </summary>
    [CsvColumn]
    public float HasBreakEnemy { get; set; }

    #region 引导相关

    /// <summary>
    /// 引导用,指定引导发生的关卡Id
    /// </summary>
    [CsvColumn]
    public int GuideZoneId { get; set; }

    /// <summary>
    /// 引导用,引导Id
    /// </summary>
    [CsvColumn]
    public int GuideId { get; set; }

    #endregion

    /// <summary>
    /// 延迟时间User
    /// </summary>
    public float DelayTime
    {
        // DelayTime stores any value it is given, including negatives. Per the notes, with
        // DelayTimeMin 0.5 and DelayTimeMax 2 the switch waits between 0.5 and 2 seconds after its
        // conditions hold.
        get { return _DelayTime; }
        set { _DelayTime = value; }
    }
}
