/*
 * Holds one technology's upgrade data, read from a JSON-style dictionary, and formats a number of
 * seconds as hh:mm:ss.
 */
using System.Collections.Generic;
using UnityEngine;

public class Technology
{
    public int itemId;
    public bool canUpdate;
    public string reason;
    public List<List<int>> effects;
    public int food;
    public int gold;
    public int exploit;
    public int time;  //second

    public static Technology CreateFromJson(Dictionary<string,object> json)
    {
        Technology data = new Technology();
        data.itemId = (int)DictionaryUnity.GetSafeKeyValue(json, "soldierid");
        // canupdate must be a boxed int; 1 means true and any other value false.
        data.canUpdate = (int)DictionaryUnity.GetSafeKeyValue(json, "canupdate") == 1 ? true : false;
        data.reason = DictionaryUnity.GetSafeKeyValue(json, "reason").ToString();
        List<object> effects = DictionaryUnity.GetSafeKeyValue(json, "effect") as List<object>;
        List<List<int>> lstEffects = new List<List<int>>();
        if (effects != null)
        {
            // Each effect is a list of ints. The views read index 0 as the effect kind, and 1 and
            // 2 as the current and next values.
            foreach (List<object> effect in effects)
            {
                List<int> e = new List<int>();
                foreach (int i in effect)
                {
                    e.Add(i);
                }
                lstEffects.Add(e);
            }
        }
        data.effects = lstEffects;

        List<object> updataRequst = DictionaryUnity.GetSafeKeyValue(json, "upgraderequire") as List<object>;
        if (updataRequst != null)
        {
            // upgraderequire is read only when it has at least four entries, in the order gold,
            // food, exploit, time; otherwise all four stay 0.
            if (updataRequst.Count > 3)
            {
                data.gold = (int)updataRequst[0];
                data.food = (int)updataRequst[1];
                data.exploit = (int)updataRequst[2];
                data.time = (int)updataRequst[3];
            }
        }
        return data;
    }

    public static string ChangeToTimeFormate(int time)
    {
        // Hours are not wrapped at 24. For example, 3725 gives 01:02:05 and 360000 gives
        // 100:00:00.
        int hour = time / 3600;
        int minute = (time % 3600) / 60;
        int second = time % 60;

        string formate = string.Empty;
        if (hour > 9)
        {
            formate += (hour.ToString() + ":");
        }
        else
        {
            formate += ("0" + hour.ToString() + ":");
        }
        
        if (minute > 9)
        {
            formate += (minute.ToString() + ":");
        }
        else
        {
            formate += ("0" + minute.ToString() + ":");
        }

        if (second > 9)
        {
            formate += (second.ToString());
        }
        else
        {
            formate += ("0" + second.ToString());
        }
        return formate;
    }
}
