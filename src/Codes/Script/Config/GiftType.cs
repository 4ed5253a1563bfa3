/// <summary>
/// Gift type ids as int constants, compiled into each call site.
/// </summary>
public static class GiftType
{
    public const int ReinforceWeapon = 4;
    public const int tuteng_gift = 17;
    public const int tutengHero_gift = 18;
}
