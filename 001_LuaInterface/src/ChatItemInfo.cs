using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 聊天信息类
/// </summary>
public class ChatItemInfo
{
	/// <summary>
	/// 发送人
	/// </summary>
    public string sender;
	/// <summary>
	/// Id
	/// </summary>
    public int id;
	/// <summary>
	/// 频道
	/// </summary>
    public int channel;
	/// <summary>
	/// 接收者
	/// </summary>
    public string receiver;
	/// <summary>
	/// 信息内容
	/// </summary>
    public Dictionary<string, object> msg;
}
