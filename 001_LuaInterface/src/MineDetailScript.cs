/*
 * Shows the details of one mine and offers the matching action. MineViewScript calls Init with the
 * clicked mine, which fills the icon, title, owner, income and end time. It shows the give-up
 * button when the user owns the mine and the occupy button otherwise. Occupy hands the mine to
 * OnOccupyOnClickHandler and closes. Give-up sends OP_MINE_QUIT, and the reply bound in LGAwake
 * runs OnGiveUpOnClickHandler when ret is 0. Update shows a countdown while the mine has an
 * occupant.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MineDetailScript : DNWindow
{
    public GameObject go_Close;
    public UISprite spr_Icon;
    public UILabel lab_Title;
    public UILabel lab_OwnName;
    public UILabel lab_Time;
    public UILabel lab_Income;

    public GameObject go_Occupy;
    public GameObject go_GiveUp;
    //占领矿按下回调
    public OnOccupyHandler OnOccupyOnClickHandler;
    //放弃矿按下回调
    public OnGiveUpHandler OnGiveUpOnClickHandler;
    //放弃矿回调定义
    public delegate void OnGiveUpHandler();
    //占领矿回调定义
    public delegate void OnOccupyHandler(MineItemScript mis);
    //当前的矿对象
    private MineItemScript m_CurrentMine = null;
    //矿结束时期
    private DateTime endTime;
    //占领标示
    private bool m_haveOccupy = false;

    public override void LGAwake()
    {
        Bind(OpManager.OP_MINE_QUIT, DealQuitPackager);
    }
    void Start()
    {
        //初始化时绑定按钮的动作
        UIEventListener.Get(go_Close).onClick = CloseOnClickHandler;
        UIEventListener.Get(go_GiveUp).onClick = GiveUpOnClickHandler;
        UIEventListener.Get(go_Occupy).onClick = OccupyOnClickHandler;
    }
    void Update()
    {
        if (m_haveOccupy == true)
        {
            // Counts down against the current time shifted by CommonData.TimeOffset; once the end
            // time passes, the label keeps its last value. Hours is the span's hour part (0–23),
            // so whole days are not shown.
            if (endTime.CompareTo(DateTime.Now.Add(CommonData.TimeOffset)) > 0)
            {
                TimeSpan leftTime = (endTime - DateTime.Now - CommonData.TimeOffset);
                lab_Time.text = leftTime.Hours.ToString("D2") + ":" + leftTime.Minutes.ToString("D2") + ":" + leftTime.Seconds.ToString("D2");
            }
        }
    }
    //关闭按钮事件
    private void CloseOnClickHandler(GameObject target)
    {
        Show(false);
    }
    //放弃按钮事件
    private void GiveUpOnClickHandler(GameObject target)
    {
        Dictionary<string, object> package = new Dictionary<string, object>();
        package["playerid"] = CommonData.User.id;
        package["mine"] = m_CurrentMine.id;
        SendOP(OpManager.OP_MINE_QUIT, package, true);
    }
    //占领按钮事件
    private void OccupyOnClickHandler(GameObject target)
    {
        //如果不为空则执行回调
        if (OnOccupyOnClickHandler != null)
        {
            // Without a handler the click does nothing and the window stays open.
            OnOccupyOnClickHandler(m_CurrentMine);
            Show(false);
        }
    }
    //外部调用根据矿创建窗体信息
    public void Init(MineItemScript mis)
    {
        //先传全局变量
        m_CurrentMine = mis;
        //创建图片和标题
        spr_Icon.spriteName = mis.spr_Icon.spriteName;
        // Title text ids follow the mine type; for example, type 2 reads entry 2000599.
        lab_Title.text = LanguageManager.GetInstance().Get(2000597 + mis.type);
        //创建矿主
        lab_OwnName.text = mis.playerName;
        //创建倒计时
        endTime = mis.endTime;
        //创建持续时间和资源
        string incomeStr = LanguageManager.GetInstance().Get(2000602);
        // The localized template receives continueTime, money and food as format arguments 0, 1
        // and 2.
        incomeStr = string.Format(incomeStr, mis.continueTime.ToString(), mis.money.ToString(), mis.food.ToString());
        lab_Income.text = incomeStr;
        //判断是否有占领者
        if (mis.playerId != 0)
        {
            //判断是否自己占领
            if (mis.playerId == CommonData.User.id)
            {
                NGUITools.SetActive(go_GiveUp, true);
                NGUITools.SetActive(go_Occupy, false);
            }
            else
            {
                NGUITools.SetActive(go_GiveUp, false);
                NGUITools.SetActive(go_Occupy, true);
            }
            //占领标记为true
            m_haveOccupy = true;
        }
        else
        {
            NGUITools.SetActive(go_GiveUp, false);
            NGUITools.SetActive(go_Occupy, true);
            lab_OwnName.text = string.Empty;
            //无占领者
            m_haveOccupy = false;
            // With no occupant, m_haveOccupy stays false, so Update leaves this emptied label
            // alone.
            lab_Time.text = string.Empty;
        }
    }
    //放弃占领矿回调方法
    private void DealQuitPackager(int receiveOP, System.Collections.Generic.Dictionary<string, object> msg)
    {
        WaitingView.Close();
        // A nonzero ret only closes the waiting view and leaves this window open.
        if ((int)msg["ret"] == 0)
        {
            //回调资源窗体更新触发更新
            if (OnGiveUpOnClickHandler != null)
            {
                OnGiveUpOnClickHandler();
                //关闭窗体
                Show(false);
            }
        }
    }
}
