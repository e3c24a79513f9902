using UnityEngine;
/// <summary>
/// 副本信息类
/// </summary>
public class FBInfo
{
    /// <summary>
    /// 背景图片
    /// </summary>
    public int background;
    /// <summary>
    /// 副本描述
    /// </summary>
    public string battledescription;
    /// <summary>
    /// 副本
    /// </summary>
    public int battleid;
    /// <summary>
    /// 副本名称
    /// </summary>
    public string battlename;
    /// <summary>
    /// 副本可用性
    /// </summary>
    public int status;
    /// <summary>
    /// 副本达成条件：剑魂
    /// </summary>
    public int perfectclearfood;
    /// <summary>
    /// 副本达成条件：金币
    /// </summary>
    public int perfectcleargold;
    /// <summary>
    /// 副本达成条件：物品
    /// </summary>
    public int perfectcleargoods;
    /// <summary>
    /// 副本达成条件：武魂
    /// </summary>
    public int perfectclearhero;
    /// <summary>
    /// 副本达成条件：钻石
    /// </summary>
    public int perfectcleartoken;
}
