/// <summary>
/// Two options, Destroy as 0 (the default value) and Hide as 1.
/// </summary>
public enum HudDestroyType
{
    Destroy,
    Hide
}
