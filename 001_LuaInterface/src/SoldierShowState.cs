/// <summary>
/// Battle is 0 and show is 1 by implicit numbering.
/// </summary>
public enum SoldierShowState
{    
    /// <summary>
    /// 根据战斗的在场兵种
    /// </summary>
    SoldierShowState_battle =0,
    /// <summary>
    /// 根据展示的种类来确定显示的兵种个数
    /// </summary>
    SoldierShowState_show
}
