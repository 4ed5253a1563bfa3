/// <summary>
/// Three scene identifiers, numbered 0 to 2 implicitly in declaration order.
/// </summary>
public enum SceneName
{
    MainMenu,
    Level,
    Battle
}
