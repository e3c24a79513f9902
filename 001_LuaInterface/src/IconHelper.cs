/*
 * Turns numeric game ids into sprite names, background names, colors and localized text for the
 * UI, mostly by pulling single decimal digits out of the id with integer division. For 8-digit
 * item ids the digit at 10^7 (itemId / 10000000 % 10) picks a category, the digit at 10^4 picks a
 * class, and itemId / 100 % 5 gives a quality band 0 to 4 that drives backgrounds and colors. Some
 * helpers look the built name up in an NGUI UIAtlas and fall back to a fixed sprite, and text
 * helpers read LanguageManager keys. Every member is static and keeps no state besides the public
 * static fields.
 */
using UnityEngine;

public class IconHelper
{
    public static string foodIconName = "food";
    public static string goldIconName = "gold";
    public static string defaultItemBg = "ItemBG06";
    public static string nonItemBg = "ItemBG07";
    /// <summary>
    /// Upper bound read by GetBattleIconByBgId; it is public and writable, so raising it lets
    /// higher background ids through.
    /// </summary>
    public static int i_MaxBattlebgNum = 3;
    public static string GetBattleIconByBgId(int bgId)
    {
        // Ids outside 1 to i_MaxBattlebgNum fall back to "battle1"; with the default 3, bgId 2
        // gives "battle2" and bgId 4 gives "battle1".
        if (bgId > i_MaxBattlebgNum || bgId < 1)
        {
            return "battle1";
        }
        return "battle"+bgId;
    }
    public static string GetItemIconNameByItemId(int itemID)
    {
        // Category 3 ids share icons with category 1 by swapping the leading 3 for 1, e.g.
        // 31020301 becomes 11020301.
        if (itemID / 10000000 == 3)
        {
            itemID = 1 * 10000000 + itemID % 10000000;
        }
        else if (itemID / 10000000 == 2)
        {
            // Category 2 ids collapse to one icon per class digit: 21000101 plus that digit times
            // 10000, e.g. 22030405 has class digit 3 and becomes 21030101.
            itemID = 21000101 + (itemID / 10000 - itemID / 100000 * 10) * 10000;
        }
        
        // The listed ids all reuse the 90080101 icon; any other id keeps its possibly rewritten
        // number as the icon name.
        switch (itemID)
        {
            case 90080111: //熊粮食
            case 90080112: //鸡粮食
            case 90080113: //羊粮食
            case 90000201://野牛碎片
            case 90000404://稻草人碎片
            case 90080101: //转职草1
            case 91080101: //转职草2
            case 92080101: //转职草3
            case 93080101: //转职草4
            case 94080101: //转职草5
            case 95080101: //转职草6
                itemID = 90080101;
                break;
        }
        return itemID.ToString();
    }
    public static string GetItemBgImageByItemId(int itemId)
    {
        int type = 0;
        type = itemId / 10000000 % 10;
        // Only categories 1 and 2 get a quality background; every other category, including
        // negative ids, uses defaultItemBg.
        if (type != 1 && type != 2)
        {
            return defaultItemBg;
        }
        string path = string.Empty;
        type = itemId / 10000 - itemId / 100000 * 10;
        switch (type)
        {
            case 2:
                path = "SwordsMan";
                break;
            case 3:
                path = "Archer";
                break;
            case 5:
                path = "Dancer";
                break;
            default:
                path = "itembg";
                break;
        }
        // Quality band, e.g. 11020301 / 100 = 110203 and % 5 gives 3, returning "ItemBG04"; ids
        // reaching here give bands 0 to 4, so results run from ItemBG01 to ItemBG05.
        int quality = itemId / 100 % 5;
        if (quality > 5 || quality < 0 )
            quality = 6;
        return "ItemBG0"+(quality+1);
    }
    public static string GetItemTypeByItemId(int itemId)
    {
        int type = 0;
        type = itemId / 10000000 % 10;
        // Only categories 1 and 2 get a class label; class digits 1, 2, 3 and 5 have one, and any
        // other digit gives an empty string.
        if (type != 1 && type != 2)
        {
            return string.Empty;
        }
        string path = string.Empty;
        type = itemId / 10000 - itemId / 100000 * 10;
        switch (type)
        {
            case 1:
                path = "Meng";
                break;
            case 2:
                path = "Jian";
                break;
            case 3:
                path = "Gong";
                break;
            case 5:
                path = "Wu";
                break;
            default:
                path = string.Empty;
                break;
        }
        return path;
    }
    public static bool GetIsEquipmentByItemId(int itemId)
    {
        int type = 0;
        // True exactly when the 10^7 digit is 1 or 2, the same test the background and type
        // helpers use.
        type = itemId / 10000000 % 10;
        if (type != 1 && type != 2)
        {
            return false;
        }
        return true;
    }
    public static Color GetItemColorByItemId(int itemId)
    {
        // Band from itemId / 100 % 5, reset to 0 if negative and forced to 0 (white) for any
        // category but 1, so only category 1 items get colored names.
        int quality = itemId / 100 % 5;
        if (quality > 4 || quality < 0)
            quality = 0;
        int type = 0;
        type = itemId / 10000000 % 10;
        if (type != 1)
        {
            quality = 0;
        }
        // Multiplying 0–255 channel values by 0.00392 brings them into Unity's 0–1 range, e.g. 250
        // × 0.00392 ≈ 0.98.
        float fTemp = 0.00392f;
        switch (quality)
        {
            case 0:
                return new Color(1,1,1);
            case 1:
                return new Color(88 * fTemp, 177 * fTemp, 56 * fTemp);
            case 2:
                return new Color(250 * fTemp, 133 * fTemp, 7 * fTemp);
            case 3:
                return new Color(1, 0, 0);
            default:
                // Band 4 lands here, e.g. 11020401 / 100 = 110204 and % 5 gives 4.
                return new Color(198 * fTemp, 0, 1);
        }

    }
    public static string GetItemRGBHexByItemId(int itemId)
    {
        // Same band and category rules as GetItemColorByItemId, but returns an NGUI "[RRGGBB]"
        // color tag to put before label text.
        int quality = itemId / 100 % 5;
        if (quality > 4 || quality < 0)
            quality = 0;
        int type = 0;
        type = itemId / 10000000 % 10;
        if (type != 1)
        {
            quality = 0;
        }
        float fTemp = 0.00392f;
        switch (quality)
        {
            case 0:
                return "[FFFFFF]";
            case 1:
                return "[58B138]";
            case 2:
                return "[FA8507]";
            case 3:
                return "[FF0000]";
            default:
                return "[C60001]";
        }

    }
    /// <summary>
    /// 根据稀有度得到颜色
    /// </summary>
    /// <param name="number"></param>
    /// <returns></returns>
    public static Color GetColorByNumber(int number)
    {
        int quality = 0;
        // Numbers 1 to 5 map to cases 0 to 4; below 1 gives white, and above 5 gives 5, which
        // reaches the default like 4 does. E.g. 3 gives band 2, orange.
        if (number < 1)
        {
            quality = 0;
        }
        else if (number > 5)
        {
            quality = 5;
        }
        else
        {
            quality = number - 1;
        }
        float fTemp = 0.00392f;
        switch (quality)
        {
            case 0:
                return new Color(1, 1, 1);
            case 1:
                return new Color(88 * fTemp, 177 * fTemp, 56 * fTemp);
            case 2:
                return new Color(250 * fTemp, 133 * fTemp, 7 * fTemp);
            case 3:
                return new Color(1, 0, 0);
            default:
                return new Color(198 * fTemp, 0, 1);
        }

    }
    /// <summary>
    /// 根据英雄的星级得到其名字的颜色
    /// </summary>
    /// <param name="star"></param>
    public static Color GetHeroNameColorByStar(int star)
    {
        int quality = 0;
        // Stars 1 to 5 map to cases 0 to 4; 6 or more reach the default orange, and below 1 uses
        // case 0.
        if (star < 1)
        {
            quality = 0;
        }
        else if (star > 6)
        {
            quality = 6;
        }
        else
        {
            quality = star - 1;
        }
        float fTemp = 0.00392f;
        switch (quality)
        {
            case 0:
                return new Color(253 * fTemp, 245 * fTemp, 230 * fTemp);
            case 1:
                return new Color(102 * fTemp, 205 * fTemp, 0 * fTemp);
            case 2:
                return new Color(58 * fTemp, 95 * fTemp, 205 * fTemp);
            case 3:
                return new Color(205 * fTemp, 0, 0);
            case 4:
                return new Color(148 * fTemp, 0, 211 * fTemp);
            default:
                return new Color(255 * fTemp, 127 * fTemp, 0);
        }
    }
    /// <summary>
    /// 得到item
    /// </summary>
    /// <returns></returns>
    public static string GetDefaultBgImage()
    {
        return "itembg1";
    }
    /// <summary>
    /// 根据建筑类型和等级得到建筑的对应小图
    /// </summary>
    /// <param name="type"></param>
    /// <param name="level"></param>
    /// <param name="altas"></param>
    /// <returns></returns>
    public static string GetArchitectureIconById(int type, int level, UIAtlas altas)
    {
        // Sprite name uses type × 10 + level, e.g. type 32 and level 1 give "build321"; when the
        // atlas lacks it "build3201" is used. altas must not be null since GetSprite is called on
        // it.
        string icon = "build" + (type * 10 + level);
        UIAtlas.Sprite temp = altas.GetSprite(icon);
        if (temp != null)
        {
            return icon;
        }
        else
        {
            return "build3201";
        }
    }
    public static string GetArchitectureDesByTypeId(int type)
    {
        // Language key 3100000 + type × 100 + 2, e.g. type 5 gives 3100502; the name helper below
        // uses +1 for the same type.
        int id = 3100000 + type * 100 + 2;
        return LanguageManager.GetInstance().Get(id);
    }
    public static string GetArchitectureNameByTypeId(int p)
    {
        int id = 3100000 + p * 100 + 1;
        return LanguageManager.GetInstance().Get(id);
    }
    /// <summary>
    /// 根据英雄id得到卡牌图片的路径
    /// </summary>
    /// <param name="p"></param>
    /// <returns></returns>
    public static string GetHeroPic(int p)
    {
        string id = string.Empty;
        // Hero ids of zero or below fall back to card "33006"; otherwise the id itself is the
        // picture name.
        if (p <= 0)
        {
            id = "33006";
        }
        else
        {
            id = p.ToString();
        }
        return id;
    }
    public static string GetHeroPro(int type)
    {
        string pro;
        // Codes 1, 2, 3 and 5 have icons; any other code, 4 included, falls back to "hammer".
        switch (type)
        {
            case 1:
                pro = "hammer";
                break;
            case 2:
                pro = "sword";
                break;
            case 3:
                pro = "archer";
                break;
            case 5:
                pro = "dancer";
                break;
            default:
                pro = "hammer";
                break;
        }
        return pro;
    }
    public static string GetProByItemID(string itemID)
    {
        // Only 8-character ids are read, and the fourth character picks a language key, e.g.
        // "11020301" has '2' and uses 1000175. Other lengths, or characters outside '0' to '5',
        // give an empty string; itemID must not be null.
        if (itemID.Length == 8)
        {
            char type = itemID[3];
            string pro = string.Empty;
            switch (type)
            {
                case '0':
                    {
                        pro = LanguageManager.GetInstance().Get(1000180);
                    }
                    break;
                case '1':
                    {
                        pro = LanguageManager.GetInstance().Get(1000174);
                    }
                    break;
                case '2':
                    {
                        pro = LanguageManager.GetInstance().Get(1000175);
                    }
                    break;
                case '3':
                    {
                        pro = LanguageManager.GetInstance().Get(1000176);
                    }
                    break;
                case '4':
                    {
                        pro = LanguageManager.GetInstance().Get(1000177);
                    }
                    break;
                case '5':
                    {
                        pro = LanguageManager.GetInstance().Get(1000178);
                    }
                    break;
                default:
                    break;
            }
            return pro;
        }
        return string.Empty;
    }
    public static string GetSoldierIconByID(int id)
    {
        //according to new request, must be same of solider id
        return id.ToString();
    }
    public static string GetLotterySoldierIconByID(int id)
    {
        // E.g. id 305 gives "30501".
        return (id * 100 + 1).ToString();
    }
    public static string GetSoliderNameByID(int id)
    {
        // Zero-pads to four digits after "301", e.g. 7 gives "3010007"; ids with five or more
        // digits are not padded and lengthen the result.
        return "301" + id.ToString("0000");
    }
    public static string GetSkillIconByID(int id)
    {
        // Keeps the thousands and above, e.g. 2105 gives "skill2".
        return "skill" + (id / 1000);
    }
    public static string GetSkillBgByID(int id)
    {
        // id / 1000 picks the class frame and the last digit the level, e.g. 3104 gives "Archer4";
        // classes other than 2, 3 and 5 use "itembg".
        int typeID = id / 1000;
        string path;
        switch (typeID)
        {
            case 2:
                path = "SwordsMan";
                break;
            case 3:
                path = "Archer";
                break;
            case 5:
                path = "Dancer";
                break;
            default:
                path = "itembg";
                break;
        }
        int skillLevel = id - id / 10 * 10;
        return path + skillLevel;
    }
    public static string GetGeneSkillIconByID(int id,UIAtlas atlas)
    {
        // Drops the last two digits, e.g. 611605 gives "6116"; falls back to "61116" when the
        // atlas lacks that sprite.
        string temp = (id / 100).ToString();
        #region
        if (atlas.GetSprite(temp) != null)
        {
            return temp;
        }
        else
        {
            return "61116";
        }
        #endregion
    }
    public static string GetVIPIconIDByLevel(int level)
    {
        return "v" + level;
    }
    public static string GetCityIconByLevel(int level)
    {
        return "city" + level;
    }
}
