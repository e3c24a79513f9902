using UnityEngine;
using System;

/// <summary>
/// 主人信息类
/// </summary>
public class Master
{
	/// <summary>
	/// 主人id为药田主在牧场被留声的人
	/// </summary>
    public int masterID;
	/// <summary>
	/// 牧场主id为未被留声的人
	/// </summary>
    public int masterFarmID;
	/// <summary>
	/// 被留声的人物名称
	/// </summary>
	public string masterName;
	/// <summary>
	/// pic
	/// </summary>
	public int masterPic;
	/// <summary>
	/// 留声结束时间
	/// </summary>
	public DateTime masterReleaseTime;
}
