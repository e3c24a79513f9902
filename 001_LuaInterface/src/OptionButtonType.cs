/// <summary>
/// OwenType separates MineType (0) from EremyType (1), and OptionButtonType numbers twenty-three
/// button options consecutively from 1 to 23.
/// </summary>
public enum OwenType
{
    // Fields
    /// <summary>
    /// 所有者是否为矿点
    /// </summary>
    MineType = 0,
    EremyType = 1
}

/// <summary>
/// No member is 0, so default(OptionButtonType) matches none of these named values.
/// </summary>
public enum OptionButtonType
{
    Upgrade = 1,
    Product = 2,
    Check = 3,
    Move = 4,
    Sell = 5,

    Lottery = 6,
    Accelerate = 7,
    Lineup = 8,
    GeneralRecruit = 9, 
    Deliver = 10, 
    Transport = 11, 
    Recruit = 12, 
    Training = 13, 
    InternalAffairs = 14, 
    Dispatch = 15, 
    Heros = 16, 
    BaGua = 17, 
    levy = 18, 
    Work = 19, 
    Release = 20, 
    Ransom = 21,
    Rescue = 22,
    Revolt = 23


}
