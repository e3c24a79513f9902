/*
 * Player profile state, filled from a server message by LoadFromJson, which also writes the system
 * notice text and its visibility into CommonData. Buffs are rebuilt into buffDic, keyed by subtype
 * name. Whether the Vip and Prison buffs are present then decides vipLev and IsPrison. A master
 * record is created only when the message contains masterid.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class UserInfo
{
	public int NewProtectLevel = 8;//新手保护等级
	public int accountID;
	public int authentication;//是否身份认证
	public int country;
	public int creattime;
	public int emoney;
	public int farmid;
	public int id;
	public int isteached ;
	public int lasttime;
	public string name;

	//　1男２女
	public int sex;
	public int picid ;
	public DateTime washnexttime;
	public int sharestatus;
	public int prosurplus;
	public int prestige;
	public int mailnum;
	public int vipLev;
	public int nextLotteryTime;
	public int rmbToGold;
	public int ucId;
	public int lastSignTime; // 上次签到的天数

    public bool salary; // 工资
    /// <summary>
    /// Keyed by the BuffType name as a string, such as "Vip", so each subtype holds at most one
    /// buff.
    /// </summary>
    public Dictionary<string, BuffInfo> buffDic = new Dictionary<string, BuffInfo>(); // 玩家所有的BUFF
    public int TaskNum;
    public bool IsPrison = false;
    public Master master = null;
    
    public UserInfo()
    {
    }

    /// <summary>
    /// Clamps any id outside 1 to 6 to 1 and returns it as text, so 9 gives "1" and 4 gives "4".
    /// </summary>
    public static string GetHeadNameByPicId(int picId)
    {
        if (picId > 6 || picId<1)
        {
            picId = 1;
        }
        return picId.ToString();
    }

    public  void SaveBuffs(List<object> buffList)
    {
        // The clear runs first, so a null list leaves the user with no buffs at all.
        buffDic.Clear();
        if (buffList != null)
        {
            // The foreach casts each element to Dictionary<string, object>, so an element of any
            // other type throws InvalidCastException.
            foreach (Dictionary<string, object> item in buffList)
            {
                // Only the listed subtypes are kept. A later buff with the same subtype replaces
                // the earlier one, and unlisted values such as 5 are dropped.
                switch ((BuffInfo.BuffType)DictionaryUnity.GetSafeIntValue(item, "buffsubtype"))
                {
                    case BuffInfo.BuffType.NewUserProtect:
                        buffDic[BuffInfo.BuffType.NewUserProtect.ToString()] = new BuffInfo(item);
                        break;
                    case BuffInfo.BuffType.GoldProduce:
                        buffDic[BuffInfo.BuffType.GoldProduce.ToString()] = new BuffInfo(item);
                        break;
                    case BuffInfo.BuffType.FoodProduce:
                        buffDic[BuffInfo.BuffType.FoodProduce.ToString()] = new BuffInfo(item);
                        break;
                    case BuffInfo.BuffType.DoubleExp:
                        buffDic[BuffInfo.BuffType.DoubleExp.ToString()] = new BuffInfo(item);
                        break;
                    case BuffInfo.BuffType.NoBattle:
                        buffDic[BuffInfo.BuffType.NoBattle.ToString()] = new BuffInfo(item);
                        break;
                    case BuffInfo.BuffType.Vip:
                        buffDic[BuffInfo.BuffType.Vip.ToString()] = new BuffInfo(item);
                        break;
                    case BuffInfo.BuffType.Prison:
                        buffDic[BuffInfo.BuffType.Prison.ToString()] = new BuffInfo(item);
                        break;
                    default:
                        break;
                }
            }
        }
    }


    public void LoadFromJson( Dictionary<string, object> msg)
    {
        authentication =  DictionaryUnity.GetSafeIntValue(msg,"authentication");
        country	= DictionaryUnity.GetSafeIntValue(msg,"country");
        creattime =DictionaryUnity.GetSafeIntValue(msg,"creattime");
        emoney = DictionaryUnity.GetSafeIntValue(msg, "emoney");
        picid = DictionaryUnity.GetSafeIntValue(msg, "icon"); //玩家头像

        id = DictionaryUnity.GetSafeIntValue(msg, "id"); 
        // accountID is always set equal to id.
        accountID = id;

        isteached = DictionaryUnity.GetSafeIntValue(msg, "isteached"); //是否开启新手模式
        lasttime = DictionaryUnity.GetSafeIntValue(msg, "lasttime");
        name = DictionaryUnity.GetSafeStringValue(msg, "name");
        sex = DictionaryUnity.GetSafeIntValue(msg, "sex");

        // The integer timestamp from the message is turned into a DateTime by MathCal.
        washnexttime = MathCal.ConvertTimestampToDateTime<int>(DictionaryUnity.GetSafeIntValue(msg, "washnexttime"));


        sharestatus = DictionaryUnity.GetSafeIntValue(msg, "sharestatus");
        prestige = DictionaryUnity.GetSafeIntValue(msg, "prestige");
        prosurplus = DictionaryUnity.GetSafeIntValue(msg, "prosurplus"); 
        mailnum = DictionaryUnity.GetSafeIntValue(msg, "mailnum"); 


        // The vip value read here is overwritten further down by the Vip buff check.
        vipLev = DictionaryUnity.GetSafeIntValue(msg, "vip");
        lastSignTime = DictionaryUnity.GetSafeIntValue(msg, "lastsigntime");
        nextLotteryTime = DictionaryUnity.GetSafeIntValue(msg, "nextlotterytime");
        TaskNum = DictionaryUnity.GetSafeIntValue(msg,"tasknum");

        rmbToGold = DictionaryUnity.GetSafeIntValue(msg, "rmbtogold"); //1软妹币=?Q-币
        // Writes global state, not this object: the notice text, and ShowSystemMessage, which is
        // true only when systemnoticestate is exactly 1.
        CommonData.SystemMessage = DictionaryUnity.GetSafeStringValue(msg,"systemnotice");

        if (DictionaryUnity.GetSafeIntValue(msg,"systemnoticestate") == 1)
        {
            CommonData.ShowSystemMessage = true;
        }
        else
        {
            CommonData.ShowSystemMessage = false;
        }

        List<object> buffList = DictionaryUnity.GetSafeListValue(msg, "buffs");

        // A salary value of 0 sets salary to true, and any other value sets it to false.
        if (DictionaryUnity.GetSafeIntValue(msg, "salary") == 0)
        {
            salary = true;
        }
        else
        {
            salary = false;
        }

        
        {
            // SaveBuffs must run before the Vip and Prison checks below, because they read
            // buffDic.
            SaveBuffs(buffList);
        }

        if (buffDic.ContainsKey(BuffInfo.BuffType.Vip.ToString()))
        {
            // vipLev ends as 1 or 0 based only on whether a Vip buff exists, whatever vip number
            // the server sent.
            vipLev = 1;
        }
        else
        {
            vipLev = 0;
        }

        // 出狱领赏时，服务器会间隔描述的，暂时从监狱接口来判断监狱
        if (buffDic.ContainsKey(BuffInfo.BuffType.Prison.ToString()))
        {
            // IsPrison comes only from whether a Prison buff exists.
            IsPrison = true;
        }
        else
        {
            IsPrison = false;
        }

        // When masterid is missing, master keeps its previous value and is not reset to null.
        if (msg.ContainsKey("masterid"))
        {
            master = new Master();
            master.masterID = DictionaryUnity.GetSafeIntValue(msg, "masterid");
            master.masterFarmID = DictionaryUnity.GetSafeIntValue(msg, "masterfarmid");
            master.masterName = DictionaryUnity.GetSafeStringValue(msg, "mastername");
            master.masterPic = DictionaryUnity.GetSafeIntValue(msg, "masterpic");
            master.masterReleaseTime = MathCal.ConvertTimestampToDateTime<int>(DictionaryUnity.GetSafeIntValue(msg, "masterreleasetime"));
        }
    }


}
