/// <summary>
/// 勿改序号
/// </summary>
public enum Level_Type
{
    /// <summary>
    /// Values run from 1 to 4, so the default 0 matches no member.
    /// </summary>
    Level_normal = 1,
    Level_TJL = 2,
    Level_hard = 3,
    Level_Endless = 4
}
