/// <summary>
/// Two popup kinds numbered from 1, so the default value 0 names no member.
/// </summary>
public enum GiftPop_TYPE
{
    MAIN = 1,
    WEAPON = 2
}
