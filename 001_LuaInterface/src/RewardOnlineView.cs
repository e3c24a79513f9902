/*
 * Shows the online-time reward tab. Show(true) sends the player id with OP_TASK_ONLINEREWARD. The
 * reply handler grows a row pool through CreateItemList, loads each "list" entry into a row
 * together with the message's top-level "time", and hides rows beyond the list.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class RewardOnlineView : DNMonoBehaviour
{

    #region 属性控件定义

    public int taskItemSpacing;

    public UIDraggablePanel udp_draggablePanel;
    public GameObject go_onlineRewardItemPrefab;
    private List<OnlineRewardItem> onlineRewardItems;

    #endregion

    #region 生命周期函数

    public override void LGAwake()
    {
        Bind(OpManager.OP_TASK_ONLINEREWARD, RewardListSerResultHandler);
    }
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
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
            // The request carries only the current user's id.
            dic["playerid"] = CommonData.User.id;
            SendOP(OpManager.OP_TASK_ONLINEREWARD, dic,true);
        }
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    #endregion

  

    private void CreateItemList(int num)
    {
        if (onlineRewardItems == null)
        {
            onlineRewardItems = new List<OnlineRewardItem>();
        }
        if (onlineRewardItems.Count < num)
        {
            // Same growth scheme as the other reward lists: 1 existing row and num 3 adds rows at
            // y = -1 and -2 times taskItemSpacing.
            int count = num - onlineRewardItems.Count;
            for (int i = count, j = 0; j < i; j++)
            {
                GameObject go = NGUITools.AddChild(udp_draggablePanel.gameObject, go_onlineRewardItemPrefab);
                go.transform.localPosition = new Vector3(0, (num - count) * -1 * taskItemSpacing, 0);
                onlineRewardItems.Add(go.GetComponent<OnlineRewardItem>());
                count--;
            }
        }
    }

    private void RewardListSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        {
            WaitingView.Close();
            if ((int)msg["ret"] == 0)
            {
                List<object> rewardList = GetSafeListValue(msg, "list");
                if (onlineRewardItems == null || onlineRewardItems.Count < rewardList.Count)
                {
                    CreateItemList(rewardList.Count);
                }

                for (int i = 0; i < onlineRewardItems.Count; i++)
                {
                    if (i < rewardList.Count)
                    {
                        // Every row receives the same top-level "time" value alongside its own
                        // entry.
                        onlineRewardItems[i].LoadDataFromJson(rewardList[i] as Dictionary<string, object>, GetSafeIntValue(msg, "time"));
                        NGUITools.SetActive(onlineRewardItems[i].gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(onlineRewardItems[i].gameObject, false);
                    }
                }
            }
        }
    }

}
