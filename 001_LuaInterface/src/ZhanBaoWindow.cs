/*
 * Shows a battle report. InitWithZhanBao places the window under the battle or main panel and
 * fills the reward labels, the win or loss title with its star row, and the reward item slot. It
 * also fills each side's casualty list and a section chosen by ReportType for prestige or plunder.
 * InitZhanSun fills a pool of soldier item objects and reports through the IsHeroDead field
 * whether it met a hero entry, so the caller resets that flag before each side. The button and
 * reward-slot handlers read the zhanbaoInfo and reportType stored by InitWithZhanBao, so it must
 * run before any click.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class ZhanBaoWindow : DNWindow
{
    public delegate void OnBtnClick();
    public OnBtnClick OnLookBackClick;
    public OnBtnClick OnCloseClick;

    private const int ROWNUM = 6;
    private const int ICONHEIGHT = 64;
    private const int ICONWIDTH = 64;

    public GameObject btnClose;
    public GameObject btnLookBack;
    public GameObject objReward;
    public UILabel lblRewardFood;
    public UILabel lblRewardGold;
	public UILabel lblRewardExp;
    public UILabel lblRewardHeroExp;
    public UILabel lab_PlunderMoney;
    public UILabel lab_PlunderFood;
    public UILabel lab_Extra;
    public UILabel lab_Prestige;

    public GameObject pre_SoliderItem;
    public GameObject mySoliderList;
    public GameObject enemySoliderList;

    public UISprite spr_MyHeroIcon;
    public UILabel lab_MyHeroName;
    public UISprite spr_EnemyHeroIcon;
    public UILabel lab_EnemyHeroName;
    public UILabel lab_MyUnHarm;
    public UILabel lab_EnemyUnHarm;
    public UILabel lab_Item;

    public GameObject goAll;
    public GameObject goMask;
    public GameObject go_Extra;
    public GameObject go_Item;
    public GameObject go_Reward;
    public GameObject go_Prestige;
    public UISprite spr_Title;
    public UISprite spr_Bg;

    public List<UISprite> xingList;
    public UILabel lab_Tip;

    private ZhanBao zhanbaoInfo;
    private ReportType reportType;
    /// <summary>
    /// Per-side pools of soldier item GameObjects passed to InitZhanSun. Items it does not fill are
    /// hidden rather than removed.
    /// </summary>
    private ArrayList mySoliderItems = new ArrayList();
    private ArrayList enemySoliderItems = new ArrayList();   

    /// <summary>
    /// Set by InitZhanSun when an entry has soldierNum -1; it decides whether a side shows its hero
    /// icon and name.
    /// </summary>
    private bool IsHeroDead = false;

    void Start()
    {
        
        // The handlers are assigned with =, which replaces any earlier onClick delegate on these
        // objects.
        UIEventListener.Get(btnClose).onClick = CloseButtonOnClickHandler;
        UIEventListener.Get(btnLookBack).onClick = LookBackButtonOnClickHandler;  
        
        UIEventListener.Get(go_Reward).onClick = ItemOnClickHandler;
    }

    private void ItemOnClickHandler(GameObject target)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data["name"] = PackageItem.GetNameByItemID(zhanbaoInfo.rewardItemID);
        data["itemid"] = zhanbaoInfo.rewardItemID.ToString();
        data["description"] = PackageItem.GetDescriptionByItemID(zhanbaoInfo.rewardItemID);

        // Integer division keeps only the digits above the lowest seven, for example 21234567 /
        // 10000000 = 2, and compares the result with the hero and soldier item types.
        int id = zhanbaoInfo.rewardItemID / 10000000;
        if (id == (int)HeroHelper.OwerItemType.IT_Hero || id == (int)HeroHelper.OwerItemType.IT_Soldier)
        {
            string info = LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(zhanbaoInfo.rewardItemID.ToString()) + "\n";
            // For IDs longer than three digits, the second and third digits are appended, with
            // "00" shown as "0"; for example, "21234567" gives "12".
            if (zhanbaoInfo.rewardItemID.ToString().Length > 3)
            {
                string pos = zhanbaoInfo.rewardItemID.ToString().Substring(1, 2);
                info += LanguageManager.GetInstance().Get(2000203) + (pos == "00" ? "0" : pos) + "\n";
            }
            data["info"] = info;
        }

        TipViewScript.GetInstance().ShowView(data, true, new Vector3(-90, -150, -90));
    }

    void CloseButtonOnClickHandler(GameObject go)
    {
        if (OnCloseClick != null)
        {
            OnCloseClick();

            // The lottery view opens only after OnCloseClick has run, and only for battle reports
            // whose lottery flag is 1. With no close delegate, the click does nothing at all.
            if (reportType == ReportType.RT_BattleReport && zhanbaoInfo.lottery == 1)
            {
                GameObject winObj = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_LotteryView);
                if(winObj == null)
                {
                    Debug.LogError("can not find LotteryView");
                    return;
                }

                winObj.transform.localPosition = new Vector3(0, 0, -20f);
                LotteryView lv = winObj.GetComponent<LotteryView>();
                lv.InitUI(true, zhanbaoInfo.warID);
            }
        }
    }

    void LookBackButtonOnClickHandler(GameObject go)
    {
        if (OnLookBackClick != null)
        {
            OnLookBackClick();
        }
    }

    /// <summary>
    /// 根据战报结果显示界面
    /// </summary>
    /// <param name="zhanbao"></param>
    public void InitWithZhanBao(ZhanBao zhanbao, ReportType reportType)
    {
        // In the battle scene the report sits at z -80 under the battle panel; otherwise it sits
        // at z -100 under the main panel. Both use unit scale.
        if (ResourcesManager.currentMainPanelTransform == ResourcesManager.BattleScenePanelTransform) //战斗场景
        {
            gameObject.transform.parent = ResourcesManager.BattleScenePanelTransform;
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            gameObject.transform.localPosition = new Vector3(0f, 0f, -80f);
        }
        else
        {
            gameObject.transform.parent = ResourcesManager.MainScenePanelTransform;
            gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            gameObject.transform.localPosition = new Vector3(0f, 0f, -100f);
        }      

        zhanbaoInfo = zhanbao;
        this.reportType = reportType;

        //掠夺/活动奖励
        lblRewardFood.text = zhanbao.extraFood == 0 ? zhanbao.rewardFood.ToString() : string.Format(LanguageManager.GetInstance().Get(1000366), (zhanbao.rewardFood - zhanbao.extraFood).ToString(), zhanbao.extraFood.ToString());
        lblRewardGold.text = zhanbao.extraGold == 0 ? zhanbao.rewardGold.ToString() : string.Format(LanguageManager.GetInstance().Get(1000366), (zhanbao.rewardGold - zhanbao.extraGold).ToString(), zhanbao.extraGold.ToString());
        lblRewardExp.text = zhanbao.extraExp == 0 ? zhanbao.rewardExp.ToString() : string.Format(LanguageManager.GetInstance().Get(1000366), (zhanbao.rewardExp - zhanbao.extraExp).ToString(), zhanbao.extraExp.ToString());
        lblRewardHeroExp.text = zhanbao.extraHeroExp == 0 ? zhanbao.rewardHeroExp.ToString() : string.Format(LanguageManager.GetInstance().Get(1000366), (zhanbao.rewardHeroExp - zhanbao.extraHeroExp).ToString(), zhanbao.extraHeroExp.ToString());

        //胜利星级图片
        
        if (zhanbao.isWin)
        {
            // On a win, stars with index below the star count are lit. For example, star 2 with
            // three sprites gives xing, xing, huixing. A loss uses the "bai" title and hides every
            // star.
            spr_Title.spriteName = "sheng" + zhanbao.star.ToString();

            for (int i = 0; i < xingList.Count; i++)
            {
                NGUITools.SetActive(xingList[i].gameObject, true);
                if (i < zhanbao.star)
                {
                    xingList[i].spriteName = "xing";
                }
                else
                {
                    xingList[i].spriteName = "huixing";
                }
            }

            spr_Title.gameObject.transform.localPosition = new Vector3(7, -41, 0);

            

        }
        else
        {
            spr_Title.spriteName = "bai" + zhanbao.star.ToString();

            foreach (UISprite spr in xingList)
            {
                NGUITools.SetActive(spr.gameObject, false);  
            }
            
            spr_Title.gameObject.transform.localPosition = new Vector3(7, -12, 0);

            
        }

        spr_Title.gameObject.transform.localScale = new Vector3(120, 70, 1);
      
        

        //奖励道具
        if (zhanbao.rewardItemID != 0 && zhanbao.isWin )
        {
            // A won report with an item shows the item icon. A battle report with neither an item
            // nor prestige shows lab_Item in the item area instead. Every other case hides the
            // whole item row.
            NGUITools.SetActive(go_Item, true);
            NGUITools.SetActive(lab_Item.gameObject, false);
            NGUITools.SetActive(go_Reward, true);
            RewardItem rewardItem = go_Reward.GetComponent<RewardItem>();
            rewardItem.SetBg(zhanbao.rewardItemID);
        }
        else if (reportType == ReportType.RT_BattleReport && zhanbao.rewardPrestige == 0)
        {
            NGUITools.SetActive(go_Item, true);
            NGUITools.SetActive(lab_Item.gameObject, true);
            NGUITools.SetActive(go_Reward, false);
        }
        else
        {
            NGUITools.SetActive(go_Item, false);
        }
        
        

        //己方玩家英雄及战孙     
        IsHeroDead = false;
        // IsHeroDead must be false before this call, because InitZhanSun only ever sets it to
        // true.
        InitZhanSun(zhanbao.myZhansun, mySoliderList, mySoliderItems);

        
        
        // A side whose list held a hero entry shows the hero icon and name and moves its soldier
        // row to x -103. Otherwise the row starts at x -176, and the unharmed label appears only
        // when the list is empty.
        if (IsHeroDead)
        {
            spr_MyHeroIcon.spriteName = IconHelper.GetHeroPic(zhanbao.myHeroPid);
            lab_MyHeroName.text = zhanbao.myHeroName;
			NGUITools.SetActive(spr_MyHeroIcon.gameObject, true);
			NGUITools.SetActive(lab_MyHeroName.gameObject, true);

            NGUITools.SetActive(lab_MyUnHarm.gameObject, false);
            mySoliderList.transform.localPosition = new Vector3(-103, 10, 0);            
        }
        else
        {
            if (zhanbao.myZhansun.Count == 0)
            {

                NGUITools.SetActive(lab_MyUnHarm.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(lab_MyUnHarm.gameObject, false);
            }
            NGUITools.SetActive(spr_MyHeroIcon.gameObject, false);
            NGUITools.SetActive(lab_MyHeroName.gameObject, false);
            mySoliderList.transform.localPosition = new Vector3(-176, 10, 0);
        }

        // Reset again so the enemy side is judged only by its own list.
        IsHeroDead = false;
        //对方玩家英雄及战孙 
        InitZhanSun(zhanbao.enemyZhansun, enemySoliderList, enemySoliderItems);

        

        if (IsHeroDead)
        {
            spr_EnemyHeroIcon.spriteName = IconHelper.GetHeroPic(zhanbao.enemyHeroPid);
            lab_EnemyHeroName.text = zhanbao.enemyHeroName;
			NGUITools.SetActive(spr_EnemyHeroIcon.gameObject, true);
			NGUITools.SetActive(lab_EnemyHeroName.gameObject, true);
            NGUITools.SetActive(lab_EnemyUnHarm.gameObject, false);
            enemySoliderList.transform.localPosition = new Vector3(-103, 10, 0);    
        }
        else
        {
            if (zhanbao.enemyZhansun.Count == 0)
            {

                NGUITools.SetActive(lab_EnemyUnHarm.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(lab_EnemyUnHarm.gameObject, false);
            }
            NGUITools.SetActive(spr_EnemyHeroIcon.gameObject, false);
            NGUITools.SetActive(lab_EnemyHeroName.gameObject, false);
            enemySoliderList.transform.localPosition = new Vector3(-176, 10, 0);
        }
        
        // The tip stays hidden unless a battle report has IsNewProtect set and at least one own
        // casualty entry.
        NGUITools.SetActive(lab_Tip.gameObject, false);
        //战报奖励
        switch (reportType)
        {
            // Battle reports show prestige and widen the background only when prestige is
            // positive. Arena reports always do both, even at zero.
            case ReportType.RT_BattleReport:
                    if (zhanbao.rewardPrestige > 0)
                    {
                        NGUITools.SetActive(go_Prestige, true);
                        lab_Prestige.text = zhanbao.rewardPrestige.ToString();
                        spr_Bg.transform.localScale = new Vector3(538, 156);
                    }
                    else
                    {
                        NGUITools.SetActive(go_Prestige, false);
                    }
                    if (zhanbao.IsNewProtect && zhanbao.myZhansun.Count > 0)
                    {
                        NGUITools.SetActive(lab_Tip.gameObject, true);
                    }
                break;
            case ReportType.RT_ArenaReport:
                    lab_Prestige.text = zhanbao.rewardPrestige.ToString();
                    NGUITools.SetActive(go_Prestige, true);
                    spr_Bg.transform.localScale = new Vector3(538, 156);
                break;
            // Attack mail reports show plunder gains in the same base-plus-extra format as
            // rewards. For example, plunderGold 300 with addPlunderGold 100 gives "200" and "100".
            case ReportType.RT_MailReportAttack:
                    lab_Extra.text = LanguageManager.GetInstance().Get(1000316);
                    lab_PlunderFood.text = zhanbao.addPlunderFood == 0 ? zhanbao.plunderFood.ToString() : string.Format(LanguageManager.GetInstance().Get(1000366), (zhanbao.plunderFood - zhanbao.addPlunderFood).ToString(), zhanbao.addPlunderFood.ToString());
                    lab_PlunderMoney.text = zhanbao.addPlunderGold == 0 ? zhanbao.plunderGold.ToString() : string.Format(LanguageManager.GetInstance().Get(1000366), (zhanbao.plunderGold - zhanbao.addPlunderGold).ToString(), zhanbao.addPlunderGold.ToString());
                    NGUITools.SetActive(go_Prestige, false);
                    spr_Bg.transform.localScale = new Vector3(538, 156);
                break;
            // Defence mail reports show the plundered amounts as losses, so plunderFood 300
            // displays "-300".
            case ReportType.RT_MailReportDef:
                    lab_Extra.text = LanguageManager.GetInstance().Get(1000315);
                    lab_PlunderFood.text = (0 - zhanbao.plunderFood).ToString();
                    lab_PlunderMoney.text = (0 - zhanbao.plunderGold).ToString();
                    NGUITools.SetActive(go_Prestige, false);
                    spr_Bg.transform.localScale = new Vector3(538, 156);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 初始化战孙列表
    /// </summary>
    /// <param name="list"></param>
    /// <param name="soliderList"></param>
    /// <param name="soliderItems"></param>
    void InitZhanSun(List<Zhansun> list, GameObject soliderList, ArrayList soliderItems)
    {
        // New items are requested only for the shortfall. For example, 5 entries and 3 pooled
        // items ask AddListView for 2 more, in one right-to-left row of 60 by 50 cells. Hero
        // entries count toward this total even though they take no slot.
        if (list.Count > soliderItems.Count)
        {
            Dictionary<string, int> addListInfo = new Dictionary<string, int>();
            int addItemNum = list.Count;
            addListInfo["num"] = addItemNum - soliderItems.Count;
            addListInfo["direction"] = (int)Direction.RIGHT2LEFT;
            addListInfo["row"] = 1; //显示的行数
            addListInfo["cols"] = 0;//显示的列数
            addListInfo["width"] = 60;
            addListInfo["height"] = 50;
            // The returned list replaces the parameter for the rest of this call.
            soliderItems = PublicViewCreate.AddListView(addListInfo, soliderList, pre_SoliderItem, soliderItems);
        }
        // count indexes the next free pooled item. Entries with soldierNum -1 mark a hero and use
        // no item.
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].soldierNum != -1)
            {
                GameObject soliderItemObj = soliderItems[count] as GameObject;
                NGUITools.SetActive(soliderItemObj, true);
                BattleSoldierItemScript soliderItem = soliderItemObj.GetComponent<BattleSoldierItemScript>();
                // With extra soldiers, text 1000367 gets soldierNum plus extraNum and then
                // extraNum, so 30 and 10 give "40" and "10".
                soliderItem.SoldierNumber.text = list[i].extraNum == 0 ? list[i].soldierNum.ToString() : string.Format(LanguageManager.GetInstance().Get(1000367), (list[i].soldierNum + list[i].extraNum).ToString(), list[i].extraNum.ToString());
                soliderItem.SoldierIcon.spriteName = IconHelper.GetSoldierIconByID(list[i].soldierId);
                soliderItem.SoldierIcon.transform.localScale = new Vector3(50, 40, 0);
                count++;
            }
            else
            {
                IsHeroDead = true;
            }
        }
        // Items beyond those filled are hidden, so a shorter list leaves no old entries visible.
        for (int i = count; i < soliderItems.Count; i++)
        {
            GameObject soliderItemObj = soliderItems[i] as GameObject;
            NGUITools.SetActive(soliderItemObj, false);
        }
    }
}
