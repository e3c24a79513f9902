/// <summary>
/// Hero class codes (HeroInfo.type), as IconHelper reads them: 3 archer, 4 strategist, 5 dancer.
/// </summary>
public enum HeroTypes
{
    HTYPE_GONGSHOU = 3,
    HTYPE_CESHI = 4,
    HTYPE_WUJI = 5,
}
