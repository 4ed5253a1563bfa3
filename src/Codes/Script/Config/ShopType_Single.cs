/// <summary>
/// Single-purchase shop ids: unlocking a weapon in endless mode is 600.
/// </summary>
public enum ShopType_Single
{
    EndlessUnlockWeapon = 600
}
