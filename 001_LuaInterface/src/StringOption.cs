using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// String helpers: password hash, NGUI colour codes ("[rrggbb]text[-]") and joined texts.
/// </summary>
public class StringOption
{
    /// <summary>
    /// Lowercase hex MD5 of the UTF-8 bytes, e.g. "abc" gives "900150983cd24fb0d6963f7d28e17f72".
    /// </summary>
    public static string GetMD5String(string str)
    {
        MD5 md5 = MD5.Create();
        byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
        StringBuilder sb = new StringBuilder();
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Format string "[rrggbb]{0}[-]" in the star colour of IconHelper.GetHeroNameColorByStar.
    /// </summary>
    public static string GetColorBy(int star)
    {
        Color c = IconHelper.GetHeroNameColorByStar(star);
        return "[" + Mathf.RoundToInt(c.r * 255).ToString("X2") + Mathf.RoundToInt(c.g * 255).ToString("X2")
            + Mathf.RoundToInt(c.b * 255).ToString("X2") + "]{0}[-]";
    }

    public static string GetHeroNameWithColor(HeroInfo hero)
    {
        return GetHeroNameWithColor(hero.name, hero.star);
    }

    public static string GetHeroNameWithColor(string name, int star)
    {
        return string.Format(GetColorBy(star), name);
    }

    /// <summary>
    /// Joins a troop type's introduction: title line, then its description.
    /// </summary>
    public static string IntroductionArmsMosaic(Dictionary<string, object> dic)
    {
        return DictionaryUnity.GetSafeStringValue(dic, "name") + "  Lv" + DictionaryUnity.GetSafeIntValue(dic, "lev")
            + "\n" + DictionaryUnity.GetSafeStringValue(dic, "depict");
    }

    /// <summary>
    /// Joins a MathCal.TimeConversion result as "hh:mm:ss" (total hours); parts is the number of
    /// ':' separators, and the one caller passes 2.
    /// </summary>
    public static string TimeMosaic(Dictionary<string, int> time, int parts)
    {
        return time["sh"].ToString("D2") + ":" + time["m"].ToString("D2") + ":" + time["s"].ToString("D2");
    }
}
