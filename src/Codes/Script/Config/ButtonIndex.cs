/// <summary>
/// Weapon slot buttons: main weapon is 1, sub weapon is 2.
/// </summary>
public enum ButtonIndex
{
    MainWeapon = 1,
    SubWeapon = 2
}
