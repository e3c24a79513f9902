/// <summary>
/// Recruit slots; the value is the slot index in GeneralRecView.
/// </summary>
public enum GeneralRecType
{
    GeneralRecType_Normal = 0,
    GeneralRecType_GuangJiao = 1,
    GeneralRecType_TianXia = 2,
    GeneralRecType_BigHero = 3,
}
