/// <summary>
/// Four HUD level kinds numbered 0 to 3, with None as the default value.
/// </summary>
public enum HudLevelType
{
    None,
    Default,
    UI,
    DialogUI
}
