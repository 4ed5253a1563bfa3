/// <summary>
/// Equipment kinds: weapon is 1, so a zero EquipType has no name.
/// </summary>
public enum EquipType
{
    Weapon = 1
}
