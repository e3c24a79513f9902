/*
 * Builds a BattleData object from server battle JSON that has already been parsed into nested
 * dictionaries and lists, then attaches timed action lists to each unit and a settlement summary.
 * LoadFromBattleJson is the main path. It first mirrors the payload when the current account is
 * the right-side player, then feeds the battlefield section to LoadFromJson for header fields,
 * base stats and troop placement, and finally calls ReplaceBattleInfo to parse steps and rewards.
 * SetSoldierArrayAndInfo loads the soldier and hero base stat tables before it places troops,
 * because FillSoliders copies stats and converts grid positions from those tables. GetActions
 * turns each unit's step array into a list of timed SoldierAction entries.
 */
using UnityEngine;
using System.Collections.Generic;
using LuaInterface;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using SmithCache;

public class BattleData
{
    //内城id
    private int m_type;
    //攻城id
    private int m_userId;
    //背景
    private int m_bgId;
    //是否为主城
    private int m_isManager;
    //城防
    private int m_lhp;
    /// <summary>
    /// Right-side counterpart of m_lhp; both are read from the lhp and rhp keys only when present.
    /// </summary>
    private int m_rhp;
    //攻城军队（子增建筑）
    private Dictionary<int, SoldierInfo> m_leftTroops;
    //防守军队（子增建筑）
    private Dictionary<int, SoldierInfo> m_rightTroops;
    //子增建筑行军
    private Dictionary<int, int> m_standby;
    //英雄
    private List<int> m_heroStandby;
    //子增士兵数据
    private Dictionary<int, SoldierInfo> m_soldierBaseInfos;
    //子增英雄数据
    private Dictionary<int, SoldierInfo> m_heroBaseInfos;

    //主城英雄
    private int m_heroid;
    /// <summary>
    /// Right-side hero id; ReplaceBattleInfo treats 0 and -1 as meaning no hero.
    /// </summary>
    private int m_Rheroid;

    //内城名称
    private string m_leftManorname;
    /// <summary>
    /// Right-side manor name, read from rmanorname.
    /// </summary>
    private string m_rightManorname;

    //城池信息
    private List<BattleDataManorInfo> m_manorInfos;

    //玩家信息
    private string m_leftPlayName;
    private string m_rightPlayName;
    
    //玩家头像
    private int m_leftPlayIcon;
    private int m_rightPlayIcon;
	
	//玩家城池等级
    private int m_leftManorLv;
    private int m_rightManorLv;
	
	//是否玩家位于右侧
	private bool bePlayerInRight = false;
    //战报
    private ZhanBao m_battleSettlement;
	//此场战斗左侧是否首发
    //战斗结束后结算
    public int battleTime;
    public int enemyManorId;
	//战场对话
	public string leftWord = string.Empty;
	public string rightWord = string.Empty;
	public bool beTalked = false;
	public bool beLeftFirst = false;
    /// <summary>
    /// Set to true whenever the report's notice value is nonzero, both in LoadFromBattleJson and in
    /// ReplaceBattleInfo.
    /// </summary>
    public bool beNotice = false;
	
	
    public int Type { get { return m_type; } set { m_type = value; } }
    public int UserId { get { return m_userId; } set { m_userId = value; } }
    public int BgId { get { return m_bgId; } set { m_bgId = value; } }
    public int IsManager { get { return m_isManager; } set { m_isManager = value; } }
    public int LHp { get { return m_lhp; } set { m_lhp = value; } }
    public int RHp { get { return m_rhp; } set { m_rhp = value; } }
    /// <summary>
    /// Each collection property creates an empty container on first read, so the parsing code can
    /// add to it without null checks; assigning null only clears it until the next read recreates
    /// it.
    /// </summary>
    public Dictionary<int, SoldierInfo> LeftTroops { get { if (m_leftTroops == null)m_leftTroops = new Dictionary<int, SoldierInfo>(); return m_leftTroops; } set { m_leftTroops = value; } }
    public Dictionary<int, SoldierInfo> RightTroops { get { if (m_rightTroops == null)m_rightTroops = new Dictionary<int, SoldierInfo>(); return m_rightTroops; } set { m_rightTroops = value; } }
    public Dictionary<int, int> Standby { get { if (m_standby == null)m_standby = new Dictionary<int, int>(); return m_standby; } set { m_standby = value; } }
    public List<int> HeroStandby { get { if (m_heroStandby == null)m_heroStandby = new List<int>(); return m_heroStandby; } set { m_heroStandby = value; } }
    public Dictionary<int, SoldierInfo> SoldierBaseInfos { get { if (m_soldierBaseInfos == null)m_soldierBaseInfos = new Dictionary<int, SoldierInfo>(); return m_soldierBaseInfos; } set { m_soldierBaseInfos = value; } }
    public Dictionary<int, SoldierInfo> HeroBaseInfos { get { if (m_heroBaseInfos == null)m_heroBaseInfos = new Dictionary<int, SoldierInfo>(); return m_heroBaseInfos; } set { m_heroBaseInfos = value; } }
    public int Heroid { get { return m_heroid; } set { m_heroid = value; } }
    public int RHeroid { get { return m_Rheroid; } set { m_Rheroid = value; } }
    public string LeftManorname { get { return m_leftManorname; } set { m_leftManorname = value; } }
    public string RightManorname { get { return m_rightManorname; } set { m_rightManorname = value; } }
    public List<BattleDataManorInfo> ManorInfos { get { if (m_manorInfos == null)m_manorInfos = new List<BattleDataManorInfo>(); return m_manorInfos; } set { m_manorInfos = value; } }
    public string LeftPlayName { get { return m_leftPlayName; } set { m_leftPlayName = value; } }
    public string RightPlayName { get { return m_rightPlayName; } set { m_rightPlayName = value; } }
    public int LeftPlayIcon { get { return m_leftPlayIcon; } set { m_leftPlayIcon = value; } }
    public int RightPlayIcon { get { return m_rightPlayIcon; } set { m_rightPlayIcon = value; } }
    public int LeftManorLv { get { return m_leftManorLv; } set { m_leftManorLv = value; } }
    public int RightManorLv { get { return m_rightManorLv; } set { m_rightManorLv = value; } }
    /// <summary>
    /// Stays null until ReplaceBattleInfo builds a new ZhanBao; LoadFromJson on its own leaves it
    /// unset.
    /// </summary>
    public ZhanBao BattleSettlement { get { return m_battleSettlement; } set { m_battleSettlement = value; } }

    //这里的字典类型就是json对象
    //返回BattleData
    public static BattleData LoadFromJson(Dictionary<string, object> infos)
    {
        // During key steps 1 and 2 of the beginner guide, the left troops and the standby list are
        // overwritten in the incoming dictionary itself, so the caller's dictionary changes too.
        if (BeginnersGuideController.GetInstance() != null)
        {
            if (BeginnersGuideController.GetInstance().b_isGuide)
            {
                if (BeginnersGuideController.GetInstance().CurrentKeyGuideStep == 1
                    || BeginnersGuideController.GetInstance().CurrentKeyGuideStep == 2)
                {
                    // The replacement uses the layout FillSoliders reads: six non-hero units with
                    // object ids 1005 down to 1000, x 0, y 5 down to 0, and soldier id 101, plus
                    // one standby entry with key 101 and value 0.
                    infos["ltroops"] = Json.Deserialize("[[1005,0,0,5,101],[1004,0,0,4,101],[1003,0,0,3,101],[1002,0,0,2,101],[1001,0,0,1,101],[1000,0,0,0,101]]");
                    infos["standby"] = Json.Deserialize("[[101,0]]");
                }
            }
        }
        BattleData battleData = new BattleData();
        // The guarded keys are read with a direct (int) unbox, so the stored value must be a boxed
        // int; any other boxed type throws InvalidCastException.
        if (infos.ContainsKey("type"))
        {
            battleData.Type = (int)DictionaryUnity.GetSafeKeyValue(infos, "type");
        }
        if (infos.ContainsKey("userid"))
        {
            battleData.UserId = (int)DictionaryUnity.GetSafeKeyValue(infos, "userid");
        }
        if (infos.ContainsKey("ismanager"))
        {
            battleData.IsManager = (int)DictionaryUnity.GetSafeKeyValue(infos, "ismanager");
        }
        if (infos.ContainsKey("lhp"))
        {
            battleData.LHp = (int)DictionaryUnity.GetSafeKeyValue(infos, "lhp");
        }
        if (infos.ContainsKey("rhp"))
        {
            battleData.RHp = (int)DictionaryUnity.GetSafeKeyValue(infos, "rhp");
        }
        // These fields go through the GetSafe helpers without a ContainsKey check, so the value of
        // an absent key depends on DictionaryUnity.
        battleData.BgId = DictionaryUnity.GetSafeIntValue(infos, "background");
        battleData.Heroid = DictionaryUnity.GetSafeIntValue(infos, "heroid");
        battleData.RHeroid = DictionaryUnity.GetSafeIntValue(infos, "rheroid");

        battleData.LeftManorname = DictionaryUnity.GetSafeStringValue(infos, "manorname");
        battleData.RightManorname = DictionaryUnity.GetSafeStringValue(infos, "rmanorname");
        
        battleData.LeftManorLv = DictionaryUnity.GetSafeIntValue(infos, "manorlev");
        battleData.RightManorLv = DictionaryUnity.GetSafeIntValue(infos, "rmanorlev");

        //城池信息
        List<object> manors = DictionaryUnity.GetSafeKeyValue(infos, "manor") as List<object>;
        // Each manor entry is a list of the form [manorId, name].
        if (manors != null)
        {
            // The foreach casts every element to List<object>, so an entry that is not a list
            // throws.
            foreach(List<object> manorData in manors)
            {
                BattleDataManorInfo manorinfo = new BattleDataManorInfo();
                manorinfo.manorId = (int)manorData[0];
                manorinfo.manorName = manorData[1].ToString();
                battleData.ManorInfos.Add(manorinfo);
            }
        }
        //玩家信息
        List<object> lPlayerInfos = DictionaryUnity.GetSafeKeyValue(infos, "lplayerinfo") as List<object>;
        // Player info lists have the form [name, iconId]; both the left and right lists need at
        // least two elements.
        if (lPlayerInfos != null)
        {
            battleData.LeftPlayName = lPlayerInfos[0].ToString();
            battleData.LeftPlayIcon = (int)lPlayerInfos[1];
        }
        List<object> rPlayerInfos = DictionaryUnity.GetSafeKeyValue(infos, "rplayerinfo") as List<object>;
        if (rPlayerInfos != null)
        {
            battleData.RightPlayName = rPlayerInfos[0].ToString();
            battleData.RightPlayIcon = (int)rPlayerInfos[1];
        }
        //子增兵种介绍
        battleData.SetSoldierArrayAndInfo(infos);

        //行军
        List<object> standbys = DictionaryUnity.GetSafeKeyValue(infos, "standby") as List<object>;
        if (standbys != null)
        {
            // Each standby entry is [key, value]; when a key repeats, the later value overwrites
            // the earlier one.
            foreach (object standby in standbys)
            {
                List<object> soldier = standby as List<object>;
                battleData.Standby[(int)soldier[0]] = (int)soldier[1];
            }
            //需要重新给加兵排个序，不然左右兵可能被遮挡
            List<KeyValuePair<int, int>> list = new List<KeyValuePair<int, int>>(battleData.Standby);
            list.Sort(delegate(KeyValuePair<int, int> s1, KeyValuePair<int, int> s2)
            {
                return s1.Key.CompareTo(s2.Key);
            });
            battleData.Standby.Clear();
            foreach (KeyValuePair<int, int> kvp in list)
            {
                battleData.Standby.Add(kvp.Key, kvp.Value);
            }
        }
        //行军的英雄
        List<object> hstandby = DictionaryUnity.GetSafeKeyValue(infos, "herostandby") as List<object>;
        if (hstandby != null)
        {
            // The foreach unboxes each herostandby element to int and keeps the original list
            // order.
            foreach (int standby in hstandby)
            {
                battleData.HeroStandby.Add(standby);
            }
        }
        // Steps and settlement are not parsed here; LoadFromBattleJson calls ReplaceBattleInfo
        // afterwards for those.
        return battleData;
    }
    /// <summary>
    /// Base stat tables are loaded before troops because FillSoliders looks up each unit in
    /// SoldierBaseInfos or HeroBaseInfos. If the order were reversed, units would keep their raw
    /// positions and get no stats. Left troops come from ltroops, or from ltroop when ltroops gives
    /// no list; right troops come only from rtroops. Calling this again rebuilds the units under
    /// the same object ids and replaces the earlier SoldierInfo objects.
    /// </summary>
    private void SetSoldierArrayAndInfo(Dictionary<string, object> infos)
    {
        List<object> soldierInfos = DictionaryUnity.GetSafeKeyValue(infos, "soldierinfo") as List<object>;
        if (soldierInfos != null)
        {
            GetAllSoldierBaseInfo(soldierInfos);
        }
        List<object> heroInfos = DictionaryUnity.GetSafeKeyValue(infos, "heroinfo") as List<object>;
        if (heroInfos != null)
        {
            GetAllHeroBaseInfo(heroInfos);
        }
        List<object> ltroops = DictionaryUnity.GetSafeKeyValue(infos, "ltroops") as List<object>;
        if (ltroops != null)
        {
            FillSoliders(ltroops, false);
        }
        else
        {
            ltroops = DictionaryUnity.GetSafeKeyValue(infos, "ltroop") as List<object>;
            if (ltroops != null)
            {
                FillSoliders(ltroops, false);
            }
        }
        List<object> rtroops = DictionaryUnity.GetSafeKeyValue(infos, "rtroops") as List<object>;
        if (rtroops != null)
        {
            FillSoliders(rtroops, true);
        }
    }
    //根据战场内容修改battleData,(有战斗步骤时)
    public void ReplaceBattleInfo(Dictionary<string, object> infos)
    {
        // Running damage total for left units, written to the debug log after the steps are read.
        int sum = 0;
        // When the report has a battlefield section, the troops are rebuilt from it, so the step
        // parsing below attaches actions to freshly built units.
        Dictionary<string, object> battleField = DictionaryUnity.GetSafeDictionaryValue(infos, "battlefield");
        if (battleField != null)
        {
            SetSoldierArrayAndInfo(battleField);
        }
        // The duration is etime minus stime; for example, 1030 - 1000 = 30.
        battleTime = DictionaryUnity.GetSafeIntValue(infos, "etime") - DictionaryUnity.GetSafeIntValue(infos, "stime");
        Debug.Log(battleTime);
        beNotice = DictionaryUnity.GetSafeIntValue(infos, "notice") == 0 ? false : true;
        List<object> steps = DictionaryUnity.GetSafeKeyValue(infos, "steps") as List<object>;
        if (steps != null)
        {
            foreach (object step in steps)
            {
                List<object> soliderdata = step as List<object>;
                // Each step has the form [objectId, side, action...], where side 0 means left and
                // any other value means right; a step whose unit is missing from its side is only
                // logged.
                int soldierid = (int)soliderdata[0];
                int soliderleft = 0;
                // When the payload was mirrored for a right-side player, the troops were swapped,
                // so the side flag is inverted here: 0 becomes 1 and any other value becomes 0.
                if (bePlayerInRight)
                {
                    int itemp = (int)soliderdata[1];
                    if (itemp == 0)
                    {
                        soliderleft = 1;
                    }
                    else
                    {
                        soliderleft = 0;
                    }
                }
                else
                {
                    soliderleft = (int)soliderdata[1];

                }
                if (soliderleft == 0)
                {
                    if (LeftTroops.ContainsKey(soldierid))
                    {
                        LeftTroops[soldierid].SoldierActions = GetActions(soliderdata);
                        // Adds the damage this unit's attacks deal to target id -1, as computed by
                        // GetTotalHarmById.
                        sum += GetTotalHarmById(LeftTroops[soldierid].SoldierActions, -1);
                    }
                    else
                    {
                        Debug.LogError("can no");
                    }
                }
                else if (RightTroops.ContainsKey(soldierid))
                {
                    RightTroops[soldierid].SoldierActions = GetActions(soliderdata);
                }
                else
                {
                    Debug.LogError(" no exit " + soldierid);
                }
            }
        }
        Debug.Log(sum);
        //战斗结算步骤

        m_battleSettlement = new ZhanBao();
        // Any nonzero iswin value counts as a win.
        m_battleSettlement.isWin = DictionaryUnity.GetSafeIntValue(infos, "iswin") == 0 ? false : true;
        m_battleSettlement.star = DictionaryUnity.GetSafeIntValue(infos, "istar");
        m_battleSettlement.lottery = DictionaryUnity.GetSafeIntValue(infos, "lottery");
        m_battleSettlement.warID = DictionaryUnity.GetSafeIntValue(infos, "id");
        // IsNewProtect is true only when the left manor level is strictly below the user's
        // NewProtectLevel: level 4 against 5 gives true, and 5 against 5 gives false.
        if (LeftManorLv < CommonData.User.NewProtectLevel)
        { 
            m_battleSettlement.IsNewProtect = true;
        }
        else
        { 
            m_battleSettlement.IsNewProtect = false;
        }
        List<object> settlements = DictionaryUnity.GetSafeListValue(infos, "settlement");
        if (settlements != null)
        {
            // The five base rewards are read only when the list has at least five entries. The
            // item id and prestige are optional sixth and seventh entries, so a list of six sets
            // the item but not prestige.
            if (settlements.Count > 4 )
            {
                m_battleSettlement.rewardLegion = (int)settlements[0];
                m_battleSettlement.rewardHeroExp = (int)settlements[1];
                m_battleSettlement.rewardGold = (int)settlements[2];
                m_battleSettlement.rewardFood = (int)settlements[3];
                m_battleSettlement.rewardExp = (int)settlements[4];
            }
            //如果有物品奖励,这里读的是技能书
            if (settlements.Count > 5)
            {
                m_battleSettlement.rewardItemID = (int)settlements[5];
            }
            if (settlements.Count > 6)
            {
                m_battleSettlement.rewardPrestige = (int)settlements[6];
            }
        }

        m_battleSettlement.myZhansun = new List<Zhansun>();
        List<object> myZhansun = DictionaryUnity.GetSafeListValue(infos, "ldead");
        // Each ldead entry has the form [soldierId, count]; ldeadrecover uses the same layout and
        // may be absent.
        List<object> ldeadrecover = DictionaryUnity.GetSafeListValue(infos, "ldeadrecover");
        if (myZhansun != null)
        {
            foreach (List<object> bingzhong in myZhansun)
            {
                Zhansun zs = new Zhansun();
                zs.soldierId = (int)bingzhong[0];
                zs.soldierNum = (int)bingzhong[1];
                // The first ldeadrecover entry with the same soldier id supplies extraNum; without
                // a match, extraNum keeps its default.
                if (ldeadrecover != null)
                {
                    foreach (List<object> bingzhong1 in ldeadrecover)
                    {
                        if ((int)bingzhong1[0] == zs.soldierId)
                        {
                            zs.extraNum = (int)bingzhong1[1];
                            break;
                        }
                    }

                }
                m_battleSettlement.myZhansun.Add(zs);
            }
        }


        //以下都是额外奖励
        List<object> lotherinfo = DictionaryUnity.GetSafeListValue(infos, "lotherinfo");
        // Extra rewards require at least five entries; a shorter list leaves every extra field at
        // its default.
        if ((lotherinfo != null) && (lotherinfo.Count >= 5))
        {
            m_battleSettlement.extraLegion = (int)lotherinfo[0];
            m_battleSettlement.extraHeroExp = (int)lotherinfo[1];
            m_battleSettlement.extraGold = (int)lotherinfo[2];
            m_battleSettlement.extraFood = (int)lotherinfo[3];
            m_battleSettlement.extraExp = (int)lotherinfo[4];
        }


        //敌方阵亡
        m_battleSettlement.enemyZhansun = new List<Zhansun>();
        // Enemy losses use the same [soldierId, count] layout, with no recovery data.
        List<object> enemyZhansun = DictionaryUnity.GetSafeListValue(infos, "rdead");
        if (enemyZhansun != null)
        {
            foreach (List<object> bingzhong in enemyZhansun)
            {
                Zhansun zs = new Zhansun();
                zs.soldierId = (int)bingzhong[0];
                zs.soldierNum = (int)bingzhong[1];
                m_battleSettlement.enemyZhansun.Add(zs);
            }
        }

        // Hero ids are read again from the battlefield section and replace the ones LoadFromJson
        // set; rheroid is read whether or not its key is present.
        if (battleField.ContainsKey("heroid"))
        {
            Debug.Log(battleField["heroid"]);
            m_heroid = DictionaryUnity.GetSafeIntValue(battleField, "heroid");
        }
        else { Debug.Log("heroid not"); }
        m_Rheroid = DictionaryUnity.GetSafeIntValue(battleField, "rheroid");

        //我方英雄阵亡
        if (m_heroid != 0 && m_heroid != -1)
        {
            // Any id other than 0 or -1 must already be a key in HeroBaseInfos, filled from
            // heroinfo; otherwise the dictionary indexer throws KeyNotFoundException.
            m_battleSettlement.myHeroName = HeroBaseInfos[m_heroid].SoliderName;
            m_battleSettlement.myHeroPid = HeroBaseInfos[m_heroid].PicId;
        }
        //敌方阵亡
        if (m_Rheroid != 0 && m_Rheroid != -1)
        {
            m_battleSettlement.enemyHeroName = HeroBaseInfos[m_Rheroid].SoliderName;
            m_battleSettlement.enemyHeroPid = HeroBaseInfos[m_Rheroid].PicId;
        }
    }
    /// <summary>
    /// Each troop entry has the form [objectId, heroFlag, x, y, soldierId], where heroFlag 1 marks
    /// a hero. Units are keyed by objectId, so a repeated id replaces the earlier unit. Left units
    /// get BOwer true and right units get false. When no base info exists for the soldier id, the
    /// unit keeps its raw server position and gets no stats.
    /// </summary>
    private void FillSoliders(List<object> troops, bool beEnemy)
    {
        foreach (object singleSoldier in troops)
        {
            //一个士兵的数据
            List<object> soldierdata = singleSoldier as List<object>;
            bool bHero = (int)soldierdata[1] == 1 ? true : false;
            SoldierInfo soldier = new SoldierInfo();
            soldier.ObjectId = (int)soldierdata[0];
            
            soldier.BHero = (int)soldierdata[1] == 1 ? true : false;
            soldier.Position = new IntVector((int)soldierdata[2], (int)soldierdata[3]);
            soldier.SoliderId = (int)soldierdata[4];
            if (beEnemy)
            {
                soldier.BOwer = false;
                RightTroops[soldier.ObjectId] = soldier;
            }
            else
            {
                soldier.BOwer = true;
                LeftTroops[soldier.ObjectId] = soldier;
            }
            if (!bHero)
            {
                if (SoldierBaseInfos.ContainsKey(soldier.SoliderId))
                    FillSoldierBaseInfo(soldier, SoldierBaseInfos[soldier.SoliderId]);
            }
            else
            {
                if (HeroBaseInfos.ContainsKey(soldier.SoliderId))
                    FillSoldierBaseInfo(soldier, HeroBaseInfos[soldier.SoliderId]);
            }
        }
    }

    /// <summary>
    /// Copies the shared stats from a base entry onto a placed unit and then converts the unit's
    /// position to grid coordinates. Because the conversion mirrors the position, a second call on
    /// the same unit flips it back to the server position, so the method must run once per unit.
    /// </summary>
    public static void FillSoldierBaseInfo(SoldierInfo soldier, SoldierInfo baseInfo)
    {
        soldier.SoliderId = baseInfo.SoliderId;
        soldier.SoldierType = baseInfo.SoldierType;
        soldier.Hp = baseInfo.Hp;
        //受到攻击时减少的hp
        soldier.Attack = baseInfo.Attack;
        soldier.AttackType = baseInfo.AttackType;
        //攻击时候的间隔时间
        soldier.AttackSpeed = baseInfo.AttackSpeed;
        //攻击时候的范围
        soldier.AttackLong = baseInfo.AttackLong;
        soldier.AttackRange = baseInfo.AttackRange;
        //防御
        soldier.Defend = baseInfo.Defend;
        //防御类型
        soldier.DefType = baseInfo.DefType;

        soldier.MovSpeed = baseInfo.MovSpeed;
        soldier.Size = baseInfo.Size;
        // Left units are mirrored on both axes and right units on y only, with the unit size taken
        // into account. For example, with colNum 20, rowNum 10, size (2,1) and server position
        // (3,4), a left unit ends at (15,5) and a right unit at (3,5).
        if (soldier.BOwer)
        {
            //寻路牺牲 左侧x 需要四格倒数四格可上阵 右侧y 需要四格，上方最后两格不可上阵
            int posx = WayPointManager.GetInstance().colNum - soldier.Size.x - soldier.Position.x;
            int posy = WayPointManager.GetInstance().rowNum - soldier.Size.y - soldier.Position.y;
            soldier.Position = new IntVector(posx, posy);
        }
        else
        {
            //右侧
            int posy = WayPointManager.GetInstance().rowNum - soldier.Size.y - soldier.Position.y;
            soldier.Position = new IntVector(soldier.Position.x, posy);
        }
        // Hero-only fields are copied only when the unit is flagged as a hero.
        if (soldier.BHero)
        {
            soldier.Equip = baseInfo.Equip;
            soldier.HeroId = baseInfo.HeroId;
            soldier.HeroType = baseInfo.HeroType;
            soldier.Intelligence = baseInfo.Intelligence;
            soldier.Force = baseInfo.Force;
            soldier.Politics = baseInfo.Politics;
            soldier.Control = baseInfo.Control;
            soldier.Level = baseInfo.Level;
            soldier.SoliderName = baseInfo.SoliderName;
            soldier.HeroStar = baseInfo.HeroStar;
        }
    }
    //给行军赋值步骤
    private void FillSoldierSteps(List<object> steps)
    {
        // Uses the same step layout as ReplaceBattleInfo, [objectId, side, action...], but takes
        // the side flag as given, without the right-player inversion.
        foreach (List<object> eachSolider in steps)
        {
            int soldierid = (int)eachSolider[0];
            int soliderleft = (int)eachSolider[1];
            int eachstep = eachSolider.Count;
            if (soliderleft == 0)
            {
                if (LeftTroops.ContainsKey(soldierid))
                {
                    LeftTroops[soldierid].SoldierActions = GetActions(eachSolider);
                }
                else {
                    Debug.LogError(soldierid.ToString() + "can not be fond in leftTroops");
                }
            }
            else if (RightTroops.ContainsKey(soldierid))
            {
                RightTroops[soldierid].SoldierActions = GetActions(eachSolider);
            }
            else
            {
                Debug.LogError(soldierid.ToString() + "can not be fond in RightTroops");
            }
        }
    }
    //获取所有兵种
    private void GetAllSoldierBaseInfo(List<object> soldierInfos)
    {
        // Each row has the form [soldierId, hp, -, sizeX, sizeY, attack, attackType, attackSpeed,
        // attackLong, attackRange, defend, defType, movSpeed]; index 2 is not read. Rows are keyed
        // by soldier id, and a later row replaces an earlier one.
        foreach (object eachSoldierInfo in soldierInfos)
        {
            List<object> singleInfo = (List<object>)eachSoldierInfo;
            SoldierInfo soliderBaseInfo = new SoldierInfo();
            soliderBaseInfo.SoliderId = (int)singleInfo[0];
            // The type is the id divided by 100 using integer division; for example, 101 gives 1
            // and 1203 gives 12.
            soliderBaseInfo.SoldierType = (SoldierType)(soliderBaseInfo.SoliderId / 100);

            soliderBaseInfo.Hp = (int)singleInfo[1];
            soliderBaseInfo.Size = new IntVector((int)singleInfo[3], (int)singleInfo[4]);

            soliderBaseInfo.Attack = (int)singleInfo[5];
            soliderBaseInfo.AttackType = (int)singleInfo[6];
            soliderBaseInfo.AttackSpeed = (int)singleInfo[7];
            soliderBaseInfo.AttackLong = (int)singleInfo[8];
            soliderBaseInfo.AttackRange = (int)singleInfo[9];
            soliderBaseInfo.Defend = (int)singleInfo[10];
            soliderBaseInfo.DefType = (int)singleInfo[11];
            soliderBaseInfo.MovSpeed = (int)singleInfo[12];
            soliderBaseInfo.BHero = false;
            SoldierBaseInfos[soliderBaseInfo.SoliderId] = soliderBaseInfo;
        }
    }
    private void GetAllHeroBaseInfo(List<object> soldierInfos)
    {
        // A hero row needs at least 26 entries. Index 0 is both the ObjectId and the lookup key,
        // equipment is at 14 to 17, attributes at 18 to 21, the name at 22, the level at 23 and
        // skill data at 24 and 25. PicId at 26 and HeroStar at 27 are read only when present.
        foreach (object eachSoldierInfo in soldierInfos)
        {
            List<object> singleInfo = (List<object>)eachSoldierInfo;
            SoldierInfo soliderBaseInfo = new SoldierInfo();
            soliderBaseInfo.ObjectId = (int)singleInfo[0];
            soliderBaseInfo.SoliderId = (int)singleInfo[0];
            soliderBaseInfo.HeroId = (int)singleInfo[1];
            soliderBaseInfo.Hp = (int)singleInfo[2];
            soliderBaseInfo.HeroType = (HeroTypes)((int)singleInfo[3]);
            soliderBaseInfo.Size = new IntVector((int)singleInfo[4], (int)singleInfo[5]);

            soliderBaseInfo.Attack = (int)singleInfo[6];
            soliderBaseInfo.AttackType = (int)singleInfo[7];
            soliderBaseInfo.AttackSpeed = (int)singleInfo[8];
            soliderBaseInfo.AttackLong = (int)singleInfo[9];
            soliderBaseInfo.AttackRange = (int)singleInfo[10];
            soliderBaseInfo.Defend = (int)singleInfo[11];
            soliderBaseInfo.DefType = (int)singleInfo[12];
            soliderBaseInfo.MovSpeed = (int)singleInfo[13];

            soliderBaseInfo.Force = (int)singleInfo[18];
            soliderBaseInfo.Intelligence = (int)singleInfo[19];
            soliderBaseInfo.Control = (int)singleInfo[20];
            soliderBaseInfo.Politics = (int)singleInfo[21];
            soliderBaseInfo.SoliderName = (string)singleInfo[22];
            soliderBaseInfo.Level = (int)singleInfo[23];
            soliderBaseInfo.Skillicon = (int)singleInfo[24];
            soliderBaseInfo.Genskillid = (int)singleInfo[25];
            if (singleInfo.Count > 26)
            {
                soliderBaseInfo.PicId = (int)singleInfo[26];
            }
            soliderBaseInfo.Equip = new HeroEquip();
            soliderBaseInfo.Equip.EquipWeapon = (int)singleInfo[14];
            soliderBaseInfo.Equip.EquipHead = (int)singleInfo[15];
            soliderBaseInfo.Equip.EquipBody = (int)singleInfo[16];
            soliderBaseInfo.Equip.EquipHandLeg = (int)singleInfo[17];
            if (singleInfo.Count > 27)
            {
                soliderBaseInfo.HeroStar = (int)singleInfo[27];
            }
            soliderBaseInfo.BHero = true;
            HeroBaseInfos[soliderBaseInfo.SoliderId] = soliderBaseInfo;
        }
    }
    //获取单步伤害
    private int GetTotalHarmById(List<SoldierAction> actions, int sid)
    {
        // Sums the second value of every parameter pair whose first value equals sid, counting
        // attack actions only; for example, one attack with params [[5,30],[7,20]] and sid 5 gives
        // 30.
        int totalHaem = 0;
        foreach (SoldierAction action in actions)
        {
            if (action.actionType == AnimationType.AnimationAttack)
            {
                foreach (List<int> actionParams in action.actionParams)
                {
                    int soldierId = actionParams[0];
                    int harm = actionParams[1];
                    if (sid == soldierId)
                    {
                        totalHaem += harm;
                    }
                }
            }
        }
        return totalHaem;
    }
	//战斗数据统一解析
    private List<SoldierAction> GetActions(List<object> eachSoldier)
    {
        //这个是数组长度
        int arrcnt = eachSoldier.Count;
        // Entries from index 2 onward are actions of the form [time, type, ...].
        // beforeActionStartTime carries a running time so that stand and move actions start where
        // the previous entry was stamped; at the end of each pass it is reset to the current
        // entry's own time.
        List<SoldierAction> actions = new List<SoldierAction>();
        int soldierIndex = 2;
        int beforeActionStartTime = 0;
        for (int i = soldierIndex; i < arrcnt; i++)
        {
            //每一次响应时间（唯一）

            SoldierAction action = new SoldierAction();
            List<object> singleAction = (List<object>)eachSoldier[i];
            action.actionType = (AnimationType)((int)singleAction[1]);

           
            // The first action starts at 0, and each later one starts at the running time.
            if (i == soldierIndex)
            {
                action.startTime = 0;
            }
            else
            {
                action.startTime = beforeActionStartTime;
            }
            //速度
            if (action.actionType == AnimationType.AnimationAttack ||
                    action.actionType == AnimationType.AnimationEffect ||
                    action.actionType == AnimationType.AnimationHeroSkill)
            {
                //需要播放的次数
                
                int sparamsBegin = 4;
                // Attack, effect and hero-skill entries have the form [time, type, speed, repeat,
                // params...]; a hero skill adds skillId at index 4, which moves the params to
                // start at index 5.
                int sActionSpeed = (int)singleAction[2];
                action.actionSpeed = sActionSpeed;
                int sRepeat = (int)singleAction[3];
                if (action.actionType == AnimationType.AnimationHeroSkill)
                {
                    action.skillId = (int)singleAction[4];
                    sparamsBegin = 5;
                }
                // With no parameter lists, nothing is added for this entry, whatever the repeat
                // count.
                int sparams = singleAction.Count - sparamsBegin;
                //如果有具体的参数
                if (sparams > 0)
                {
                    //出击数量和每一次的伤害组成的数组
                    List<List<int>> sactionParams = new List<List<int>>();
                    for (int j = sparamsBegin; j < singleAction.Count; j++)
                    {
                        List<object> sprams = (List<object>)singleAction[j];
                        List<int> pramsinteger = new List<int>();
                        foreach (object pram in sprams)
                        {
                            pramsinteger.Add((int)pram);
                        }
                        sactionParams.Add(pramsinteger);
                    }
                    action.actionParams = sactionParams;
                    // The action is expanded into repeat copies spaced by speed: a running time of
                    // 100, speed 10 and repeat 3 give start times 100, 110 and 120. A repeat of 0
                    // or less adds nothing. The first copy is the parsed object itself, and later
                    // copies come from the copy constructor.
                    for(int j = 0; j < sRepeat; j++)
                    {
                        if(j == 0)
                        {
                            action.startTime = beforeActionStartTime;
                            actions.Add(action);
                            beforeActionStartTime = action.startTime + sActionSpeed;
                        }
                        else
                        {
                            SoldierAction nn = new SoldierAction(action);
                            nn.startTime = beforeActionStartTime;
                            actions.Add(nn);
                            beforeActionStartTime = nn.startTime + sActionSpeed;
                        }
                    }
                }
            }
            else if (action.actionType == AnimationType.AnimationDead ||
                    action.actionType == AnimationType.AnimationEffectOver)
            {
                // Death and effect-over actions use the entry's own time instead of the running
                // time.
                action.startTime = (int)singleAction[0];//可能会有因为跑图而带来的时间差异，此时给死亡赋值免死亡与技能消失时间
                actions.Add(action);
            }
            else if (action.actionType == AnimationType.AnimationStand)
            {
                // A stand action keeps the start time already assigned above.
                actions.Add(action);
            }
            else if ((int)action.actionType ==0)
            {
                //走跑
                if(singleAction.Count > 2)
                {
                    // Type 0 is handled like the other kinds, with an optional speed at index 2.
                    action.actionSpeed = (int)singleAction[2];
                }
                actions.Add(action);
            }
            // Entries of an unhandled type are dropped but still reset the running time. The reset
            // also overrides the end of a repeat run: after the 100/110/120 attack stamped 100,
            // the next entry starts at 100.
            beforeActionStartTime = (int)singleAction[0];
        }
        return actions;
    }

    //被重写的数据，并非接收到服务器数据第一次解析的数据（如果有此方法，则必须是第一次解析的）
    private static void ReplaceDic(Dictionary<string, object> taginfo, Dictionary<string, object> orginfo, string tagKey, string orgKey)
    {
        // Copies orgKey from the source into tagKey of the target, or removes tagKey when the
        // source lacks it, so a swapped field never keeps the unswapped value the copy started
        // with. Because reads come from the unmodified source, both directions of a swap can run
        // one after the other.
        if(orginfo.ContainsKey(orgKey))
        {
            taginfo[tagKey] = orginfo[orgKey];
        }
        else if(taginfo.ContainsKey(tagKey))
        {
            taginfo.Remove(tagKey);
        }
    }
    //这里的字典类型就是json对象
    //返回反转后的JargonObj
    private static Dictionary<string, object> ChangeIfplayerInRight(Dictionary<string, object> info)
    {
        Dictionary<string, object> battleField = DictionaryUnity.GetSafeDictionaryValue(info, "battlefield");
        if (battleField != null)
        {
            // Mirroring happens only when the current account id equals the battlefield's
            // rplayerid; otherwise the same dictionary instance is returned, which
            // LoadFromBattleJson checks by reference.
            int rings = DictionaryUnity.GetSafeIntValue(battleField, "rplayerid");
            if (CommonData.User.accountID == rings)
            {
                // A JSON round trip produces an independent copy, so writes to info2 leave info
                // and battleField unchanged for the reads below.
                string temp = Json.Serialize(info);
                Dictionary<string, object> info2 = Json.Deserialize(temp) as Dictionary<string, object>;
                Dictionary<string, object> battleField2 = DictionaryUnity.GetSafeDictionaryValue(info2, "battlefield");
                if (battleField2 != null)
                {
                    // Each left key takes the right value and each right key takes the left value,
                    // all read from the original battlefield.
                    ReplaceDic(battleField2, battleField, "heroid", "rheroid");
                    ReplaceDic(battleField2, battleField, "lhp", "rhp");
                    ReplaceDic(battleField2, battleField, "lplayerinfo", "rplayerinfo");
                    ReplaceDic(battleField2, battleField, "ltroops", "rtroops");
                    ReplaceDic(battleField2, battleField, "manorid", "rmanorid");
                    ReplaceDic(battleField2, battleField, "manorlev", "rmanorlev");
                    ReplaceDic(battleField2, battleField, "manorname", "rmanorname");
                    ReplaceDic(battleField2, battleField, "playerid", "rplayerid");

                    ReplaceDic(battleField2, battleField, "rheroid", "heroid");
                    ReplaceDic(battleField2, battleField, "rhp", "lhp");
                    ReplaceDic(battleField2, battleField, "rplayerinfo", "lplayerinfo");
                    ReplaceDic(battleField2, battleField, "rtroops", "ltroops");
                    ReplaceDic(battleField2, battleField, "rmanorid", "manorid");
                    ReplaceDic(battleField2, battleField, "rmanorlev", "manorlev");
                    ReplaceDic(battleField2, battleField, "rmanorname", "manorname");
                    ReplaceDic(battleField2, battleField, "rplayerid", "playerid");
                }

                int ilship = 0;
                int iswin = DictionaryUnity.GetSafeIntValue(info, "iswin");

                // The result is inverted: 0 becomes 1, and any other value becomes 0.
                if (iswin == 0)
                {
                    ilship = 1;
                }
                else
                {
                    ilship = 0;
                }
                info2["iswin"] = ilship;
                // The top-level loss lists are swapped in the same way.
                ReplaceDic(info2, info, "rdead", "ldead");
                ReplaceDic(info2, info, "ldead", "rdead");
                return info2;
            }
            else
            {
                return info;
            }
        }
        else
        {
            return info;
        }
    }
    //解析战报的jargon
    //返回BattleData数据
    public static BattleData LoadFromBattleJson(Dictionary<string, object> info)
    {
        // battleInfo must contain a battlefield dictionary; the direct index and cast throw if it
        // is missing or of another type.
        Dictionary<string, object> battleInfo = ChangeIfplayerInRight(info);
        Dictionary<string, object> battleField = (Dictionary<string, object>)battleInfo["battlefield"];
        BattleData battleData = BattleData.LoadFromJson(battleField);
        battleData.beNotice = DictionaryUnity.GetSafeIntValue(info, "notice") == 0 ? false : true;
        // A different instance means the payload was mirrored for a right-side player.
        if (battleInfo == info)
        {
            battleData.bePlayerInRight = false;
        }
        else
        {
            battleData.bePlayerInRight = true;
        }
        battleData.battleTime = DictionaryUnity.GetSafeIntValue(info, "etime") - DictionaryUnity.GetSafeIntValue(info, "stime");
        // ReplaceBattleInfo reads the possibly mirrored payload, while notice and duration above
        // come from the original, whose values the mirroring does not change.
        battleData.ReplaceBattleInfo(battleInfo);
        return battleData;
    }
}
