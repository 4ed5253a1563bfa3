/// <summary>
/// 碎片类型（男主或武器）
/// </summary>
public enum Fragment_Type
{
    /// <summary>
    /// Hero is 0, so an unset field reads as Hero.
    /// </summary>
    Hero,
    Weapon,
}
