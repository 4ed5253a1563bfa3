/// <summary>
/// Two shake modes: ShakePosition as 0 (the default value) and ShakeScale as 1.
/// </summary>
public enum ShakeType
{
    ShakePosition,
    ShakeScale
}
