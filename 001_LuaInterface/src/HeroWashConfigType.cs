/// <summary>
/// Hero wash step, sent as "confirm" with OP_HERO_WASH; 0 rolls new points.
/// </summary>
public enum HeroWashConfigType
{
    HeroWashConfigType_GetWash = 0,
    HeroWashConfigType_ConfigWash = 1,
    HeroWashConfigType_CancelWash = 2,
    HeroWashConfigType_WashType = 3,
}
