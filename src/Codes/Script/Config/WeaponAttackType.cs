/// <summary>
/// Weapon element kinds: Ice is 1 and Fire is 3; no member has the value 2.
/// </summary>
public enum WeaponAttackType
{
    Ice = 1,
    Fire = 3
}
