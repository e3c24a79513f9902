/*
 * Holds one buff entry read from a server dictionary, where each field is copied from a lowercase
 * key through the safe int getter. buffSubType is a plain cast, so a number with no name in
 * BuffType, such as 5, still becomes a BuffType value and does not throw.
 */
using System.Collections.Generic;


public class BuffInfo
{
    public int buffID; // buff 在表中的ID
    public int buffType; // buff的类型:1-插旗；2-删除；3-敌对方强制翻牌
    public BuffType buffSubType; // buff标志
    public int value; // 具体值
    public int sTime; // buff开始时间
    public int eTime; // buff结束时间
    public int number; // buff数量
    /// <summary>
    /// Value 5 has no name, and UserInfo.SaveBuffs drops any subtype not listed here.
    /// </summary>
    public enum BuffType
    { 
        NewUserProtect = 1,//新手保护
        GoldProduce = 2,//金币产量buff
        FoodProduce = 3,//粮草产量buff
        DoubleExp = 4,//双倍经验
        Vip = 6,//VIP卡
        Prison = 7,//呆在监狱
        NoBattle = 8,
    }
    public BuffInfo()
    {
         
    }
    public BuffInfo(Dictionary<string, object> dic)
    {
        buffID = DictionaryUnity.GetSafeIntValue(dic, "buffid");
        buffType = DictionaryUnity.GetSafeIntValue(dic, "bufftype");
        buffSubType = (BuffType)DictionaryUnity.GetSafeIntValue(dic, "buffsubtype");
        value = DictionaryUnity.GetSafeIntValue(dic, "value");
        sTime = DictionaryUnity.GetSafeIntValue(dic, "stime");
        eTime = DictionaryUnity.GetSafeIntValue(dic, "etime");
        number = DictionaryUnity.GetSafeIntValue(dic, "number");
    }
}
