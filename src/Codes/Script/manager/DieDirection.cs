/// <summary>
/// Six death directions numbered 0 to 5 implicitly, with None as the default value.
/// </summary>
public enum DieDirectionType
{
    None,
    LeftUp,
    RightUp,
    Left,
    Right,
    Up
}
