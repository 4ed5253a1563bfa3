/// <summary>
/// Five members numbered 0 to 4 implicitly, with None as the default value.
/// </summary>
public enum VIP_Type
{
    None,
    QTVIP,
    BYVIP,
    HJVIP,
    ZSVIP
}
