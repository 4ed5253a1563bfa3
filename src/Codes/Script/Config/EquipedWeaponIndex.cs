/// <summary>
/// Weapon slots per hero, kept as the member count = 3.
/// </summary>
public enum EquipedWeaponIndex
{
    count = 3
}
