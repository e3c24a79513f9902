/*
 * Runs a ranking window with four tabs (hero, wealth, manor level, attack), each with its own item
 * group, scrollbar, list of spawned rows, next-page counter and loaded flag. Choosing a tab
 * highlights its button, shows that tab's group and requests the tab's page if it has not loaded
 * yet. RankRecvMsgHandler fills rows from the reply and advances the counter. Dragging a list to
 * its end requests the next page, with NeedChangePage allowing one request per reply. Init reopens
 * the window and, once the server-given refresh time has passed, clears every tab and selects the
 * hero tab.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RankViewScript : DNWindow
{
    /// <summary>
    /// The int values, Hero 1 through Attack 4, are sent as the request's "type" and read back from
    /// the reply to pick the list to fill.
    /// </summary>
    public enum RankType : int
    {
        Hero = 1,
        Resource,
        ManorLev,
        Attack,
    }

    public GameObject go_heroTitle;
    public GameObject go_playerTitle;

    public GameObject go_Close;

    public GameObject go_BtnHero;
    public GameObject go_BtnLev;
    public GameObject go_BtnAtk;
    public GameObject go_BtnWealth;

    public GameObject go_RankHeroItemGroup;
    public GameObject go_RankLevItemGroup;
    public GameObject go_RankAtkItemGroup;
    public GameObject go_RankWeaItemGroup;

    /// <summary>
    /// Row template cloned under a group for each new rank row.
    /// </summary>
    public GameObject pre_RankItem;

    /// <summary>
    /// Vertical distance between rows; row n is placed at y = -n * Spacing.
    /// </summary>
    public int Spacing = 0;

    public GameObject go_AtkScroll;
    public GameObject go_HeroScroll;
    public GameObject go_LevScroll;
    public GameObject go_WeaScroll;

    private List<GameObject> list_RankHeroItems = new List<GameObject>();
    private List<GameObject> list_RankLevItems = new List<GameObject>();
    private List<GameObject> list_RankAtkItems = new List<GameObject>();
    private List<GameObject> list_RankWeaItems = new List<GameObject>();

    /// <summary>
    /// Set once a tab's first page has arrived; the tab handlers send a request only while it is
    /// false.
    /// </summary>
    private bool IsHeroPageInit;
    private bool IsLevPageInit;
    private bool IsAtkPageInit;
    private bool IsWeaPageInit;

    /// <summary>
    /// Next page to request for each tab; starts at 1 and grows by one after each successful reply.
    /// </summary>
    private int curHeroPage = 1;
    private int curWeaPage = 1;
    private int curAtkPage = 1;
    private int curLevPage = 1;

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void LGAwake()
    {
        UIEventListener.Get(go_Close).onClick = OnCloseClickHandler;

        UIEventListener.Get(go_BtnHero).onClick = RankBtnOnClickHandler;
        UIEventListener.Get(go_BtnLev).onClick = RankBtnOnClickHandler;
        UIEventListener.Get(go_BtnAtk).onClick = RankBtnOnClickHandler;
        UIEventListener.Get(go_BtnWealth).onClick = RankBtnOnClickHandler;
        // All four groups call ScrollValueChanged when a drag ends, and it works out which list
        // was dragged from curType.
        go_RankHeroItemGroup.GetComponent<UIDraggablePanel>().onDragFinished = ScrollValueChanged;
        go_RankLevItemGroup.GetComponent<UIDraggablePanel>().onDragFinished = ScrollValueChanged; 
        go_RankAtkItemGroup.GetComponent<UIDraggablePanel>().onDragFinished = ScrollValueChanged; 
        go_RankWeaItemGroup.GetComponent<UIDraggablePanel>().onDragFinished = ScrollValueChanged; 

        Bind(OpManager.OP_RANK_USER, RankRecvMsgHandler);

        base.LGAwake();
    }

    private void ScrollValueChanged()
    {
        UIScrollBar sv;
        switch (curType)
        {
            case RankType.Hero:
                sv = go_HeroScroll.GetComponent<UIScrollBar>();
                break;
            case RankType.Resource:
                sv = go_WeaScroll.GetComponent<UIScrollBar>();
                break;
            case RankType.ManorLev:
                sv = go_LevScroll.GetComponent<UIScrollBar>();
                break;
            case RankType.Attack:
                sv = go_AtkScroll.GetComponent<UIScrollBar>();
                break;
            default:
                sv = go_HeroScroll.GetComponent<UIScrollBar>();
                break;
        }
        // A value of exactly 1 means the list sits at its end. Nudging it to 0.9 and clearing
        // NeedChangePage keeps further drags from sending more requests before the reply arrives.
        if(sv.scrollValue == 1 && NeedChangePage)
        {
            sv.scrollValue = 0.9f;
            NeedChangePage = false;
            switch(curType)
            {
                case RankType.Hero:
                    SendRankMsg(RankType.Hero, ref curHeroPage);
                    break;
                case RankType.Resource:
                    SendRankMsg(RankType.Resource, ref curWeaPage);
                    break;
                case RankType.ManorLev:
                    SendRankMsg(RankType.ManorLev, ref curLevPage);
                    break;
                case RankType.Attack:
                    SendRankMsg(RankType.Attack, ref curAtkPage);
                    break;
                default:
                    break;

            }
        }
    }

    public void Init()
    {
        Show(true);
		// m_nextUpdateTime starts at DateTime.MinValue, so the first Init always resets; later the
		// hero reply sets it. Otherwise the window reopens with its previous rows and tab.
		if (DateTime.Now.Add(CommonData.TimeOffset).CompareTo(m_nextUpdateTime) > 0)
		{
			ResetAll();
			// ResetAll clears lastClickBtn first, so this call passes the same-button check and
			// loads the hero tab.
			RankBtnOnClickHandler(go_BtnHero);
		}
    }

    public override void Show(bool show)
    {
        base.Show(show);
    }

    private void OnCloseClickHandler(GameObject go)
    {
        Show(false);
    }

    /// <summary>
    /// Destroys every spawned row and empties all lists. It then rewinds the scrollbars to 0, the
    /// page counters to 1 and the loaded flags to false, and returns the last tab button to its
    /// normal sprite.
    /// </summary>
    private void ResetAll()
    {
        foreach (GameObject item in list_RankAtkItems)
            Destroy(item);
        list_RankAtkItems.Clear();

        foreach (GameObject item in list_RankHeroItems)
            Destroy(item);
        list_RankHeroItems.Clear();

        foreach (GameObject item in list_RankLevItems)
            Destroy(item);
        list_RankLevItems.Clear();

        foreach (GameObject item in list_RankWeaItems)
            Destroy(item);
        list_RankWeaItems.Clear();

        go_AtkScroll.GetComponent<UIScrollBar>().scrollValue = 0;
        go_WeaScroll.GetComponent<UIScrollBar>().scrollValue = 0;
        go_HeroScroll.GetComponent<UIScrollBar>().scrollValue = 0;
        go_LevScroll.GetComponent<UIScrollBar>().scrollValue = 0;

        curHeroPage = 1;
        curWeaPage = 1;
        curAtkPage = 1;
        curLevPage = 1;

        IsAtkPageInit = false;
        IsWeaPageInit = false;
        IsHeroPageInit = false;
        IsLevPageInit = false;

        if (lastClickBtn != null)
        {
            lastClickBtn.GetComponentInChildren<UISprite>().spriteName = "Button_P_A_01";
            lastClickBtn = null;
        }
    }

    /// <summary>
    /// Tab button currently highlighted; null before any click and after ResetAll.
    /// </summary>
    private GameObject lastClickBtn = null;

    private void RankBtnOnClickHandler(GameObject go)
    {
        // Clicking the tab that is already selected does nothing, so no second request is sent.
        if (go != lastClickBtn)
        {
            if (lastClickBtn != null)
            {
                // Only the child sprite named "BG" changes: "Button_P_A_01" marks a normal tab and
                // "Button_G_A_01" the selected one.
                UISprite[] sprs = lastClickBtn.GetComponentsInChildren<UISprite>();
                foreach (UISprite spr in sprs)
                {
                    if (spr.name == "BG")
                    {
                        spr.spriteName = "Button_P_A_01";
                        break;
                    }
                }
            }

            UISprite[] nowSprs = go.GetComponentsInChildren<UISprite>();
            foreach (UISprite spr in nowSprs)
            {
                if (spr.name == "BG")
                {
                    spr.spriteName = "Button_G_A_01";
                    break;
                }
            }

            SetGroupUnVisible();

            // The tab is chosen by GameObject name, so the buttons must be named HeroBtn, LevBtn,
            // AtkBtn and WealthBtn. Any other name leaves every group hidden and curType
            // unchanged, yet that button still becomes lastClickBtn.
            switch (go.name)
            {
                case "HeroBtn":
                    HeroBtnHandler();
                    curType = RankType.Hero;
                    break;
                case "LevBtn":
                    LevBtnHandler();
                    curType = RankType.ManorLev;
                    break;
                case "AtkBtn":
                    AtkBtnHandler();
                    curType = RankType.Attack;
                    break;
                case "WealthBtn":
                    WealthBtnHandler();
                    curType = RankType.Resource;
                    break;
                default:
                    break;

            }
            lastClickBtn = go;
        }
    }

    /// <summary>
    /// Each tab handler shows the matching title and scrollbar and asks for the tab's current page
    /// only when the tab has not loaded yet. It then shows the group at once with whatever rows it
    /// already holds. The hero tab uses the hero title, and the other three share the player title.
    /// </summary>
    private void HeroBtnHandler()
    {
        NGUITools.SetActive(go_playerTitle, false);
        NGUITools.SetActive(go_heroTitle, true);

        NGUITools.SetActive(go_HeroScroll, true);
        NGUITools.SetActive(go_AtkScroll, false);
        NGUITools.SetActive(go_LevScroll, false);
        NGUITools.SetActive(go_WeaScroll, false);
        
        if (!IsHeroPageInit)
        {
            SendRankMsg(RankType.Hero, ref curHeroPage);
        }
        NGUITools.SetActive(go_RankHeroItemGroup, true);
    }

    private void WealthBtnHandler()
    {
        NGUITools.SetActive(go_playerTitle, true);
        NGUITools.SetActive(go_heroTitle, false);

        NGUITools.SetActive(go_HeroScroll, false);
        NGUITools.SetActive(go_AtkScroll, false);
        NGUITools.SetActive(go_LevScroll, false);
        NGUITools.SetActive(go_WeaScroll, true);
        
        if (!IsWeaPageInit)
        {
            SendRankMsg(RankType.Resource, ref curWeaPage);
        }
        NGUITools.SetActive(go_RankWeaItemGroup, true);
    }

    private void LevBtnHandler()
    {
        NGUITools.SetActive(go_playerTitle, true);
        NGUITools.SetActive(go_heroTitle, false);

        NGUITools.SetActive(go_HeroScroll, false);
        NGUITools.SetActive(go_AtkScroll, false);
        NGUITools.SetActive(go_LevScroll, true);
        NGUITools.SetActive(go_WeaScroll, false);
        
        if (!IsLevPageInit)
        {
            SendRankMsg(RankType.ManorLev, ref curLevPage);
        }
        NGUITools.SetActive(go_RankLevItemGroup, true);
    }

    private void AtkBtnHandler()
    {
        NGUITools.SetActive(go_playerTitle, true);
        NGUITools.SetActive(go_heroTitle, false);

        NGUITools.SetActive(go_HeroScroll, false);
        NGUITools.SetActive(go_AtkScroll, true);
        NGUITools.SetActive(go_LevScroll, false);
        NGUITools.SetActive(go_WeaScroll, false);
        
        if (!IsAtkPageInit)
        {
            SendRankMsg(RankType.Attack, ref curAtkPage);
        }
        NGUITools.SetActive(go_RankAtkItemGroup, true);
    }

    /// <summary>
    /// page is only read here. The counter moves in RankRecvMsgHandler after a successful reply, so
    /// a failed request is retried with the same page.
    /// </summary>
    private void SendRankMsg(RankType type,ref int page)
    {
        Dictionary<string, object> sns = new Dictionary<string, object>();
        sns["page"] = page;
        sns["type"] = (int)type;
        SendOP(OpManager.OP_RANK_USER, sns, true);
    }

    /// <summary>
    /// Tab whose list is shown. Before any tab is chosen it holds 0, which is no member of
    /// RankType, so ScrollValueChanged falls into its default cases: hero scrollbar and no request.
    /// </summary>
    private RankType curType;

    private void SetGroupUnVisible()
    {
        NGUITools.SetActive(go_RankLevItemGroup , false);
        NGUITools.SetActive(go_RankAtkItemGroup , false );
        NGUITools.SetActive( go_RankWeaItemGroup , false );
        NGUITools.SetActive(go_RankHeroItemGroup, false);
    }

    private void RankRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if (msg != null)
        {
            // Expects "ret" as a boxed int; only 0 updates any list.
            int ret = (int)msg["ret"];
            if (ret == 0)
            {
                // The group shown follows the reply's "type", not curType, and each list is read
                // from a key named for its type.
                SetGroupUnVisible();
                RankType type = (RankType)GetSafeIntValue(msg, "type");
                PageInfo pageInfo = new PageInfo(GetSafeDictionaryValue(msg, "pageinfo"));
                switch (type)
                {
                    case RankType.Hero:
                        NGUITools.SetActive(go_RankHeroItemGroup, true);
                        List<object> heros = GetSafeListValue(msg, "heros");
                        InitItems(heros, list_RankHeroItems, go_RankHeroItemGroup, type, pageInfo);

                        curHeroPage = curHeroPage + 1;
                        IsHeroPageInit = true;

						// Only the hero tab's first page carries the refresh time, which Init
						// compares with the offset-adjusted clock.
						if (pageInfo.now == 1)
						{
							int timeStamp = GetSafeIntValue(msg, "nexttime");
							Debug.Log(CommonData.TimeOffset.TotalSeconds);
							m_nextUpdateTime = MathCal.ConvertTimestampToDateTime(timeStamp.ToString());
							Debug.Log(m_nextUpdateTime);
						}
                        break;
                    case RankType.Attack:
                        NGUITools.SetActive(go_RankAtkItemGroup, true);
                        List<object> playeratk = GetSafeListValue(msg, "playeratk");
                        InitItems(playeratk, list_RankAtkItems, go_RankAtkItemGroup, type, pageInfo);

                        curAtkPage = curAtkPage + 1;
                        IsAtkPageInit = true;
                        break;
                    case RankType.ManorLev:
                        NGUITools.SetActive(go_RankLevItemGroup, true);
                        List<object> manorslev = GetSafeListValue(msg, "manorslev");
                        InitItems(manorslev, list_RankLevItems, go_RankLevItemGroup, type, pageInfo);

                        curLevPage = curLevPage + 1;
                        IsLevPageInit = true;
                        break;
                    case RankType.Resource:
                        NGUITools.SetActive(go_RankWeaItemGroup, true);
                        List<object> resources = GetSafeListValue(msg, "resources");
                        InitItems(resources, list_RankWeaItems, go_RankWeaItemGroup, type, pageInfo);

                        curWeaPage = curWeaPage + 1;
                        IsWeaPageInit = true;
                        break;
                    default:
                        break;

                }
            }
        }
        // Runs for every reply, failed or not, so a further page can be requested and the waiting
        // view always closes.
        NeedChangePage = true;
        WaitingView.Close();
    }

    /// <summary>
    /// False until the first reply arrives; cleared when a next-page request goes out.
    /// </summary>
    private bool NeedChangePage;

    private void InitItems(List<object> list, List<GameObject> list_Items, GameObject go_Parent, RankType type, PageInfo pageInfo)
    {
        if (list != null)
        {
            // Rows are numbered across pages: for page 2 with 10 per page, the first row index is
            // 10. With Spacing 80, that new row sits at y = -800.
            int curNum = (pageInfo.now - 1) * pageInfo.perPage;
            foreach (var item in list)
            {
                GameObject rankItem;
                // An existing row at this index is re-initialised in place and keeps its position;
                // otherwise a new row is cloned, appended and placed.
                if (list_Items.Count > curNum)
                {
                    rankItem = list_Items[curNum];

                    RankItemScript itemscript = rankItem.GetComponent<RankItemScript>();
                    // Rows get HideView so they can close the whole window.
                    itemscript.HideViewHandler = HideView;
                    // Each entry must be a Dictionary<string, object>; the cast throws otherwise.
                    itemscript.Init((Dictionary<string, object>)item, type);

                }
                else
                {
                    rankItem = NGUITools.AddChild(go_Parent, pre_RankItem);
                    list_Items.Add(rankItem);

                    RankItemScript itemscript = rankItem.GetComponent<RankItemScript>();
                    itemscript.HideViewHandler = HideView;
                    itemscript.Init((Dictionary<string, object>)item,type);

                    rankItem.transform.localPosition = new Vector3(0, -curNum * Spacing, -1);
                }
                curNum++;
            }
        }
    }

    private void HideView()
    {
        Show(false);
    }

    private void DragHandler()
    {

    }

    /// <summary>
    /// Local time after which Init rebuilds all tabs.
    /// </summary>
    private DateTime m_nextUpdateTime = DateTime.MinValue;
}
