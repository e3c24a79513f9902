using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One arena ranking or record entry built from a server dictionary; missing keys fall back to
/// DictionaryUnity's defaults.
/// </summary>
public class ArenaData
{
    /// <summary>
    /// 排名
    /// </summary>
	public int id;
	
    /// <summary>
    /// 城主名字
    /// </summary>
	public string name;
	
    /// <summary>
    /// 主城等级
    /// </summary>
	public int icon;
	
    /// <summary>
    /// 威望
    /// </summary>
	public int prestige;
	
    /// <summary>
    /// 排名
    /// </summary>
	public int rank;
	
    /// <summary>
    /// 称号
    /// </summary>
	public string officialname;
	
    /// <summary>
    /// 胜利场数
    /// </summary>
	public int win;
	
    /// <summary>
    /// 失败场数
    /// </summary>
	public int lose;

    /// <summary>
    /// True only when "type" is 1, meaning this player was the one challenged; any other value
    /// counts as a challenge they made.
    /// </summary>
    public bool beChallenged;

    public ArenaData()
    {
		
    }

    public ArenaData(Dictionary<string, object> dic)
    {
		id = DictionaryUnity.GetSafeIntValue(dic, "id");
		name = DictionaryUnity.GetSafeStringValue(dic, "name");
		icon = DictionaryUnity.GetSafeIntValue(dic, "icon");
		prestige = DictionaryUnity.GetSafeIntValue(dic, "prestige");
		rank = DictionaryUnity.GetSafeIntValue(dic, "rank");
		officialname = DictionaryUnity.GetSafeStringValue(dic, "officialname");
		win = DictionaryUnity.GetSafeIntValue(dic, "win");
		lose = DictionaryUnity.GetSafeIntValue(dic, "lose");
        //0挑战记录（主动挑战） 1战报记录（被挑战）
        beChallenged = (DictionaryUnity.GetSafeIntValue(dic, "type") == 1) ? true : false;
    }
}

/// <summary>
/// One arena battle report. The int fields use the 0/1 codes noted beside them, and time is a raw
/// server value.
/// </summary>
public class ArenaReport
{
    public int id;
    //type:类型 0挑战记录（主动挑战） 1战报记录（被挑战） 
    public int type;
    public string attackname;
    public int attacklv;
    public int attackicon;
    public string defendname;
    public int defendlv;
    public int defendicon;
    public int time;
    //win:是否胜利 0未胜利 1胜利 
    public int iswin;
    public int warid;
    //usertype:侵略方下一步的操作，是否可以复仇 0:非复仇 1:复仇 
    public int usertype;
    //istar:是否星斗 0:不是 1:是 
    public int istar;
    public int prestige;
    public ZhanBao context;
}
