/// <summary>
/// Replay is 10; the numbers are matched against war types elsewhere, so keep them.
/// </summary>
public enum WarType
{
    /// <summary>
    /// 自己
    /// </summary>
    WATTYPE_SELF = 0,//自己 

    /// <summary>
    /// 副本
    /// </summary>
    WATTYPE_FUBEN =1,//副本

    /// <summary>
    /// 竞技场
    /// </summary>
    WATTYPE_JINGJICHANG=2,//竞技场

    /// <summary>
    /// 略夺
    /// </summary>
    WATTYPE_LUEDUO =3,//略夺战

    /// <summary>
    /// 镇抚石二（NPC）
    /// </summary>
    WATTYPE_ZHENFU =4,//镇抚石二（NPC）

    /// <summary>
    /// 竞技场部阵（镇抚使用）
    /// </summary>
    WATTYPE_JJCHBUZHEN =5,//竞技场部阵（镇抚使用）

    /// <summary>
    /// 奴隶
    /// </summary>
    WATTYPE_SLAVE = 6, //  奴隶

    /// <summary>
    /// 矿点
    /// </summary>
    WATTYPE_MINE = 7,  //矿点

    /// <summary>
    /// 塔
    /// </summary>
    WATTYPE_TOWER = 8,

    /// <summary>
    /// No war type set yet
    /// </summary>
    WattyType_Init = 9,

    /// <summary>
    /// 回放
    /// </summary>
    WATTYPE_Replay = 10
}
