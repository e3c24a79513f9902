/// <summary>
/// Twelve soldier kinds numbered 1 to 12; zero, the default value, names no member.
/// </summary>
public enum SoldierType
{
    // Fields
    TengJia = 1, 
    ChangQiang = 2,
    ChangGong = 3, 
    Yuanrong = 4, 
    WuJi = 5, 
    TieQi = 6,
    HongShui = 7, 
    MengGu = 8, 
    ZhanGu = 9,
    MuNiuLiuHuo = 10,
    LieRi = 11, 
    ZhanXiang = 12
}
