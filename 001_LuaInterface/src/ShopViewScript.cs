/*
 * Runs a paged shop window with four tabs: equipment, skills, items and money packs. Switching to
 * a tab asks for its first page through GetShopItemsList. That call either replays a cached server
 * reply or sends OP_SHOP_LIST. ListSerResultHandler then caches the reply, appends it to
 * shopPageList and rebuilds that tab's grid of 4 by 7 cells. Dragging or pressing the arrow
 * buttons slides the grid by one page width and fetches each new page once, tracked by per-tab
 * counters. A purchase goes from a cell click (selection and tip) through the confirm window to
 * OP_SHOP_BUY, whose reply adjusts the currency labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bind and SendOP come from the DNWindow base; all server traffic in this window goes through
/// them.
/// </summary>
public class ShopViewScript: DNWindow 
{

    public GameObject Cancel;
    public GameObject ShopItem;
    public GameObject ShopTokenItem;
    public GameObject MoneyItem;

    public TapButtonsController Pms;

    public GameObject go_MoneyView;
    public GameObject go_ItemsView;
    public GameObject go_EquipView;
    public GameObject go_SkillView;
    public GameObject go_EquipSelectFrame;
    public GameObject go_SkillSelectFrame;
    public GameObject go_ItemSelectFrame;
    public GameObject go_Buy;
    public GameObject go_Page;
    public GameObject go_Resource;
    public GameObject go_GoldNumber;
    public GameObject go_Line;
    public GameObject go_PageLeft;
    public GameObject go_PageRight;

    public UILabel lab_page;
    public UILabel lab_GoldNumber;

    /// <summary>
    /// Fixed set of money-pack slots filled in order by InitMoneyList; a reply with more entries
    /// than slots shows only the first list_MoneyItem.Count of them.
    /// </summary>
    public List<GameObject> list_MoneyItem;
    public GameObject pre_ConfigWindow;

    /// <summary>
    /// Confirm window, created by BuyOnClickHandler on first use and reused after that.
    /// </summary>
    private GameObject configWindow;
    /// <summary>
    /// Cell the user last clicked that has content; the buy, count and buy-reply handlers all read
    /// it. It is null after Switch or Cancel.
    /// </summary>
    private GameObject go_SelectItem;

    public UILabel lab_GoldNum;
    public UILabel lab_CopperNum;

    /// <summary>
    /// Cells built so far for each tab's grid, in page order with 28 per page; InitItemList adds
    /// pages and fills them from index 0.
    /// </summary>
    private ArrayList _euqipList = new ArrayList();
    private ArrayList _skillList = new ArrayList();
    private ArrayList _itemList = new ArrayList();
   
    /// <summary>
    /// Grid geometry: one page is ColumnCount * itemWidth = 700 units wide, which is the step used
    /// by every page move and by the tip offsets in ItemOnClickHandler.
    /// </summary>
    int rowCount = 4;
    int ColumnCount = 7;
    int itemWidth = 100;
    int itemHeight = 100;
    /// <summary>
    /// Set in LGAwake to rowCount * ColumnCount, which is 28; used as the perpage size of list
    /// requests and to split cell indices into pages.
    /// </summary>
    int ItemCountsPerPage;
    /// <summary>
    /// Page count per tab, taken from the last list reply for that tab; it bounds paging to the
    /// right.
    /// </summary>
    int euqipTotalPages = 0;
    int skillTotalPages = 0;
    int itemTotalPages = 0;

    /// <summary>
    /// Zero-based page currently shown for each tab; Init resets it to 0.
    /// </summary>
    int equipCurPage = 0;
    int skillCurPage = 0;
    int itemCurPage = 0;

    /// <summary>
    /// Highest page index already requested per tab. Switch fetches page 0, so these start at 0. A
    /// move to page n fetches that page only when n exceeds this value, then raises the value by
    /// one.
    /// </summary>
    int hasGetEquipPagesInit = 0;
    int hasGetSkillPagesInit = 0;
    int hasGetItemPagesIni = 0;

    /// <summary>
    /// Every list reply handled since the last Init, in arrival order; InitItemList rebuilds a tab
    /// from all entries with that tab id.
    /// </summary>
    List<ShopList> shopPageList = new List<ShopList>();

    //拖动面板
    private UIDraggablePanel m_dragPanel;

    /// <summary>
    /// The _origina fields hold each grid's position at page 0, taken in LGAwake. The _start fields
    /// hold the position of the page being shown and move by 700 per page, so at page n the start x
    /// equals the original x minus n * 700.
    /// </summary>
    private Vector3 _originaEquipListPos;
    private Vector3 _startEquipListPos;

    private Vector3 _originaSkillListPos;
    private Vector3 _startSkillListPos;


    private Vector3 _originaItemListPos;
    private Vector3 _startItemListPos;

    /// <summary>
    /// Whether a tab has had a list reply; while true, Switch only refreshes the page label and
    /// does not request page 0. CancelOnClickHandler clears these flags; Init does not.
    /// </summary>
    bool IsEquipInit = false;
    bool IsSkillInit = false;
    bool IsItemInit = false;

    /// <summary>
    /// Tab shown last, used by the click, buy and count handlers to tell equipment apart from the
    /// other tabs.
    /// </summary>
    PageType curOpenPage = PageType.Equip;

    /// <summary>
    /// Reply cache keyed by tab id, then by the page number the server reports as now, holding the
    /// whole reply message. Nothing here clears it, so later openings reuse the first reply for
    /// each page.
    /// </summary>
    private Dictionary<int, Dictionary<int, Dictionary<string, object>>> m_shopdata = new Dictionary<int, Dictionary<int, Dictionary<string, object>>>();

    /// <summary>
    /// Wires the buttons, drag ends and server replies once, and records each grid's page-0
    /// position before any paging moves it.
    /// </summary>
    public override void LGAwake()
    {
        // 4 * 7 = 28 cells per page.
        ItemCountsPerPage = rowCount * ColumnCount;

        UIEventListener.Get(go_Buy).onClick = BuyOnClickHandler;
        UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;

        UIEventListener.Get(go_PageLeft).onClick = PageLeftOnClickHandler;
        UIEventListener.Get(go_PageRight).onClick = PageRightOnClickHandler;

        _originaEquipListPos = go_EquipView.transform.localPosition;
        _startEquipListPos = _originaEquipListPos;

        _originaSkillListPos = go_SkillView.transform.localPosition;
        _startSkillListPos = _originaSkillListPos;

        _originaItemListPos = go_ItemsView.transform.localPosition;
        _startItemListPos = _originaItemListPos;

        // The same field is reused for each of the three panels; only the drag-finished callback
        // matters, so the field ends up holding the items panel.
        m_dragPanel = go_EquipView.GetComponent<UIDraggablePanel>();

        if (m_dragPanel != null)
        {
            m_dragPanel.onDragFinished = EquipDragFinishedHandler;
        }

        m_dragPanel = go_SkillView.GetComponent<UIDraggablePanel>();

        if (m_dragPanel != null)
        {
            m_dragPanel.onDragFinished = SkillDragFinishedHandler;
        }

        m_dragPanel = go_ItemsView.GetComponent<UIDraggablePanel>();

        if (m_dragPanel != null)
        {
            m_dragPanel.onDragFinished = ItemDragFinishedHandler;
        }

        // Outside the App Store build, the tab at index 3, which Switch treats as the money tab,
        // is hidden when there are more than three tabs.
        if (!VersionDefine.BeAPPStoreVersion)
        {
            if (Pms.TapButtons.Count > 3)
            {
                NGUITools.SetActive(Pms.TapButtons[3].gameObject, false);
            }
            else
            {
                NGUITools.SetActive(Pms.TapButtons[3].gameObject, true);
            }
        }

        // Tab clicks report a zero-based index to Switch.
        Pms.TapButtonsOnClick = new TapButtonsController.TapButtonsOnClickDelegate(Switch);

        Bind(OpManager.OP_SHOP_LIST, ListSerResultHandler);
        Bind(OpManager.OP_SHOP_BUY, BuySerResultHandler);
    }

    /// <summary>
    /// Set when a buy request is sent and cleared on its reply, so the confirm button can't send a
    /// second purchase while one is pending.
    /// </summary>
    bool hasSendBuyMsg = false;

    /// <summary>
    /// Opens the shop on the tab at index (0 equipment, 1 skills, 2 items, 3 money). Paging state
    /// for every tab returns to page 0, but the reply cache and the built cells are kept.
    /// </summary>
    public void Init(int index)
    {
        // Cleared so that InitItemList doesn't merge goods from an earlier opening with the pages
        // requested now.
        shopPageList.Clear();

        equipCurPage = 0;
        skillCurPage = 0;
        itemCurPage = 0;

        hasGetEquipPagesInit = 0;
        hasGetItemPagesIni = 0;
        hasGetSkillPagesInit = 0;

        // Must match the page counters reset above; MoveToFirstPage and the page moves assume that
        // the start position sits at the current page.
        _startEquipListPos = _originaEquipListPos;
        _startSkillListPos = _originaSkillListPos;
        _startItemListPos = _originaItemListPos;


        Show(true);

        // The copper label shows the gold of the current manor, and both gold labels show the
        // user's emoney.
        lab_CopperNum.text = CommonData.GetManorsByID(CommonData.CurrentManorId).gold.ToString();
        lab_GoldNum.text = CommonData.User.emoney.ToString();
        lab_GoldNumber.text = CommonData.User.emoney.ToString();

        Pms.TapButtonsOnClick = new TapButtonsController.TapButtonsOnClickDelegate(Switch);
        Pms.TapButtonByIndex(index);
    }

    /// <summary>
    /// Compares strings each frame, so the labels are rewritten only when the text differs; the
    /// copper label is not refreshed here.
    /// </summary>
    void Update()
    {
        if (lab_GoldNum.text != CommonData.User.emoney.ToString())
        {
            lab_GoldNum.text = CommonData.User.emoney.ToString();
            lab_GoldNumber.text = CommonData.User.emoney.ToString();
        }
    }

    /// <summary>
    /// Shows one tab's view and the controls it uses. Equipment, skills and items request page 0
    /// only on first entry; after that they just rewrite the page label from the saved counters.
    /// The money tab asks for page 0 with 6 entries on every entry, and the cache answers after the
    /// first time.
    /// </summary>
    public void Switch(int index)
    {
        // Any selection belongs to the previous tab, so it is dropped; buying then needs a new
        // click.
        go_SelectItem = null;

        switch (index)
        {
            case 0:

                if (!IsEquipInit)
                {
                    GetShopItemsList(PageType.Equip, 0, ItemCountsPerPage);
                }
                else
                {
                    SetPageIndex(PageType.Equip);
                }

                curOpenPage = PageType.Equip;
                NGUITools.SetActive(go_EquipView, true);
                NGUITools.SetActive(go_SkillView, false);
                NGUITools.SetActive(go_ItemsView, false);
                NGUITools.SetActive(go_MoneyView, false);
                NGUITools.SetActive(go_EquipSelectFrame, false);
                NGUITools.SetActive(go_Buy, true);
                NGUITools.SetActive(go_Page, true);
                NGUITools.SetActive(go_Resource, true);
                NGUITools.SetActive(go_GoldNumber, false);
                NGUITools.SetActive(go_Line, true);
                break;
            case 1:
                if (!IsSkillInit)
                {
                    GetShopItemsList(PageType.Skill, 0, ItemCountsPerPage);
                }
                else
                {
                    SetPageIndex(PageType.Skill);
                }

                curOpenPage = PageType.Skill;
                NGUITools.SetActive(go_EquipView, false);
                NGUITools.SetActive(go_SkillView, true);
                NGUITools.SetActive(go_ItemsView, false);
                NGUITools.SetActive(go_MoneyView, false);
                NGUITools.SetActive(go_SkillSelectFrame, false);
                NGUITools.SetActive(go_Buy, true);
                NGUITools.SetActive(go_Page, true);
                NGUITools.SetActive(go_Resource, true);
                NGUITools.SetActive(go_GoldNumber, false);
                NGUITools.SetActive(go_Line, true);
                break;
            case 2:
                if (!IsItemInit)
                {
                    GetShopItemsList(PageType.Item, 0, ItemCountsPerPage);
                }
                else
                {
                    SetPageIndex(PageType.Item);
                }

                curOpenPage = PageType.Item;
                NGUITools.SetActive(go_EquipView, false);
                NGUITools.SetActive(go_SkillView, false);
                NGUITools.SetActive(go_ItemsView, true);
                NGUITools.SetActive(go_MoneyView, false);
                NGUITools.SetActive(go_ItemSelectFrame, false);
                NGUITools.SetActive(go_Buy, true);
                NGUITools.SetActive(go_Page, true);
                NGUITools.SetActive(go_Resource, true);
                NGUITools.SetActive(go_GoldNumber, false);
                NGUITools.SetActive(go_Line, true);
                break;
            case 3:
                // The buy button, paging and resource line are hidden on this tab, and the gold
                // total is shown instead.
                GetShopItemsList(PageType.Money, 0, 6);

                curOpenPage = PageType.Money;
                NGUITools.SetActive(go_EquipView, false);
                NGUITools.SetActive(go_SkillView, false);
                NGUITools.SetActive(go_ItemsView, false);
                NGUITools.SetActive(go_MoneyView, true);
                NGUITools.SetActive(go_Buy, false);
                NGUITools.SetActive(go_Page, false);
                NGUITools.SetActive(go_Resource, false);
                NGUITools.SetActive(go_GoldNumber, true);
                NGUITools.SetActive(go_Line, false);
                break;
            default:
                break;
        }


    }

    /// <summary>
    /// If m_shopdata holds this tab and page, the stored message goes straight to
    /// ListSerResultHandler, which doesn't read receiveOP, so 901 has no effect there. Otherwise it
    /// sends OP_SHOP_LIST with tab, page and perpage, and the bound handler takes the reply.
    /// </summary>
    private void GetShopItemsList(PageType type, int reqPage, int reqCount)
    {
        int tabKey = (int)type;
        // A cache hit depends on the server's now for this page having equalled reqPage, because
        // replies are stored under now.
        int pageKey = reqPage; 

        Dictionary<int, Dictionary<string, object>> pages = null;

        if (m_shopdata.TryGetValue(tabKey, out pages))
        {
            Dictionary<string, object> page = null;

            if (pages.TryGetValue(pageKey, out page))
            {
                ListSerResultHandler(901, page);
                return;
            }
        }

        Dictionary<string, object> paramDict = new Dictionary<string, object>();

        paramDict["tab"] = (int)type;
        paramDict["page"] = reqPage;
        paramDict["perpage"] = reqCount;

        SendOP(OpManager.OP_SHOP_LIST, paramDict);
    }

    /// <summary>
    /// Handles both live replies and cached replays. When ret is 0 it caches the reply, records it
    /// in shopPageList and rebuilds the tab; otherwise it shows the server's errmsg and changes
    /// nothing.
    /// </summary>
    void ListSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        int errorCode = GetSafeIntValue(msg, "ret");

        if (errorCode == 0)
        {
            int tabId = GetSafeIntValue(msg, "tabid");
            Dictionary<string, object> pageinfo = GetSafeDictionaryValue(msg, "pageinfo");

            if (pageinfo != null)
            {
                // if tab not exist, create a new one
                const string PN_NOW = "now";
                int pageId = GetSafeIntValue(pageinfo, PN_NOW);

                Dictionary<int, Dictionary<string, object>> pages = null;
                if (! m_shopdata.TryGetValue(tabId, out pages))
                {
                    pages = new Dictionary<int, Dictionary<string, object>>();
                    m_shopdata[tabId] = pages;
                }

                // do not update page if existed
                Dictionary<string, object> page = null;
                if (! pages.TryGetValue(pageId, out page))
                {
                    // The whole message is stored, so a replay takes the same path as a fresh
                    // reply.
                    page = msg;
                    pages[pageId] = page;
                }
            }


            List<object> goodsList = GetSafeListValue(msg, "goods");

            // Replays are appended too, and InitItemList then reads every entry for the tab.
            ShopList sp = new ShopList(tabId, pageinfo, goodsList);
            shopPageList.Add(sp);

            // tabid values match PageType: 1 is Equip, 2 is Skill, 3 is Item, 4 is Money. Only the
            // equipment, skill and item tabs spring back to the first page, and only while their current page is 0.
            switch (tabId)
            {
                case 1:
                    InitItemList(go_EquipView, _euqipList, PageType.Equip);
                    IsEquipInit = true;
                    // A later page arriving while the user is past page 0 must not pull the grid
                    // back.
                    if (equipCurPage == 0)
                    {
                        MoveToFirstPage(PageType.Equip);
                    }
                    break;
                case 2:
                    InitItemList(go_SkillView, _skillList, PageType.Skill);
                    IsSkillInit = true;
                    if (skillCurPage == 0)
                    {
                        MoveToFirstPage(PageType.Skill);
                    }
                    break;
                case 3:
                    InitItemList(go_ItemsView, _itemList, PageType.Item);
                    IsItemInit = true;
                    if (itemCurPage == 0)
                    {
                        MoveToFirstPage(PageType.Item);
                    }
                    break;
                case 4:

                    InitMoneyList(goodsList);
                    // Money has a single page, shown as 1/1.
                    SetPageMark(1, 0);
                    break;
                default:
                    break;
            }
        }
        else
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
        }

    }

    /// <summary>
    /// This depends on go_SelectItem still being the item the request was sent for. Switch or
    /// Cancel set it to null, and after that a success reply skips the label deduction. The label values are
    /// lowered by price times count as a local guess, and Update replaces that with the real
    /// emoney.
    /// </summary>
    private void BuySerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        int errorCode = GetSafeIntValue(msg, "ret");
        if (errorCode == 0)
        {
            ShopItemScript script = go_SelectItem != null ? go_SelectItem.GetComponent<ShopItemScript>() : null;
            switch (script != null ? script.Type : (ShopItemScript.MoneyType)(-1))
            {
                case ShopItemScript.MoneyType.RMB:
                    // Example: price 50, count 3 and a label of 1000 give 850.
                    lab_GoldNum.text = (int.Parse(lab_GoldNum.text) - (script.Price * script.BuyCounts)).ToString();
                    lab_GoldNumber.text = (int.Parse(lab_GoldNumber.text) - (script.Price * script.BuyCounts)).ToString();
                    break;
                case ShopItemScript.MoneyType.Money:
                    lab_CopperNum.text = (int.Parse(lab_CopperNum.text) - (script.Price * script.BuyCounts)).ToString();
                    break;
                default:
                    break;
            }

            // configWindow exists at this point because a buy can only be sent from its OK
            // handler.
            configWindow.GetComponent<ShopConfigWindowScript>().Show(false);
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000165));
        }

        // Cleared on success and on failure alike, so a failed buy can be retried at once.
        hasSendBuyMsg = false;
    }

    /// <summary>
    /// Rebuilds one tab's grid. It adds cell pages until they match the server's page count and
    /// fills the first cells with every good gathered for the tab. It then blanks the rest of the
    /// last filled page, hides later pages and wires every cell's click.
    /// </summary>
    private void InitItemList(GameObject parent, ArrayList arrayList, PageType type)
    {
        int totalPages = 0;
        // Pages already built, rounded up: 28 cells give 1, 30 give 2, none give 0. Building
        // resumes from there so existing cells are reused.
        int curPage = arrayList.Count / ItemCountsPerPage;

        if (arrayList.Count != 0 && arrayList.Count % ItemCountsPerPage != 0)
        {
            curPage++;
        }


        List<object> goodsArrList = new List<object>();

        foreach (ShopList page in shopPageList)
        {
            if (page.tabID == (int)type)
            {
                // When several replies exist, the last one's max wins. Goods from all of them are
                // joined in arrival order, which lines up with cell pages as long as replies
                // arrive in request order.
                totalPages = page.max;
                foreach (object item in page.goodsList)
                {
                    goodsArrList.Add(item);
                }
            }
        }


        switch (type)
        {
            case PageType.Equip:

                euqipTotalPages = totalPages;
                break;
            case PageType.Skill:

                skillTotalPages = totalPages;
                break;
            case PageType.Item:

                itemTotalPages = totalPages;
                break;
            case PageType.Money:

                break;
            default:
                break;
        }

        // Page i sits i * 700 units to the right; for example, with 1 page built and 3 reported,
        // pages 1 and 2 are added at x 700 and 1400.
        for (int i = curPage; i < totalPages; i++)
        {
            Vector3 pos = new Vector3(i * itemWidth * ColumnCount, 0, 0);
            Dictionary<string, int> paramDict = new Dictionary<string, int>();
            paramDict["row"] = rowCount;
            paramDict["cols"] = ColumnCount;
            paramDict["width"] = itemWidth;
            paramDict["height"] = itemHeight;
            arrayList = PublicViewCreate.AddListView(paramDict, parent, ShopItem, pos, arrayList);
        }

        // SetPageIndex below overwrites this with the tab's current page.
        lab_page.text = "1/" + totalPages;

        // There must be at least as many cells as goods; the cell count comes from the page count,
        // so the server's max has to cover the goods it sends.
        for (int i = 0; i < goodsArrList.Count; i++)
        {

            GameObject go = arrayList[i] as GameObject;
            if (go != null)
            {

                ShopItemScript script = go.GetComponent<ShopItemScript>();

                NGUITools.SetActive(go, true);
                NGUITools.SetActive(script.Icon.gameObject, true);
                NGUITools.SetActive(script.Hot.gameObject, true);

  
                script.InitData(goodsArrList[i] as Dictionary<string, object>);
                script.IsShow = true;
            }
        }

        for (int i = goodsArrList.Count; i < arrayList.Count; i++)
        {
            GameObject go = arrayList[i] as GameObject;
            if (go != null)
            {
                ShopItemScript script = go.GetComponent<ShopItemScript>();
                // With IsShow false, ItemOnClickHandler ignores the cell.
                script.IsShow = false;
                // Cells on the same page as the last good stay visible as empty slots. For
                // example, with 30 goods, indices 30 to 55 are on page 1 like good 29 and keep
                // their frame, while index 56 and above are hidden.
                if (((i) / ItemCountsPerPage) == (goodsArrList.Count / ItemCountsPerPage))
                {
                    NGUITools.SetActive(script.Icon.gameObject, false);
                    NGUITools.SetActive(script.Hot.gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(go, false);
                }

            }
        }


        SetPageIndex(type);

        // Assigning onClick replaces the delegate rather than adding to it, so rebuilding doesn't
        // pile up handlers.
        foreach (GameObject go in arrayList)
        {
            UIEventListener.Get(go).onClick = ItemOnClickHandler;
        }

    }

    /// <summary>
    /// Fills slots in order, one entry each, up to the smaller of entry and slot counts; for
    /// example, 4 entries and 6 slots show slots 0 to 3 and hide 4 and 5.
    /// </summary>
    private void InitMoneyList(List<object> list)
    {
        int itemCount = (list.Count > list_MoneyItem.Count ? list_MoneyItem.Count : list.Count);

        for (int i = 0; i < itemCount; i++)
        {
            MoneyItemScript script = list_MoneyItem[i].GetComponent<MoneyItemScript>();
            script.InitData(list[i] as Dictionary<string, object>);

            NGUITools.SetActive(list_MoneyItem[i], true);

            
        }

        for (int i = list.Count; i < list_MoneyItem.Count; i++)
        {
            NGUITools.SetActive(list_MoneyItem[i], false);
        }
    }

    
    /// <summary>
    /// Clearing the init flags makes the next Switch into each tab go through GetShopItemsList
    /// again, and the cache answers without a request for pages seen before.
    /// </summary>
    private void CancelOnClickHandler(GameObject target)
    {
        IsEquipInit = false;
        IsSkillInit = false;
        IsItemInit = false;

        go_SelectItem = null;

        Show(false);
    }

    /// <summary>
    /// Selects a filled cell, moves the tab's select frame over it and shows a tip built from the
    /// item's data. Empty cells (IsShow false) do nothing and keep the previous selection.
    /// </summary>
    private void ItemOnClickHandler(GameObject target)
    {
        ShopItemScript script = target.GetComponent<ShopItemScript>();
        if (script.IsShow)
        {
            go_SelectItem = target;
            Dictionary<string, string> tipDict = new Dictionary<string, string>();

            tipDict["name"] = PackageItem.GetNameByItemID(script.ItemID);
            tipDict["itemid"] = script.ItemID.ToString();
            tipDict["description"] = PackageItem.GetDescriptionByItemID(script.ItemID);

            int distanceX = 0, distanceY = 0;

            switch (curOpenPage)
            {
                case ShopViewScript.PageType.Equip:
                    {
                        NGUITools.SetActive(go_EquipSelectFrame, true);
                        go_EquipSelectFrame.transform.position = target.transform.position;

                       

                        string property = string.Empty;
                        // Effects are added only when EffectsBase exists; without EffectsBase the
                        // tip has no property entry.
                        if (script.euqipmentInfo.EffectsBase != null)
                        {
                            foreach (string nameWithValue in script.euqipmentInfo.EffectsBase)
                            {
                                property += nameWithValue + "\n";
                            }

                            if (script.euqipmentInfo.Effects != null)
                            {
                                foreach (string nameWithValue in script.euqipmentInfo.Effects)
                                {
                                    property += nameWithValue + "\n";
                                }
                            }

                            tipDict["property"] = property;
                        }

                        // property is reused from here to build the info text, starting over.
                        property = LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(script.ItemID.ToString()) + "\n";

                        // Needs an ItemID with at least three digits: it takes characters 1 and 2
                        // of the decimal form, so 30512 gives "05"; only "00" is shortened, to
                        // "0".
                        string levelStr = script.ItemID.ToString().Substring(1, 2);
                        property += LanguageManager.GetInstance().Get(2000203) + (levelStr == "00" ? "0" : levelStr) + "\n";
                        property += string.Format(LanguageManager.GetInstance().Get(1000172), script.Price);
                        // The currency text depends on MoneyType: Money picks one string, and
                        // anything else picks the other.
                        property += (script.Type == ShopItemScript.MoneyType.Money ? LanguageManager.GetInstance().Get(1000170) : LanguageManager.GetInstance().Get(1000166));

                        tipDict["info"] = property;
                        // Turns the cell's local position into a column and row inside the visible
                        // page by removing 700 per page and dividing by the 100-unit cell size; x
                        // 1000 on page 1 gives column 3.
                        distanceX = (int)(target.transform.localPosition.x - (700 * equipCurPage)) / 100;
                        distanceY = (int)(target.transform.localPosition.y) / 100;

                        TipViewScript.GetInstance().ShowView(tipDict, true, distanceX, distanceY);
                    }
                    break;
                // Same info as equipment but without properties, and ShowView gets false.
                case ShopViewScript.PageType.Skill:
                    
                    NGUITools.SetActive(go_SkillSelectFrame, true);
                    go_SkillSelectFrame.transform.position = target.transform.position;

                    tipDict["info"] = LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(script.ItemID.ToString()) + "\n";
                    string levelStr1 = script.ItemID.ToString().Substring(1, 2);
                    tipDict["info"] += LanguageManager.GetInstance().Get(2000203) + (levelStr1 == "00" ? "0" : levelStr1) + "\n";
                    tipDict["info"] += string.Format(LanguageManager.GetInstance().Get(1000172), script.Price);
                    tipDict["info"] += (script.Type == ShopItemScript.MoneyType.Money ? LanguageManager.GetInstance().Get(1000170) : LanguageManager.GetInstance().Get(1000166));

                    distanceX = (int)(target.transform.localPosition.x - (700 * skillCurPage)) / 100;
                    distanceY = (int)(target.transform.localPosition.y) / 100;

                    TipViewScript.GetInstance().ShowView(tipDict, false, distanceX, distanceY);
                    break;
                // Items show only the price and currency.
                case ShopViewScript.PageType.Item:

                    NGUITools.SetActive(go_ItemSelectFrame, true);
                    go_ItemSelectFrame.transform.position = target.transform.position;

                    tipDict["info"] = string.Format(LanguageManager.GetInstance().Get(1000172), script.Price);
                    tipDict["info"] += (script.Type == ShopItemScript.MoneyType.Money ? LanguageManager.GetInstance().Get(1000170) : LanguageManager.GetInstance().Get(1000166));

                    distanceX = (int)(target.transform.localPosition.x - (700 * itemCurPage)) / 100;
                    distanceY = (int)(target.transform.localPosition.y) / 100;
                    TipViewScript.GetInstance().ShowView(tipDict, false, distanceX, distanceY);
                    break;
                // Money packs get no select frame and no tip.
                case ShopViewScript.PageType.Money:

                    break;
                default:
                    break;
            }

            

        }
    }

    /// <summary>
    /// Forwards to DNWindow unchanged.
    /// </summary>
    public override void Show(bool show)
    {
        base.Show(show);
    }

    #region 分页处理
    private void EquipDragFinishedHandler()
    {
        DragPage(go_EquipView, ref _startEquipListPos, ref equipCurPage, ref hasGetEquipPagesInit, euqipTotalPages, PageType.Equip);
    }

    private void SkillDragFinishedHandler()
    {
        DragPage(go_SkillView, ref _startSkillListPos, ref skillCurPage, ref hasGetSkillPagesInit, skillTotalPages, PageType.Skill);
    }

    private void ItemDragFinishedHandler()
    {
        DragPage(go_ItemsView, ref _startItemListPos, ref itemCurPage, ref hasGetItemPagesIni, itemTotalPages, PageType.Item);
    }

    /// <summary>
    /// Runs when a drag ends and compares the grid's offset from the current page start with a
    /// fifth of a page (700 / 5 = 140). Past that to the left it moves to the next page if one
    /// exists, and to the right to the previous page unless on page 0; otherwise the grid springs
    /// back. A drag of -200 on page 0 of 3 goes to page 1 and requests it.
    /// </summary>
    private void DragPage(GameObject go, ref Vector3 _startPos, ref int curPage, ref int hasInitPages, int totalPages, PageType type)
    {
        Vector3 pos = go.transform.localPosition - _startPos;
        float posX = pos.x;

        if (posX < 0 && (-posX) > ((ColumnCount * itemWidth) / 5) && curPage < (totalPages - 1))
        {

            Vector3 targetPos = _startPos - new Vector3(ColumnCount * itemWidth, 0, 0);
            SpringPanel.Begin(go, targetPos, 13f);
            // The start moves to the target, not the drop point, so the next drag is measured from
            // a page boundary.
            _startPos = targetPos;
            curPage++;

            // Pages advance one at a time and the fetched counter never falls below the current
            // page, so this fires exactly when reaching one page beyond the highest fetched.
            if (curPage > hasInitPages)
            {
                GetShopItemsList(type, curPage, ItemCountsPerPage);
                hasInitPages++;
            }
        }
        else if (posX > 0 && posX > ((ColumnCount * itemWidth) / 5) && curPage > 0)
        {
            Vector3 targetPos = _startPos + new Vector3(ColumnCount * itemWidth, 0, 0);
            SpringPanel.Begin(go, targetPos, 13f);
            _startPos = targetPos;
            // Earlier pages were fetched on the way forward, so moving back sends nothing.
            curPage--;
        }
        else
        {
            SpringPanel.Begin(go, _startPos, 13f);
        }

        // Written even when the grid springs back.
        lab_page.text = (curPage + 1).ToString() + "/" + totalPages;
    }

    /// <summary>
    /// Writes the label from the saved counters; money always shows 1/1.
    /// </summary>
    private void SetPageIndex(PageType type)
    {
        switch (type)
        {
            case PageType.Equip:

                SetPageMark(euqipTotalPages, equipCurPage);
                break;
            case PageType.Skill:
                SetPageMark(skillTotalPages, skillCurPage);
                break;
            case PageType.Item:
                SetPageMark(itemTotalPages, itemCurPage);
                break;
            case PageType.Money:
                SetPageMark(1, 0);
                break;
            default:
                break;
        }

    }

    private void SetPageMark(int totalPages, int curPage)
    {
        lab_page.text = (curPage + 1).ToString() + "/" + totalPages;
    }
    #endregion

    #region 点击购买响应

    /// <summary>
    /// Opens the confirm window for the selected cell, or shows a message asking for a selection
    /// when there is none. The window is created on first use under this window at z -10.
    /// </summary>
    private void BuyOnClickHandler(GameObject go)
    {
        

        if (go_SelectItem != null)
        {
            ShopItemScript script = go_SelectItem.GetComponent<ShopItemScript>();

            if (configWindow == null)
            {
                configWindow = (GameObject)NGUITools.AddChild(this.gameObject, pre_ConfigWindow);
                configWindow.transform.localPosition = new Vector3(0, 0, -10);
            }

            ShopConfigWindowScript _script = configWindow.GetComponent<ShopConfigWindowScript>();
            // The OK and count handlers are assigned only once per window instance.
            if (_script.OnSelectOKHandler == null)
            {
                _script.OnSelectOKHandler = ItemBuyOnClickHandler;
                _script.OnInputCountHandler = OnInputCountHandler;
            }

            //each show reset count to 1
            _script.lab_Count.text = "1";

            // Equipment is bought one at a time: the count field is disabled, and
            // OnInputCountHandler also skips this tab.
            if (curOpenPage == PageType.Equip)
            {
                _script.go_Input.GetComponent<UIInput>().enabled = false;
                _script.InputEnable(false);
            }
            else
            {
                _script.go_Input.GetComponent<UIInput>().enabled = true;
                _script.InputEnable(true);
            }

            _script.lab_Title.text = string.Format( LanguageManager.GetInstance().Get(1000164),  PackageItem.GetNameByItemID(script.ItemID) );
            // Starts at the unit price to match the count of 1; OnInputCountHandler scales it as
            // the count is typed.
            _script.lab_Cost.text = script.Price.ToString();

            switch (script.Type)
            {
                case ShopItemScript.MoneyType.RMB:
                    _script.spr_Icon.spriteName = SpriteName.ShopConfig_InGoldIcon;
                    break;
                case ShopItemScript.MoneyType.Money:
                    _script.spr_Icon.spriteName = SpriteName.ShopConfig_GoldIcon;
                    break;
                default:
                    break;
            }

            

            _script.Show(true);
        }
        else
        {
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000163));
        }

    }

    /// <summary>
    /// Sends one OP_SHOP_BUY for the selected cell with the confirmed count, the currency, the
    /// manor, and the user as sender and receiver. Clicks while a request is pending are dropped.
    /// </summary>
    private void ItemBuyOnClickHandler(int count)
    {
        if (!hasSendBuyMsg)
        {
            ShopItemScript script = go_SelectItem.GetComponent<ShopItemScript>();

            Dictionary<string, object> paramDict = new Dictionary<string, object>();

            paramDict["id"] = script.Id;
            paramDict["num"] = count;
            paramDict["moneytype"] = (int)script.Type;
            paramDict["manorid"] = CommonData.CurrentManorId;
            paramDict["senderid"] = CommonData.User.id;
            paramDict["receiver"] = CommonData.User.name;
            // Stored on the cell so BuySerResultHandler can compute price times count when the
            // reply arrives.
            script.BuyCounts = count; 

            SendOP(OpManager.OP_SHOP_BUY, paramDict);

            hasSendBuyMsg = true;
        }


    }

    /// <summary>
    /// Keeps the cost label at price times count on non-equipment tabs, using the typed text first,
    /// then the count label, else 0. For example, price 50 and text "3" give 150, and text "abc"
    /// with label "2" gives 100.
    /// </summary>
    private void OnInputCountHandler(GameObject go, string text)
    {

        if (curOpenPage != PageType.Equip)
        {
            ShopConfigWindowScript _script = configWindow.GetComponent<ShopConfigWindowScript>();
            ShopItemScript script = go_SelectItem.GetComponent<ShopItemScript>();

            int count = 0;

            if (int.TryParse(text, out count))
            {
                _script.lab_Cost.text = (script.Price * count).ToString();
            }
            else if (int.TryParse(_script.lab_Count.text, out count))
            {
                _script.lab_Cost.text = (script.Price * count).ToString();
            }
            else
            {
                _script.lab_Cost.text = "0";
            }
        }
    }
    #endregion


    #region 移动处理

    /// <summary>
    /// Springs the tab's grid back to its page-0 position. It is called only while that tab's page
    /// is 0, when the start position equals the original, so drag state and display agree.
    /// </summary>
    private void MoveToFirstPage(PageType type)
    {
        switch (type)
        {
            case PageType.Equip:
                SpringPanel.Begin(go_EquipView, _originaEquipListPos, 13f);
                break;
            case PageType.Skill:
                SpringPanel.Begin(go_SkillView, _originaSkillListPos, 13f);

                break;
            case PageType.Item:
                SpringPanel.Begin(go_ItemsView, _originaItemListPos, 13f);
                break;
            case PageType.Money:

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Button version of a right drag. It checks the item, equipment and skill views in that order
    /// and acts on the first active one, so on the money tab it does nothing.
    /// </summary>
    private void PageLeftOnClickHandler(GameObject target)
    {
        if (go_ItemsView.activeSelf)
        {
            if (itemCurPage > 0)
            {
                Vector3 targetPos = _startItemListPos + new Vector3(ColumnCount * itemWidth, 0, 0);
                SpringPanel.Begin(go_ItemsView, targetPos, 13f);
                _startItemListPos = targetPos;
                itemCurPage--;
                lab_page.text = (itemCurPage + 1).ToString() + "/" + itemTotalPages;
            }
        }
        else if (go_EquipView.activeSelf)
        {
            if (equipCurPage > 0)
            {
                Vector3 targetPos = _startEquipListPos + new Vector3(ColumnCount * itemWidth, 0, 0);
                SpringPanel.Begin(go_EquipView, targetPos, 13f);
                _startEquipListPos = targetPos;
                equipCurPage--;
                lab_page.text = (equipCurPage + 1).ToString() + "/" + euqipTotalPages;
            }
        }
        else if (go_SkillView.activeSelf)
        {
            if (skillCurPage > 0)
            {
                Vector3 targetPos = _startSkillListPos + new Vector3(ColumnCount * itemWidth, 0, 0);
                SpringPanel.Begin(go_SkillView, targetPos, 13f);
                _startSkillListPos = targetPos;
                skillCurPage--;
                lab_page.text = (skillCurPage + 1).ToString() + "/" + skillTotalPages;
            }
        }
    }

    /// <summary>
    /// Button version of a left drag with the same fetch rule as DragPage: a page beyond the
    /// highest fetched is requested once, and the counter is raised.
    /// </summary>
    private void PageRightOnClickHandler(GameObject target)
    {
        if (go_ItemsView.activeSelf)
        {
            if (itemCurPage < itemTotalPages - 1)
            {
                Vector3 targetPos = _startItemListPos - new Vector3(ColumnCount * itemWidth, 0, 0);
                SpringPanel.Begin(go_ItemsView, targetPos, 13f);
                _startItemListPos = targetPos;
                itemCurPage++;

                if (itemCurPage > hasGetItemPagesIni)
                {
                    GetShopItemsList(PageType.Item, itemCurPage, ItemCountsPerPage);
                    hasGetItemPagesIni++;
                }

                lab_page.text = (itemCurPage + 1).ToString() + "/" + itemTotalPages;
            }
        }
        else if (go_EquipView.activeSelf)
        {
            if (equipCurPage < (euqipTotalPages - 1))
            {
                Vector3 targetPos = _startEquipListPos - new Vector3(ColumnCount * itemWidth, 0, 0);
                SpringPanel.Begin(go_EquipView, targetPos, 13f);
                _startEquipListPos = targetPos;
                equipCurPage++;

                if (equipCurPage > hasGetEquipPagesInit)
                {
                    GetShopItemsList(PageType.Equip, equipCurPage, ItemCountsPerPage);
                    hasGetEquipPagesInit++;
                }

                lab_page.text = (equipCurPage + 1).ToString() + "/" + euqipTotalPages;
            }
        }
        else if (go_SkillView.activeSelf)
        {
            if (skillCurPage < (skillTotalPages - 1))
            {
                Vector3 targetPos = _startSkillListPos - new Vector3(ColumnCount * itemWidth, 0, 0);
                SpringPanel.Begin(go_SkillView, targetPos, 13f);
                _startSkillListPos = targetPos;
                skillCurPage++;

                if (skillCurPage > hasGetSkillPagesInit)
                {
                    GetShopItemsList(PageType.Skill, skillCurPage, ItemCountsPerPage);
                    hasGetSkillPagesInit++;
                }

                lab_page.text = (skillCurPage + 1).ToString() + "/" + skillTotalPages;
            }
        }
    }
    #endregion

    #region public enum和struct
    /// <summary>
    /// Values 1 to 4 are also the server's tab ids, used as keys in m_shopdata and in list
    /// requests; Switch maps tab indices 0 to 3 onto them.
    /// </summary>
    public enum PageType
    {
        Equip = 1,
        Skill,
        Item,
        Money
    }

    private enum BuyType
    {
        UseMoney,
        UseGift
    }
    #endregion
}
