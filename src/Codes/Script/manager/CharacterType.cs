/// <summary>
/// Character type codes compared against HeroData.Type. Hex 0x64 is 100, which puts ZhuJue below
/// HuoBan at 200.
/// </summary>
public enum CharacterType
{
    Other = 0x0,
    OrdinaryZombie = 0x1,
    BossZombie = 0x4,
    EliteZombie = 0x8,
    ZhuJue = 0x64,
    HuoBan = 200,
    cat = 300,
    monkey = 301,
    Skill = 302
}
