/// <summary>
/// 主角状态
/// </summary>
public enum HeroState
{
    /// <summary>
    /// Hex 0x3e8 is 1000, so the states run 1000 to 1006, skip to 1008, and end at 2020.
    /// </summary>
    Other = 0x3e8,
    KnockBacking = 0x3e9,
    Appearing = 0x3ea,
    Rolling = 0x3eb,
    DaoSkill = 0x3ec,
    AutoAttack = 0x3ed,
    Breaking = 0x3ee,
    MeleeAttack = 0x3f0,
    EndLessRun = 0x7e4
}
