/// <summary>
/// Speed-up kinds start at 12, which matters wherever they are compared or stored as numbers.
/// </summary>
public enum SpeedUpType
{
    //  建筑时长加速
    BuildingSpeedUp = 12,

    //  科技时长加速
    TechnologySpeedUp = 13,

    //  生产时长加速
    ProductSpeedUp = 14,

    //  士兵出现时间加速
    SoldierSpeedUp = 15
}
