/// <summary>
/// Three button states numbered 0 to 2 implicitly, with HIDE as the default value.
/// </summary>
public enum AutoButton_Flag
{
    HIDE,
    CAN_USE,
    BUY
}
