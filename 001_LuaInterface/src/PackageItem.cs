/*
 * Backpack item record, plus static helpers that look up text through LanguageManager by a
 * computed key. Item keys are itemid*10 plus 1 for the name, 2 for the description and 3 for the
 * use target. Skill keys add 4000000 to that scheme, and gen-skill ids first drop their last two
 * digits, which hold the level.
 */
using UnityEngine;

//背包物品
public class PackageItem
{
    public int id;
    public int itemid;
    public string name;
    public string description;
    public int num;
    public int sellprice;
    public int[] repairprice;
    public int synthesisnum;
    public Equipment equipment;
    public int buildingID;

    /// <summary>
    /// For example, item 123 maps to key 1231.
    /// </summary>
    public static string GetNameByItemID(int itemid)
    {
        string value = LanguageManager.GetInstance().Get(itemid * 10 + 1);
        return value;
    }

    /// <summary>
    /// Item 123 maps to key 1232.
    /// </summary>
    public static string GetDescriptionByItemID(int itemid)
    {
        string value = LanguageManager.GetInstance().Get(itemid * 10 + 2);
        return value;
    }

    public static ItemUseObject GetUseObjectByItemID(int itemid)
    {
        ItemUseObject value = ItemUseObject.NULL;
        Debug.Log(itemid);
        // If Get returns null the result stays ItemUseObject.NULL; text that is not a number makes
        // int.Parse throw.
        string t = LanguageManager.GetInstance().Get(itemid * 10 + 3);
        if (t != null)
        {
            int v = int.Parse(t);
            value = (ItemUseObject)v;
        }
        return value;
    }

    public static string GetSkillNameBySkillID(int skillID)
    {
        // Skill 5 maps to 4000000 + 50 + 1 = 4000051.
        string value = LanguageManager.GetInstance().Get(4000000 + skillID * 10 + 1);
        return value;
    }

    public static string GetSkillDescriptionBySkillID(int skillID)
    {
        string value = LanguageManager.GetInstance().Get(4000000 + skillID * 10 + 2);
        return value;
    }

    public static string GetGenSkillNameByID(int id)
    {
        // Integer division drops the two level digits, so id 12305 becomes 123 and then key 1231.
        string value = LanguageManager.GetInstance().Get(id / 100 * 10 + 1);
        return value;
    }
    //获得物品描述
    public static string GetGenSkillDescByID(int id)
    {
        string value = LanguageManager.GetInstance().Get(id / 100 * 10 + 2);
        return value;
    }
    //获得物品的属性
    public static string GetGenSkillProperty(int id)
    {
        // Same base as the name, with +3, so id 12305 maps to key 1233.
        string value = LanguageManager.GetInstance().Get(id / 100 * 10 + 3);
        return value;
    }

    /// <summary>
    /// Reads the last two decimal digits as the level, so 12305 gives 5. A non-negative id below 10
    /// has only one digit, and Substring then throws.
    /// </summary>
    public static int GetGenSkillLevByID(int id)
    {
        string temp = id.ToString();
        int value = int.Parse(temp.Substring(temp.Length - 2, 2));
        return value;
    }

    /// <summary>
    /// 获取技能属性类型
    /// </summary>
    /// <param name="skillID">技能类型</param>
    /// <returns></returns>
    public static string GetSkillProBySkillID(string skillID)
    {
        // Only the first character picks the label. An empty string throws here, and any first
        // character other than '1' to '5' returns an empty string.
        char firstN = skillID[0];
        string name = string.Empty;
        switch (firstN)
        {
            case '1':
                name = LanguageManager.GetInstance().Get(1000174);
                break;
            case '2':
                name = LanguageManager.GetInstance().Get(1000175);
                break;
            case '3':
                name = LanguageManager.GetInstance().Get(1000176);
                break;
            case '4':
                name = LanguageManager.GetInstance().Get(1000180);
                break;
            case '5':
                name = LanguageManager.GetInstance().Get(1000178);
                break;
            default:
                break;
        }

        return name;
    }
}
