/// <summary>
/// 武器类型
/// </summary>
public enum WeaponType
{
    /// <summary>
    /// Values are explicit from 0 to 5, so reordering the members does not renumber them.
    /// </summary>
    Dao = 0,
    Machinegun = 1,
    JTL = 2,
    Energy = 3,
    Sniper = 4,
    RPG = 5,

}
