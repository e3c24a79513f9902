/*
 * Turns a manor message, a string-keyed dictionary, into a Manors object with its list of Houses
 * and, for occupied buildings, a Prison record. LoadFromJson overwrites scalar fields only for
 * keys that are present, so a partial update keeps earlier values. It always rebuilds the building
 * list from "houses" through ReadHouseFromJson. Building status is decided in two passes:
 * ReadHouseFromJson sets it from the occupation keys and CommonData's current and visible manor
 * ids, then LoadFromJson may force it to Prison. Loading also writes CommonData.TimeOffset from
 * the server time, and GetBuildingByID searches the list the last load built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 领地类
/// </summary>
public class Manors
{
    /// <summary>
    /// 领地id
    /// </summary>
    public int id;


    /// <summary>
    /// 城市名称
    /// </summary>
    public string name;

    /// <summary>
    /// 当前时间
    /// </summary>
    public DateTime now;


    /// <summary>
    /// 当前粮食数
    /// </summary>
    public int food;


    /// <summary>
    /// 当前金币数
    /// </summary>
    public int gold;


    /// <summary>
    /// 当前人口
    /// </summary>
    public int pop;


    /// <summary>
    /// 最大人口
    /// </summary>
    public int popmax;


    /// <summary>
    /// 建筑列表1
    /// </summary>
    public List<Houses> buildings;


    /// <summary>
    /// 地图大小
    /// </summary>
    public int size;


    /// <summary>
    /// 下次可以征收的时间
    /// </summary>
    public DateTime pubnexttime;


    /// <summary>
    /// 等级
    /// </summary>
    public int lev;


    /// <summary>
    /// 经验
    /// </summary>
    public int levexp;


    /// <summary>
    /// 下次开启地块的经验
    /// </summary>
    public int nextlevexp;


    public int lastlevexp;//上次开启地块的经验
    public Manors()
    {
    }

    /// <summary>
    /// Linear search for the first building whose id field (not houseid) equals the argument. It
    /// returns null before any load has filled buildings, or when nothing matches.
    /// </summary>
    public Houses GetBuildingByID(int id)
    {
        if (buildings!=null)
        {
            foreach (Houses building in buildings)
            {
                if (building.id == id)
                {
                    return building;
                }
            }
        }
        return null;
    }

    public void LoadFromJson(Dictionary<string, object> msg)
    {
        // id is read unconditionally. The keys below are applied only when present, so a message
        // carrying a subset of fields leaves the others as they were.
        id = DictionaryUnity.GetSafeIntValue(msg, "id");

        if (msg.ContainsKey("food"))
        {
            food = DictionaryUnity.GetSafeIntValue(msg, "food");
        }

        if (msg.ContainsKey("gold"))
        {
            gold = DictionaryUnity.GetSafeIntValue(msg, "gold");
        }

        if (msg.ContainsKey("currentcross"))
        {
            // The message key currentcross is what fills size.
            size = DictionaryUnity.GetSafeIntValue(msg, "currentcross");
        }

        if (msg.ContainsKey("popmax"))
        {
            popmax = DictionaryUnity.GetSafeIntValue(msg, "popmax");
        }

        if (msg.ContainsKey("popnow"))
        {
            pop = DictionaryUnity.GetSafeIntValue(msg, "popnow");
        }

        if (msg.ContainsKey("pubnexttime"))
        {
            // pubnexttime is fetched as a string while now below is fetched as an int; both go
            // through MathCal.ConvertTimestampToDateTime.
            pubnexttime = MathCal.ConvertTimestampToDateTime(DictionaryUnity.GetSafeStringValue(msg, "pubnexttime"));
        }

        if (msg.ContainsKey("lev"))
        {
            lev = DictionaryUnity.GetSafeIntValue(msg, "lev");
        }

        if (msg.ContainsKey("levexp"))
        {
            levexp = DictionaryUnity.GetSafeIntValue(msg, "levexp");
        }
        if (msg.ContainsKey("nextlevexp"))
        {
            nextlevexp = DictionaryUnity.GetSafeIntValue(msg, "nextlevexp");
        }
        if (msg.ContainsKey("lastlevexp"))
        {
            lastlevexp = DictionaryUnity.GetSafeIntValue(msg, "lastlevexp");
        }

        if (msg.ContainsKey("now"))
        {
            now = MathCal.ConvertTimestampToDateTime(DictionaryUnity.GetSafeIntValue(msg, "now"));
            // Stores server time minus the local clock at load time. For a server time of 12:00:05
            // against a local 12:00:00 the offset is +5 seconds, and adding it to DateTime.Now
            // gives the server's clock as of this message.
            CommonData.TimeOffset = now - System.DateTime.Now;
        }

        List<object> listBuildings = DictionaryUnity.GetSafeListValue(msg, "houses");
        // The list is replaced on every load, even when the message has no houses key, so
        // buildings from the previous load never survive. An absent or empty list leaves buildings
        // empty rather than null.
        buildings = new List<Houses>();
        if (listBuildings != null && listBuildings.Count > 0)
        {
            foreach (object oHouse in listBuildings)
            {
                Dictionary<string, object> dicHouse = oHouse as Dictionary<string, object>;
                // Entries that are not dictionaries are logged with the list size and skipped, so
                // the remaining houses still load.
                if (dicHouse == null)
                {
                    Debug.Log("@@@@@@@@@@@@@@@@@@@@" + listBuildings.Count);
                    continue;
                }
                Houses building = ReadHouseFromJson(dicHouse);
                // Second status pass, run after ReadHouseFromJson: an occupied building that is
                // not Operating is set to Prison whenever this manor is not
                // CommonData.CurrentVisibleManorId. Example: manor id 7, visible manor 9, a
                // building with a prison and status Conquered becomes Prison; the same building
                // loaded while manor 7 is visible keeps Conquered.
                if (building.prison != null && building.status != (int)HouseState.Operating && id != CommonData.CurrentVisibleManorId)
                {
                    building.status = (int)HouseState.Prison;
                }
                buildings.Add(building);
            }
        }
    }
    /// <summary>
    /// Static and uses no Manors state, only CommonData. Every list field of the result is
    /// non-null, and prison is non-null only when the conqueredfarmid key exists.
    /// </summary>
    public static Houses ReadHouseFromJson(Dictionary<string, object> dicHouse)
    {
        Houses newHouse = new Houses();
        newHouse.houseid = DictionaryUnity.GetSafeIntValue(dicHouse, "houseid");
        newHouse.houselv = DictionaryUnity.GetSafeIntValue(dicHouse, "houselv");
        newHouse.housetype = DictionaryUnity.GetSafeIntValue(dicHouse, "housetype");
        newHouse.id = DictionaryUnity.GetSafeIntValue(dicHouse, "id");
        // The flag is inverted relative to the wire value: canupgrade 0 yields canbeupdate true,
        // and any other value yields false.
        newHouse.canbeupdate = DictionaryUnity.GetSafeIntValue(dicHouse, "canupgrade") == 0 ? true : false;
        newHouse.reason = DictionaryUnity.GetSafeStringValue(dicHouse, "reason");

        List<object> lisPos = DictionaryUnity.GetSafeListValue(dicHouse, "pos");
        if (lisPos != null)
        {
            // Grid position to world position: each coordinate is divided by 10, scaled by
            // DragObjectParameter.Width and offset by DataManager.MinBorder, with MinBorder.y
            // feeding world z. Example: pos [25, 40] with Width 2 and MinBorder (-10, -20) gives
            // (-5, 0, -12). The casts need at least two boxed int entries.
            newHouse.pos = new Vector3((int)lisPos[0] / 10f * DragObjectParameter.Width + DataManager.MinBorder.x,
                  0, (int)lisPos[1] / 10f * DragObjectParameter.Width + DataManager.MinBorder.y);
  
        }

        List<object> lisSize = DictionaryUnity.GetSafeListValue(dicHouse, "size");
        if (lisSize != null)
        {
            // Size likewise needs two boxed int entries; when the key is absent, size stays
            // Vector2.zero.
            newHouse.size = new Vector2((int)lisSize[0], (int)lisSize[1]);
        }
        newHouse.angle = DictionaryUnity.GetSafeIntValue(dicHouse, "angle");

        List<object> lisSellMoney = DictionaryUnity.GetSafeListValue(dicHouse, "sellmoney");
        // sellmoney is read as [food, gold]; with fewer than two entries, both fields stay 0.
        if (lisSellMoney != null && lisSellMoney.Count > 1)
        {
            newHouse.sellfood = (int)lisSellMoney[0];
            newHouse.sellGold = (int)lisSellMoney[1];
        }
        newHouse.hidenresourse = new List<int>();
        // hidenresourse ends up as [0, 0] when the key is absent, as the first two values when the
        // list has at least two, and as an empty list when it has fewer.
        if (dicHouse.ContainsKey("hidenresourse"))
        {
            
            List<object> lisHidenRes = DictionaryUnity.GetSafeListValue(dicHouse, "hidenresourse");
            if (lisHidenRes.Count > 1)
            {
                newHouse.hidenresourse.Add((int)lisHidenRes[0]);
                newHouse.hidenresourse.Add((int)lisHidenRes[1]);
            }
        }
        else
        {
            newHouse.hidenresourse.Add(0);
            newHouse.hidenresourse.Add(0);
        }
        newHouse.status = DictionaryUnity.GetSafeIntValue(dicHouse, "status");

        newHouse.upgraderequire = new List<int>();

        if (dicHouse.ContainsKey("upgraderequire"))
        {
            List<object> lisUpgrade = DictionaryUnity.GetSafeListValue(dicHouse, "upgraderequire");
            // upgraderequire keeps exactly the first three values when at least three are sent.
            // Otherwise, or when the key is absent, it stays empty.
            if (lisUpgrade != null && lisUpgrade.Count > 2)
            {
                newHouse.upgraderequire.Add((int)lisUpgrade[0]);
                newHouse.upgraderequire.Add((int)lisUpgrade[1]);
                newHouse.upgraderequire.Add((int)lisUpgrade[2]);
            }
        }
        newHouse.upgrade = new List<string>();
        // oUpdate is only an out target, since TryGetValue overwrites it. The same variable is
        // reused for the harvest and occupation lookups below.
        object oUpdate = new object();
        if (dicHouse.TryGetValue("upgrade", out oUpdate))
        {
            Dictionary<string, object> dicUpdate = oUpdate as Dictionary<string, object>;
            // upgrade holds [stime, etime] as decimal strings of the nested dictionary's ints, and
            // stays empty when the key is absent.
            newHouse.upgrade.Add(DictionaryUnity.GetSafeIntValue(dicUpdate, "stime").ToString());
            newHouse.upgrade.Add(DictionaryUnity.GetSafeIntValue(dicUpdate, "etime").ToString());
        }

        newHouse.harvest = new List<string>();
        if (dicHouse.TryGetValue("harvest", out oUpdate))
        {
            Dictionary<string, object> dicHarvest = oUpdate as Dictionary<string, object>;
            // harvest holds [stime, etime, soldierid, num] as strings in that fixed order, so
            // readers must index it by position.
            newHouse.harvest.Add(DictionaryUnity.GetSafeIntValue(dicHarvest, "stime").ToString());
            newHouse.harvest.Add(DictionaryUnity.GetSafeIntValue(dicHarvest, "etime").ToString());
            newHouse.harvest.Add(DictionaryUnity.GetSafeIntValue(dicHarvest, "soldierid").ToString());
            newHouse.harvest.Add(DictionaryUnity.GetSafeIntValue(dicHarvest, "num").ToString());
        }

        // The mere presence of conqueredfarmid marks the building as occupied. All Prison values
        // are then read from the house dictionary itself, not from a nested object.
        if (dicHouse.TryGetValue("conqueredfarmid", out oUpdate))
        {
            newHouse.prison = new Prison();
            newHouse.prison.nextcollecttime = MathCal.ConvertTimestampToDateTime(DictionaryUnity.GetSafeIntValue(dicHouse, "nextcollecttime"));
            newHouse.prison.conqueredfarmid = DictionaryUnity.GetSafeIntValue(dicHouse, "conqueredfarmid");
            newHouse.prison.conqueredid = DictionaryUnity.GetSafeIntValue(dicHouse, "conqueredid");
            newHouse.prison.conqueredname = DictionaryUnity.GetSafeStringValue(dicHouse, "conqueredname");
            newHouse.prison.conqueredpic = DictionaryUnity.GetSafeIntValue(dicHouse, "conqueredpic");
            newHouse.prison.conqueredreleasetime = MathCal.ConvertTimestampToDateTime(DictionaryUnity.GetSafeIntValue(dicHouse, "conqueredreleasetime"));
            newHouse.prison.endTime = DictionaryUnity.GetSafeIntValue(dicHouse, "endtime");
            newHouse.prison.masterid = DictionaryUnity.GetSafeIntValue(dicHouse, "conqueredownerid");
            newHouse.prison.masterfarmid = DictionaryUnity.GetSafeIntValue(dicHouse, "conqueredownerfarmid");
            // Status precedence: Normal is first promoted to Conquered. A building whose
            // conqueredfarmid equals CommonData.CurrentManorId then becomes Operating whatever its
            // status. Otherwise it becomes Prison when the visible manor differs from the current
            // manor.
            if (newHouse.status == (int)HouseState.Normal)
            {
                newHouse.status = (int)HouseState.Conquered;
            }
            if (newHouse.prison.conqueredfarmid == CommonData.CurrentManorId)
            {
                newHouse.status = (int)HouseState.Operating;
            }
            else if (CommonData.CurrentVisibleManorId != CommonData.CurrentManorId)
            {
                newHouse.status = (int)HouseState.Prison;
            }
        }
        else
        {
            newHouse.prison = null;
        }

        return newHouse;
    }
}

/// <summary>
/// 建筑数据
/// </summary>
public class Houses
{
    /// <summary>
    /// 建筑id
    /// </summary>
    public int houseid;

    /// <summary>
    /// 建筑等级
    /// </summary>
    public int houselv;

    /// <summary>
    /// 建筑类型
    /// </summary>
    public int housetype;

    /// <summary>
    /// 方块id
    /// </summary>
    public int id;

    /// <summary>
    /// 方块位置
    /// </summary>
    public Vector3 pos;


    /// <summary>
    /// 方块大小
    /// </summary>
    public Vector2 size;


    /// <summary>
    /// 建筑角度
    /// </summary>
    public int angle;


    /// <summary>
    /// 建筑状态
    /// </summary>
    public int status;


    /// <summary>
    /// 出售获得的金币
    /// </summary>
    public int sellGold;


    /// <summary>
    /// 出售获得的粮食
    /// </summary>
    public int sellfood;


    /// <summary>
    /// 是否能升级
    /// </summary>
    public bool canbeupdate;


    /// <summary>
    /// 不能升级原因
    /// </summary>
    public string reason;


    /// <summary>
    /// 隐藏资源
    /// </summary>
    public List<int> hidenresourse;


    /// <summary>
    /// 升级需求
    /// </summary>
    public List<int> upgraderequire;

    /// <summary>
    /// 升级，改建生产所需时间
    /// </summary>
    public List<string> upgrade;


    /// <summary>
    /// 征收时间和数量
    /// </summary>
    public List<string> harvest;


    /// <summary>
    /// 占领
    /// </summary>
    public Prison prison;
}


/// <summary>
/// 占领
/// </summary>
public class Prison
{
    /// <summary>
    /// 下次收取时间
    /// </summary>
    public DateTime nextcollecttime;


    /// <summary>
    /// 可收取保存的另一方领地ID
    /// </summary>
    public int conqueredfarmid;


    /// <summary>
    /// 被占领的玩家ID
    /// </summary>
    public int conqueredid;


    /// <summary>
    /// 被占领的玩家昵称
    /// </summary>
    public string conqueredname;


    /// <summary>
    /// 被占领的玩家头象
    /// </summary>
    public int conqueredpic;


    /// <summary>
    /// 结束时间
    /// </summary>
    public DateTime conqueredreleasetime;


    /// <summary>
    /// 占领的天数
    /// </summary>
    public int endTime;


    /// <summary>
    /// 占领方玩家ID
    /// </summary>
    public int masterid;


    /// <summary>
    /// 占领方领地ID
    /// </summary>
    public int masterfarmid;
}
