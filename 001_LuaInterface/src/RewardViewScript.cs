/*
 * A window hosting four reward tabs: online, daily sign-in, tasks and daily activity, switched
 * through TapButtonsController. Each opening resets m_MemoryContainer and selects tab 2.
 * TapButtonsOnClickHandler shows the chosen view with isFrist true only the first time that tab is
 * picked during the current opening, so each view queries the server at most once per opening, and
 * it hides the other three views.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using DataTable;
using Properties;

public class RewardViewScript : DNWindow
{
    #region UI控件

    public GameObject go_close;
    public TapButtonsController tbc_tapButtons;

    public RewardOnlineView rov_onlineView;
    public RewardDailyView rdv_dailyView;
    public RewardTaskView rtv_taskView;
    public RewardDailyTaskView rdtv_dailyTaskView;

    #endregion

    #region 属性

    /// <summary>
    /// Tab indexes already shown since the window last opened; it is recreated on every Show(true).
    /// </summary>
    private List<int> m_MemoryContainer = null;

    #endregion

    #region 生命周期函数

    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(go_close).onClick = CloseOnClickHandler;
        tbc_tapButtons.TapButtonsOnClick = TapButtonsOnClickHandler;
    }
    #endregion

    #region 打开/隐藏

    public override void Show(bool bopen)
    {
        base.Show(bopen);
        if (bopen)
        {
            
            m_MemoryContainer = new List<int>();
            // The highlight uses list position 2 while the next call uses tab index 2. Once Start
            // has assigned the delegate, this call already runs TapButtonsOnClickHandler(2), so
            // the direct call finds 2 recorded and passes false.
            tbc_tapButtons.TapButtonOnClickHandler(tbc_tapButtons.TapButtons[2].gameObject);
            TapButtonsOnClickHandler(2);
        }
        else
        {
            MainControll.GetInstance().HideGuide();
        }
        
    }

    #endregion

    #region 关闭按钮回调

    //关闭按钮
    private void CloseOnClickHandler(GameObject target)
    {
        Show(false);
    }
    #endregion

    #region 选项卡按钮回调


    private void TapButtonsOnClickHandler(int index)
    {
        // The guide stays only on the task tab.
        if (index != 2)
        {
            MainControll.GetInstance().HideGuide();
        }
        switch (index)
        {
            #region 在线奖励
            //在线奖励
            case 0:
                // For example, on the first pick of tab 0 the view gets true and 0 is recorded;
                // picking it again in the same opening passes false, so no new query is sent.
                if (!m_MemoryContainer.Contains(index))
                {
                    rov_onlineView.Show(true);
                    m_MemoryContainer.Add(index);
                }
                else
                {
                    rov_onlineView.Show(false);
                }
                rdv_dailyView.Hide();
                rtv_taskView.Hide();
                rdtv_dailyTaskView.Hide();
                break;
            #endregion
            #region 每日签到
            //每日签到
            case 1:
                if (!m_MemoryContainer.Contains(index))
                {
                    rdv_dailyView.Show(true);
                    m_MemoryContainer.Add(index);
                }
                else
                {
                    rdv_dailyView.Show(false);
                }
                rov_onlineView.Hide();
                rtv_taskView.Hide();
                rdtv_dailyTaskView.Hide();
                break;
            #endregion
            #region 日常任务
            //日常任务
            case 2:
                if (!m_MemoryContainer.Contains(index))
                {
                    rtv_taskView.Show(true);
                    m_MemoryContainer.Add(index);
                }
                else
                {
                    rtv_taskView.Show(false);
                }
                rov_onlineView.Hide();
                rdv_dailyView.Hide();
                rdtv_dailyTaskView.Hide();
                break;
            #endregion
            #region 每日活跃度
            //每日活跃度
            case 3:
                if (!m_MemoryContainer.Contains(index))
                {
                    rdtv_dailyTaskView.Show(true);
                    m_MemoryContainer.Add(index);
                }
                else
                {
                    rdtv_dailyTaskView.Show(false);
                }
                rov_onlineView.Hide();
                rdv_dailyView.Hide();
                rtv_taskView.Hide();
                break;
            #endregion
            default:
                break;
        }
    }
    
    #endregion

    // Update is called once per frame
    void Update()
    {
        
    }
}
