/// <summary>
/// Panel codes with None at -1 and the rest at 1 to 3, so the default value 0 names no member.
/// </summary>
public enum HeroIconScriptPanelFlag
{
    None = -1,
    PanelHero = 1,
    PanelGetHero = 2,
    PanelChangeHero = 3
}
