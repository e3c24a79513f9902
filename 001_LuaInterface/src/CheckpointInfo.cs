using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 关卡信息类
/// </summary>
public class CheckpointInfo
{
	/// <summary>
	/// 副本ID
	/// </summary>
    public int copyid;
    /// <summary>
    /// Carries no doc comment, and no member in this class reads or sets it; the fields here are
    /// plain data filled from the server. The int is left as it stands, with no range check in this
    /// type.
    /// </summary>
    public int picId;
	/// <summary>
	/// 副本名称
	/// </summary>
    public string copyname;
	/// <summary>
	/// 副本描述
	/// </summary>
	public string copydescription;
	/// <summary>
	/// 剩余挑战次数
	/// </summary>
    public int lefttimes;
	/// <summary>
	/// 总挑战次数
	/// </summary>
    public int totaltimes;
	/// <summary>
	/// 副本积分
	/// </summary>
    public int score;
	/// <summary>
	/// 副本星级
	/// </summary>
    public int star;
	/// <summary>
	/// 副本可掉落
	/// </summary>
    public List<int> dropid;
	/// <summary>
	/// 物品总掉落机率
	/// </summary>
    public int droppro;
	/// <summary>
	/// 副本挑战完成阶段[-1挑战关卡进行中0矿点进行中1已有挖矿1挖矿完成2灵力供应中3灵力供应完毕4炼制中5炼制完毕6封印猪中7封印猪完毕8封印精中9封印精完毕10副本完毕]
	/// </summary>
    public int status;
	/// <summary>
	/// 英雄上场位置
	/// </summary>
    public List<int> pos;
	/// <summary>
	/// 副本难度
	/// </summary>
    public int level;
	/// <summary>
	/// 副本使用人id
	/// </summary>
    public int copyUserId;
}
