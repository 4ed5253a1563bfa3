/// <summary>
/// None is implicitly 0, and the two skill kinds take explicit codes 1 and 2.
/// </summary>
public enum HeroSkillType
{
    None,
    HeroNormalSkill = 1,
    HeroBigSkill = 2
}
