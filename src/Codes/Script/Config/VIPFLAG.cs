/// <summary>
/// Four levels counting up from 1, so VIP2 through VIP4 take 2, 3 and 4.
/// </summary>
public enum VIPFLAG
{
    VIP1 = 1,
    VIP2,
    VIP3,
    VIP4
}
