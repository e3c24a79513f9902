/*
 * Static store of the client's shared game state: the current user, heroes, manors, the server
 * list, login settings and flags that many screens read and write. The lookups scan the hero and
 * manor lists one by one, returning the first id match, or null when the list is unset or has no
 * match. The nested CacheData class holds cached server data and update flags, and OpLog keeps a
 * rolling on-screen text log of recent operations.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CommonData
{
    // houseInfo.status values: 0 idle, 1 building or upgrading, 2 upgrade done (gain button), 3 working
    public enum BuildingState { DEFSULT = 0, UPGRADING = 1, UPGRADED = 2, BUILDING = 3 }
    /// <summary>
    /// Reference screen size of 960 by 640, kept as floats.
    /// </summary>
    public static float BaseHeight = 640;
    public static float BaseWidth = 960;
    public static List<Manors> ManorsList;
    public static List<int> OwnManorsIDs;
    public static TimeSpan TimeOffset;
    public static int CurrentManorId;
    public static int CurrentVisibleManorId;

    public static List<MsgSendItem> lastSendData = null;

    public static BattleData CurrentBattleData; 
    public static UserInfo User;
    public static UserInfo CurrentSceneUserInfo;
    public static SlaveInfo slaveInfo = new SlaveInfo();
    public static LoginInfo Login;
    public static int heroNumLimit ;
    public static List<HeroInfo> Heros;
    public static List<IPInfo> ipInfoList = new List<IPInfo>();

    public static IPInfo currentIpInfo;


    public static List<FBInfo> FB;
    public static int CurrentFBId;

    public static LveduoInfo lveDuoInfo = new LveduoInfo();
    public static uReadMailNum uReadMail = new uReadMailNum();
    private static int friendRequestNum ;
    public static int CurrentScenePlayerID;

    public static string SystemMessage;
    public static bool ShowSystemMessage;

    public static bool isWeekend;
    public static int stayAllTime;
    public static List<OnlineAwards> awardsList;

    private static bool getdaytaskreward;

    public static int backgroundVersion = 0;

    /// <summary>
    /// Returns the first hero whose id matches, or null if Heros is null or no hero matches.
    /// </summary>
    public static HeroInfo GetHeroByID(int id)
    {
        if (Heros != null)
        {
            for (int i = 0; i < Heros.Count; i++)
            {
                if (Heros[i].id == id)
                {
                    return Heros[i];
                }
            }
        }
        return null;
    }

    public static Manors GetManorsByID(int id)
    {
        if (ManorsList != null)
        {
            for (int i = 0; i < ManorsList.Count; i++)
            {
                if (ManorsList[i].id == id)
                {
                    return ManorsList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Resolves CurrentManorId through GetManorsByID, so it returns null when ManorsList is unset
    /// or has no manor with that id.
    /// </summary>
    public static Manors GetCurrentManor()
    {
        return GetManorsByID(CurrentManorId);
    }

    public static int FriendRequestNum
    {
        get {return friendRequestNum;}
        set {friendRequestNum = value;}
    }

    public static bool GetDayTaskReward
    {
        get {return getdaytaskreward;}
        set {getdaytaskreward = value;}
    }

    /// <summary>
    /// Static caches shared across screens: the three bNeed...Update flags start true, mapFBInfo
    /// starts empty and dicArchiteture starts null.
    /// </summary>
    public class CacheData
    {
        public static Dictionary<int ,Architeture> dicArchiteture = null;


        public static bool bNeedbuildArchitetureUpdate = true;

                public static bool bNeedKuoDiUpdate = true;

        public static bool bNeedTaskUpdate = true;
        
        public static Dictionary<int, Dictionary<string, object>> mapFBInfo = new Dictionary<int, Dictionary<string, object>>();
           
    }

    public class OpLog
    {
        public bool IsOpen;

        public string uID;

        public int opOrder;

        private List<string> Logs = new List<string>();
        /// <summary>
        /// Appends one entry and then redraws the whole log into the main controller's label.
        /// </summary>
        public  void ShowLog(string content)
        {
            // The oldest entry is dropped only when the count is above 15 before the add, so the
            // log grows to at most 16 lines: at 16, one is removed and the new one brings it back
            // to 16.
            if (Logs.Count > 15)
            {
                Logs.RemoveAt(0);
            }

            Logs.Add(content);

            // Rebuilds the full text on every call by concatenation, one entry per line, each
            // ending with a newline.
            string value = string.Empty;
            foreach (string s in Logs)
            {
                value = value + s + "\n";
            }

            // The label is written only when a MainControll instance exists, but the entry is
            // stored either way and shows up on the next call that finds one.
            if (MainControll.GetInstance() != null)
            {
                MainControll.GetInstance().lab_OpLog.text = value;
            }
        }
    }

    public static OpLog opLog = new OpLog();

    public static List<string> SystemMessageList = new List<string>();

  
}
