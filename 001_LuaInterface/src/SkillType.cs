/// <summary>
/// Values 0 to 4 are basic kinds. The rest step by 1000 from 1001, and code that maps skill ids to
/// these values depends on those exact numbers.
/// </summary>
public enum SkillType
{
    /// <summary>
    /// 水流术
    /// </summary>
    WaterType = 0,
    /// <summary>
    /// 火系
    /// </summary>
    FireType = 1,
    /// <summary>
    ///治疗术
    /// </summary>
    TreatType = 2,
    /// <summary>
    /// 闪电术
    /// </summary>
    ShanDianType = 3,
    /// <summary>
    /// 无极术
    /// </summary>
    WujiAttacjType = 4,
    /// <summary>
    /// 地震技能类型
    /// </summary>
    DiZhen = 1001,
    /// <summary>
    /// 剑刃技能类型
    /// </summary>
    JianRen =2001,
    /// <summary>
    /// 弓箭技能类型
    /// </summary>
    GongType = 3001,
    /// <summary>
    /// 天地技能类型
    /// </summary>
    TianDiType = 4001,
    /// <summary>
    /// 入木技能类型
    /// </summary>
    RuMuType = 5001,
    /// <summary>
    /// 生龙技能类型
    /// </summary>
    ShengLongType = 6001,
    /// <summary>
    /// 回天地技能类型
    /// </summary>
    HuiTianDiType = 7001
}
