/*
 * Static helpers for screen placement and time display. They center against the screen size, split
 * seconds into clock parts, turn a Unix-seconds timestamp into a local DateTime, and format dates
 * and durations as text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class MathCal
{
    //获取屏幕中心位置
    public static Vector3 CenterPosition(Vector3 offset)
    {
        // The screen-size halves use integer division, then half the offset is subtracted: width
        // 1280 with offset.x 200 gives x = 540. The offset's z is passed through.
        int w = Screen.width;
        int h = Screen.height;
        return new Vector3 { x = w / 2 - (offset.x / 2), y = h / 2 - (offset.y / 2), z = offset.z };
    }

    /// <summary>
    ///  转换成时分秒
    /// </summary>
    /// <param name="value">时间总值</param>
    /// <returns></returns>
    public static Dictionary<string, int> TimeConversion(int value)
    {
        // sm and sh are running totals, while m and h are remainders: 3725 gives s 5, sm 62, m 2,
        // sh 1, h 1. h wraps every 24 hours.
        int s = value % 60;
        int sm = value / 60;
        int m = sm % 60;
        int sh = sm / 60;
        int h = sh % 24;
        Dictionary<string, int> dic = new Dictionary<string, int>();
        dic["s"] = s;//秒
        dic["sm"] = sm;
        dic["m"] = m;//分
        dic["sh"] = sh;
        dic["h"] = h;//时
        return dic;
    }

    /// <summary>
    /// 时间戳转换成本机时间格式
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="value"></param>
    /// <returns></returns>
    public static DateTime ConvertTimestampToDateTime<T>(this T value)
    {
        DateTime start = new DateTime(1970, 1, 1);//转换起始时间
        DateTime startZone = TimeZone.CurrentTimeZone.ToLocalTime(start);//本地时间
        //本地时间+时间偏差
        long lTime = long.Parse(value + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        return startZone.Add(toNow);
    }

    /// <summary>
    /// 匹配本机时间格式
    /// </summary>
    /// <param name="type">0: 年月日 1:时间</param>
    public static string TimeToString(DateTime date, int type)
    {
        string str = string.Empty;
        switch (type)
        {
            case 0:
                // Month and day are not zero-padded.
                str = date.Year + "-" + date.Month + "-" + date.Day;
                break;
            case 1:

                break;
            default: break;
        }
        return str;
    }


    public static void GetTimeSlot()
    {
        
    }

    public static string GetTime(int longTime)
    {
        // Hours are not capped at 24, and each part is padded to two digits: 3725 gives 01:02:05.
        int hour = longTime / 3600;
        int fen = (longTime % (3600)) / 60;
        int miao = longTime % 60;
        string shour = hour > 9 ? hour.ToString() : "0" + hour.ToString();
        string sfen = fen > 9 ? fen.ToString() : "0" + fen.ToString();
        string smiao = miao > 9 ? miao.ToString() : "0" + miao.ToString();
        return shour + ":" + sfen + ":" + smiao;
    }
}
