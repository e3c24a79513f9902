using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Building menu window. Tabs 0-3 list the buildings of the 410 reply, tab 4 the land expansions
/// of the 309 reply (both shown by ArchitectureList). Each list is asked for again only when
/// CommonData.CacheData marks it stale. Choosing a building hangs it over the city for placing;
/// choosing an expansion sends it through TerrainController.
/// </summary>
public class ArchitechtureViewScript : DNWindow
{
    public GameObject go_Close;
    public TapButtonsController tbc_TapButtons;
    public ArchitectureList al_List;

    /// <summary>
    /// The farm tab, as ArchitectureList.InitData shows first.
    /// </summary>
    private const int DefaultTab = 1;
    private int m_tabIndex = DefaultTab;

    public override void LGAwake()
    {
        Bind(OpManager.OP_MANORS_ARCHITECHTURELIST, DealArchitectureListPackage);
        Bind(OpManager.OP_MANORS_EXPAND_LIST, DealExpandListPackage);
    }

    void Start()
    {
        UIEventListener.Get(go_Close).onClick = CloseOnClickHandler;
        tbc_TapButtons.TapButtonsOnClick = TapButtonsOnClickHandler;
        al_List.OnSelectArchitetureHander = SelectArchitetureHandler;
        al_List.OnSelectExpandHandler = SelectExpandHandler;
    }

    public override void Show(bool bopen)
    {
        ShowWithTab(bopen, DefaultTab);
    }

    /// <summary>
    /// Opens the window on the given tab.
    /// </summary>
    public void ShowTag(int tag)
    {
        ShowWithTab(true, tag);
    }

    private void ShowWithTab(bool bopen, int tag)
    {
        base.Show(bopen);
        if (!bopen)
        {
            return;
        }
        m_tabIndex = tag;
        bool waiting = false;
        if (CommonData.CacheData.bNeedbuildArchitetureUpdate)
        {
            SendOP(OpManager.OP_MANORS_ARCHITECHTURELIST, ManorMessage(), true);
            waiting = true;
        }
        if (CommonData.CacheData.bNeedKuoDiUpdate)
        {
            SendOP(OpManager.OP_MANORS_EXPAND_LIST, ManorMessage(), true);
            waiting = true;
        }
        if (!waiting)
        {
            ShowCurrentTab();
        }
    }

    private Dictionary<string, object> ManorMessage()
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = CommonData.CurrentManorId;
        return msg;
    }

    private void ShowCurrentTab()
    {
        tbc_TapButtons.TapButtonByIndex(m_tabIndex);
        al_List.ShowTab(m_tabIndex);
        if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
        {
            BeginnersGuideController.GetInstance().HideMarsk(false);
        }
    }

    private void DealArchitectureListPackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            CommonData.CacheData.bNeedbuildArchitetureUpdate = false;
            al_List.InitData(msg);
            ShowCurrentTab();
        }
    }

    private void DealExpandListPackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            CommonData.CacheData.bNeedKuoDiUpdate = false;
            al_List.InitKuodiData(msg);
            ShowCurrentTab();
        }
    }

    private void TapButtonsOnClickHandler(int index)
    {
        if (index != m_tabIndex)
        {
            m_tabIndex = index;
            al_List.ShowTab(index);
        }
    }

    private void CloseOnClickHandler(GameObject target)
    {
        Show(false);
    }

    /// <summary>
    /// The chosen building hangs over the city in build mode with the confirm box open.
    /// </summary>
    private void SelectArchitetureHandler(Architeture architeture)
    {
        Show(false);
        AddModel.GetInstance().AddNewBuilding(architeture);
        SceneGameController.GetInstance().ChangeBuildState(true);
        MainControll.GetInstance().showBuildDialogBox(1);
    }

    private void SelectExpandHandler()
    {
        Show(false);
    }
}
