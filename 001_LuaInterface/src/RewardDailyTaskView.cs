/*
 * Shows the daily activity tab: a list of daily tasks plus reward chests unlocked by a points
 * total. Show(true) sends a task query and a reward query with "type" 0. The replies fill
 * DailyTasks and build dtrs_DailyReward, which SetDailyListProgress turns into a slider value and
 * chest states. Chest clicks go through RewardItemOnClickHandler to SetSignRewardItem, which shows
 * a tip, claims the chest, or reports it as already claimed. The refresh button sends confirm 0. A
 * reply carrying "value" opens a price window whose OK resends with confirm 1, and a reply without
 * "value" reloads the task list.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using DataTable;
using Properties;


public class RewardDailyTaskView : DNMonoBehaviour
{

    #region 控件定义

    public List<DailyTaskItem> DailyTasks;
    public DailyTaskRewardScript dtrs_DailyReward;
    public List<DailyTaskRewardItem> DailyRewards;
    public UISlider slider_Score;
    public GameObject go_Refresh;

    public GameObject pre_ConfigWindow;
    /// <summary>
    /// Created on the first refresh reply that carries "value", then reused for every later price
    /// quote.
    /// </summary>
    private GameObject configWindow = null;

    //新手引导
    private static Dictionary<string, int> guide;

    #endregion

    #region 生命周期函数

    /// <summary>
    /// Ties each opcode to its reply handler; the two query replies and the refresh reply all
    /// arrive through these bindings.
    /// </summary>
    public override void LGAwake()
    {
        Bind(OpManager.OP_DAYTASK_QUERY, DealDailyTaskInfoPackager);
        Bind(OpManager.OP_DAYREWARD_QUERY, DealDailyTaskRewardInfoPackager);
        Bind(OpManager.OP_DAYREWARD_REFRESH, DailyRefreshSerRetHandler);
    }
    // Use this for initialization
    void Start()
    {
        // Every chest shares one click handler, which tells chests apart by GameObject name.
        UIEventListener.Get(go_Refresh).onClick = RefreshBtnOnClick;

        foreach (var item in DailyRewards)
        {
            UIEventListener.Get(item.gameObject).onClick = RewardItemOnClickHandler;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region 打开/隐藏

    /// <summary>
    /// With isFrist false the view is only re-activated and keeps the data it already shows; the
    /// reply handlers close WaitingView.
    /// </summary>
    public void Show(bool isFrist)
    {
        NGUITools.SetActive(gameObject, true);
        if (isFrist)
        {
            SendOP(OpManager.OP_DAYTASK_QUERY, null, true);

            Dictionary<string, object> dic = new Dictionary<string, object>();
            // RewardDailyView sends this same opcode with "type" 1 and also binds its reply.
            dic["type"] = 0;
            SendOP(OpManager.OP_DAYREWARD_QUERY, dic, true);
        }
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    #endregion

    /// <summary>
    /// 显示每日任务信息
    /// </summary>
    private void DealDailyTaskInfoPackager(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        // A non-zero ret leaves the rows as they were.
        if ((int)msg["ret"] == 0)
        {
            List<object> playerdaytask = GetSafeListValue(msg, "playerdaytask");
            if (playerdaytask != null)
            {
                // Rows beyond the returned count are hidden, and entries beyond DailyTasks.Count
                // are ignored; for example, 6 rows and 4 entries load rows 0 to 3 and hide rows 4
                // and 5.
                for (int i = 0; i < DailyTasks.Count; i++)
                {
                    if (i < playerdaytask.Count)
                    {
                        DailyTasks[i].LoadDataFromJson(playerdaytask[i] as Dictionary<string, object>);
                        NGUITools.SetActive(DailyTasks[i].gameObject, true);
                    }
                    else
                    {
                        NGUITools.SetActive(DailyTasks[i].gameObject, false);
                    }
                }
            }
        }
    }
    private void DealDailyTaskRewardInfoPackager(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            List<object> playerdayreward = GetSafeListValue(msg, "playerdayreward");
            // A missing or empty list still builds a default DailyTaskRewardScript, so the slider
            // and chests are reset rather than left stale.
            if (playerdayreward != null && playerdayreward.Count > 0)
            {
                dtrs_DailyReward = new DailyTaskRewardScript(playerdayreward[0] as Dictionary<string, object>);
                SetDailyListProgress();
            }
            else
            {
                dtrs_DailyReward = new DailyTaskRewardScript();
                SetDailyListProgress();
            }
        }
    }

    /// <summary>
    /// Maps Integral to the highest unlocked chest index and a slider step of 0.2 per threshold;
    /// for example, 250 falls in 180 to 299, giving index 2 and 0.6, and anything below 60 gives -1
    /// and 0, so every chest is locked.
    /// </summary>
    private void SetDailyListProgress()
    {
        if (dtrs_DailyReward.Integral < 60)
        {
            SetDailyListVisible(-1);
            slider_Score.sliderValue = 0;
        }
        else if (dtrs_DailyReward.Integral >= 60 && dtrs_DailyReward.Integral < 120)
        {
            SetDailyListVisible(0);
            slider_Score.sliderValue = 0.2f;
        }
        else if (dtrs_DailyReward.Integral >= 120 && dtrs_DailyReward.Integral < 180)
        {
            SetDailyListVisible(1);
            slider_Score.sliderValue = 0.4f;
        }
        else if (dtrs_DailyReward.Integral >= 180 && dtrs_DailyReward.Integral < 300)
        {
            SetDailyListVisible(2);
            slider_Score.sliderValue = 0.6f;
        }
        else if (dtrs_DailyReward.Integral >= 300 && dtrs_DailyReward.Integral < 500)
        {
            SetDailyListVisible(3);
            slider_Score.sliderValue = 0.8f;
        }
        else if (dtrs_DailyReward.Integral >= 500)
        {
            SetDailyListVisible(4);
            slider_Score.sliderValue = 1;
        }
    }

    /// <summary>
    /// Chests up to index take their look from RewardStateList (0 locked, 1 openable, 2 opened; any
    /// other value leaves the chest unchanged), and later chests are forced locked, so
    /// RewardStateList needs at least index + 1 entries.
    /// </summary>
    private void SetDailyListVisible(int index)
    {
        for (int i = 0; i < DailyRewards.Count; i++)
        {
            if (i <= index)
            {
                switch (dtrs_DailyReward.RewardStateList[i])
                {
                    case 0:
                        DailyRewards[i].CanNotOpen();
                        break;
                    case 1:
                        DailyRewards[i].CanOpen();
                        break;
                    case 2:
                        DailyRewards[i].OpenChest();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                DailyRewards[i].CanNotOpen();
            }
        }
    }

    /// <summary>
    /// confirm 0 only asks for the price; nothing is refreshed until the window's OK sends confirm
    /// 1.
    /// </summary>
    private void RefreshBtnOnClick(GameObject go)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["confirm"] = 0;
        SendOP(OpManager.OP_DAYREWARD_REFRESH, dic);
    }

    private void DailyRefreshSerRetHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            // A "value" key marks the reply as a price quote rather than a finished refresh.
            if (msg.ContainsKey("value"))//点击刷新
            {
                int value = GetSafeIntValue(msg, "value");
                if (configWindow == null)
                {
                    configWindow = NGUITools.AddChild(gameObject, pre_ConfigWindow);
                    configWindow.transform.localPosition = new Vector3(0, 0, -1 * 120);           //点击刷新配置窗口
                }
                ShopConfigWindowScript configWindowScript = configWindow.GetComponent<ShopConfigWindowScript>();
                // The OK handler is set once on the reused window, while the close handler is
                // overwritten on every quote.
                if (configWindowScript.OnSelectOKHandler == null)
                {
                    configWindowScript.OnSelectOKHandler = ConfirmOnClickHandler;
                }
                configWindowScript.OnCloseHandler = ConfigWindowCloseHandler;
                // The count is fixed at 1 and input is disabled, so the shop window acts as a
                // plain confirmation showing the price from "value".
                int NumValue = 1;
                int CostValue = GetSafeIntValue(msg, "value");
                configWindowScript.lab_Title.text = LanguageManager.GetInstance().Get(1000358);
                configWindowScript.lab_Count.text = NumValue.ToString();
                configWindowScript.lab_Cost.text = CostValue.ToString();
                configWindowScript.go_Input.GetComponent<UIInput>().enabled = false;
                configWindowScript.InputEnable(false);
                configWindowScript.spr_Icon.spriteName = SpriteName.ShopConfig_InGoldIcon;
                configWindowScript.ShowRefresh(true);
            }
            else//刷新任务
            {
                // A reply without "value" follows a confirmed refresh, so the task list is queried
                // again.
                SendOP(OpManager.OP_DAYTASK_QUERY, null, true);
            }
        }
    }
    /// <summary>
    /// 配置窗口确定回调函数
    /// </summary>
    /// <param name="count"></param>
    private void ConfirmOnClickHandler(int count)
    {
        // count is not used; the request always carries confirm 1, and the window is hidden right
        // after sending.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["confirm"] = 1;
        SendOP(OpManager.OP_DAYREWARD_REFRESH, dic);
        configWindow.GetComponent<ShopConfigWindowScript>().Show(false);
        TouchControler.isTouchAble = false;
    }
    /// <summary>
    ///  配置窗口关闭回调函数
    /// </summary>
    private void ConfigWindowCloseHandler()
    {
        TouchControler.isTouchAble = false;
    }

    /// <summary>
    /// 任务奖励点击
    /// </summary>
    /// <param name="target"></param>
    private void RewardItemOnClickHandler(GameObject target)
    {
        // Clicks are ignored until dtrs_DailyReward holds data.
        if (dtrs_DailyReward != null)
        {
            // The object name Point1 to Point5 picks the 1-based chest index, and the matching
            // state field is passed by ref so a claim updates it in place.
            switch (target.name)
            {
                case "Point1":
                    SetSignRewardItem(ref dtrs_DailyReward.Reward1State, 1, target);
                    break;
                case "Point2":
                    SetSignRewardItem(ref dtrs_DailyReward.Reward2State, 2, target);
                    break;
                case "Point3":
                    SetSignRewardItem(ref dtrs_DailyReward.Reward3State, 3, target);
                    break;
                case "Point4":
                    SetSignRewardItem(ref dtrs_DailyReward.Reward4State, 4, target);
                    break;
                case "Point5":
                    SetSignRewardItem(ref dtrs_DailyReward.Reward5State, 5, target);
                    break;
                default:
                    break;
                 
            }
        }
    }

    /// <summary>
    /// State 0 shows a tip positioned at x = -350 + index * 113.8 (index 3 gives -8.6), with that
    /// chest's itemDescription[index - 1].
    /// </summary>
    private void SetSignRewardItem(ref int state, int index, GameObject go)
    {
        switch (state)
        {
            case 0:
                Dictionary<string, string> data = new Dictionary<string, string>();
                data["name"] = LanguageManager.GetInstance().Get(1000328);
                data["description"] = LanguageManager.GetInstance().Get(1000381) + dtrs_DailyReward.itemDescription[index - 1];
                Vector3 pos = new Vector3(-350 + index * 113.8f, -180, -180);
                TipViewScript.GetInstance().ShowView(data, false, pos);
                break;
            case 1:
                go.GetComponent<DailyTaskRewardItem>().OpenChest();
                // State is set to 2 before sending, so a second click shows the already-claimed
                // message instead of resending; RewardDailyView binds the OP_DAYREWARD_GET reply.
                state = 2;
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic["type"] = 0;
                dic["boxid"] = index;
                SendOP(OpManager.OP_DAYREWARD_GET, dic);
                break;
            case 2:
                ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000152));
                break;
            default:
                break;
        }
    }

}
