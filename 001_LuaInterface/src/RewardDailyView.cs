/*
 * Shows the daily sign-in tab as a scrolling list of reward rows. Show(true) sends
 * OP_DAYREWARD_QUERY with "type" 1. DealDailyInfoPackager grows the row pool through
 * CreateItemList when needed, copies each entry's fields into a row, and hides surplus rows. The
 * class also binds OP_DAYREWARD_GET and, on success, posts the returned item description as a
 * message.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class RewardDailyView : DNMonoBehaviour
{
    #region 属性控件定义

    /// <summary>
    /// Row pool, null until the first reply; it grows and never shrinks, and rows beyond the
    /// current data are hidden.
    /// </summary>
    private List<DailyRewardItem> dailyRewardItems;
    public int dailyRewardItemSpacing;

    public UIDraggablePanel udp_draggablePanel;
    public GameObject go_deailyRewardItemPrefab;

    #endregion

    #region 生命周期函数

    public override void LGAwake()
    {
        Bind(OpManager.OP_DAYREWARD_QUERY, DealDailyInfoPackager);
        Bind(OpManager.OP_DAYREWARD_GET, RewardSerRetHandler);
    }
    // Use this for initialization
    void Start () 
    {
    }
	
	// Update is called once per frame
	void Update () 
    {

	}

    #endregion

    #region 打开/隐藏

    public void Show(bool isFrist)
    {
        NGUITools.SetActive(gameObject, true);
        if (isFrist)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["type"] = 1;
            SendOP(OpManager.OP_DAYREWARD_QUERY, dic, true);
        }
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    #endregion

    /// <summary>
    /// 显示每日签到信息
    /// </summary>
    private void DealDailyInfoPackager(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            List<object> playerdayreward = GetSafeListValue(msg, "playerdayreward");
            if (playerdayreward != null)
            {
                // Growing first guarantees a row for every entry, so the loop below can index both
                // lists up to playerdayreward.Count.
                if (dailyRewardItems == null || dailyRewardItems.Count < playerdayreward.Count)
                {
                    CreateItemList(playerdayreward.Count);
                }
  
                for (int i = 0; i < dailyRewardItems.Count; i++)
                {
                    if (i < playerdayreward.Count)
                    {
                        dailyRewardItems[i].food = GetSafeIntValue(playerdayreward[i] as Dictionary<string, object>, "food");
                        // The keys map crosswise: "emoney" fills gold and "gold" fills money.
                        dailyRewardItems[i].gold = GetSafeIntValue(playerdayreward[i] as Dictionary<string, object>, "emoney");
                        dailyRewardItems[i].money = GetSafeIntValue(playerdayreward[i] as Dictionary<string, object>, "gold");
                        dailyRewardItems[i].Day = GetSafeIntValue(playerdayreward[i] as Dictionary<string, object>, "time");
                        dailyRewardItems[i].State = GetSafeIntValue(playerdayreward[i] as Dictionary<string, object>, "state");
                        NGUITools.SetActive(dailyRewardItems[i].gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(dailyRewardItems[i].gameObject, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 创建列表信息
    /// </summary>
    /// <param name="num"></param>
    private void CreateItemList(int num)
    {
        if (dailyRewardItems == null)
        {
            dailyRewardItems = new List<DailyRewardItem>();
        }
        if (dailyRewardItems.Count < num)
        {
            // count drops by one each pass, so num - count gives each new row's list index; with 2
            // rows and num 5, the new rows sit at y = -2, -3 and -4 times the spacing.
            int count = num - dailyRewardItems.Count;
            for (int i = count, j = 0; j < i; j++)
            {
                GameObject go = NGUITools.AddChild(udp_draggablePanel.gameObject, go_deailyRewardItemPrefab);
                go.transform.localPosition = new Vector3(0, (num - count) * -1 * dailyRewardItemSpacing, 0);
                dailyRewardItems.Add(go.GetComponent<DailyRewardItem>());
                count--;
            }
        }
    }

    private void RewardSerRetHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            // Only the server's "itemdescription" text reaches the player, posted through
            // ErrorMsgManager.
            int itemid = GetSafeIntValue(msg, "itemid");
            string itemName = PackageItem.GetNameByItemID(itemid);
            string description = PackageItem.GetDescriptionByItemID(itemid);
            string itemdescription = GetSafeStringValue(msg, "itemdescription");
            ErrorMsgManager.AddErrmsg(itemdescription);
        }
    }
}
