/// <summary>
/// Equip state codes 0 to 2, with None as the default value.
/// </summary>
public enum WeaponEquipeFlag
{
    None = 0,
    Equipe = 1,
    PartnerEquipe = 2
}
