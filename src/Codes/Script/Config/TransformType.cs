/// <summary>
/// Seven transform-permission codes from 0 to 6, with None as the default value.
/// </summary>
public enum TransformType
{
    None = 0,
    TranslateAndRotate = 1,
    Translate = 2,
    Rotate = 3,
    Scale = 4,
    RotateAndScale = 5,
    AllBan = 6
}
