/// <summary>
/// Hero info panel button ids; rightButtonGroup and upgradeLevel are both 2.
/// </summary>
public enum ButtonGroup_PanelHeroInfo
{
    info = 1,
    upgradeLevel = 2,
    upgradeStar = 3,
    equipWeapon = 4,
    rightButtonGroup = 2
}
