/// <summary>
/// 攻击状态
/// </summary>
public enum ZombieAttackMode
{
    /// <summary>
    /// 静态
    /// </summary>
    Static = 1,
    /// <summary>
    /// 自由
    /// </summary>
    Free,
    /// <summary>
    /// 被动
    /// </summary>
    Passive,
    /// <summary>
    /// 攻击
    /// </summary>
    Attacking,
    /// <summary>
    /// 警觉
    /// </summary>
    Guard,
    /// <summary>
    /// Break follows Guard and takes 6, counting from Static at 1.
    /// </summary>
    Break
}
