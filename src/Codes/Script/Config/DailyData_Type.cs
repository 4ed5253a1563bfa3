/// <summary>
/// 勿改序号
/// </summary>
public enum DailyData_Type
{
    /// <summary>
    /// Numbering starts at 1, so the enum's default value 0 matches no member.
    /// </summary>
    WeaponUpgrades = 1,
    HeroUpgrades = 2,
    Level = 3,
    Level_Hard = 4,
    TJLBossGold = 5,
    TJLBossE = 6,
    TJLBossWeapon = 7,
    BigWheel = 8,
    Slot = 9,
    Endless = 10
}
