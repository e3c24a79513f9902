/*
 * Shows the player's bag as a grid of item cells with two tabs, equipment and props, that scrolls
 * sideways one page at a time. Pages come from the server one request at a time and are cached in
 * PackageData.packageInfos. init or propsInit clears that cache and requests page 0. Each
 * OP_BAG_INFO reply is appended as a Package tagged with the type last requested; ParseData then
 * flattens every cached page of that type into _tempArr, and switchList grows the grid and fills
 * the cells in the same order. Dragging or the arrow buttons move _index and _startItemListPos a
 * page width at a time and request pages not yet fetched, while a cell click runs ShowTips, which
 * records the selection that Use and Sell act on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WarehouseViewScript : DNWindow {
	private UnityEngine.GameObject _menuItem;
	private ArrayList _itemList;
	private ArrayList _menuItemList;
	public GameObject ItemListView;
    public GameObject go_Pms;
	private TapButtonsController m_Pms;
    public UILabel lab_page;
    public GameObject Option;
    public GameObject Use;
    public GameObject Sell;
    public GameObject showBtn;
    public GameObject Cancel;
    public UILabel lab_gold;
    public UILabel lab_money;
	public GameObject _checkBox;
	public GameObject item;
	public GameObject go_PageLeft;
	public GameObject go_PageRight;
	/// <summary>
	/// Tip text for the last selected cell. ShowTips clears and refills it on each selection, and
	/// showBtnOnClickHandler hands this same dictionary to the chat view.
	/// </summary>
	public Dictionary<string, string> info = new Dictionary<string, string>();


    /// <summary>
    /// Looked up lazily on first access, which is also when the tab buttons' click callback is
    /// wired to SwitchMenu.
    /// </summary>
    public TapButtonsController Pms
    {
        get
        {
            if(m_Pms==null)
            {
				m_Pms = go_Pms.GetComponent<TapButtonsController>();
                m_Pms.TapButtonsOnClick=SwitchMenu;
            }

            return m_Pms;
        }
    }
    /// <summary>
    /// Grid shape in cells and cell size in pixels. One page holds cols × rows cells and is cols ×
    /// width pixels wide, e.g. 7 × 4 = 28 cells and 7 × 105 = 735 px with these defaults.
    /// </summary>
    public int m_ItemsCols = 7;
	public int m_ItemsRows = 4;
	public int m_ItemsWidth = 105;
	public int m_ItemsHeight = 105;

	/// <summary>
	/// _index is the zero-based page now shown; _totalItemNum is the server's total for the type
	/// last parsed and drives every page count.
	/// </summary>
	private int _index;
	private int _totalItemNum;
	private ItemType _currentItemType;
	/// <summary>
	/// Type of the most recent bag request. DealBagInfoPackage tags each reply with it, since the
	/// type is not read from the reply.
	/// </summary>
	private ItemType _currentSendMessageItemType;
	private bool _hasEquipGetMessage;
	private bool _hasPropsGetMessage;
    ArrayList _tempArr = new ArrayList();
    /// <summary>
    /// _originalItemListPos is the list position of page 0. _startItemListPos is the resting
    /// position of the current page and is the reference for both drag offsets and one-page steps.
    /// </summary>
    private Vector3 _originalItemListPos;
    private Vector3 _startItemListPos;
    /// <summary>
    /// Overwritten in LGAwake with cols × rows, so the paging math in the drag and arrow handlers
    /// matches switchList's page size.
    /// </summary>
    private int _pageNum =18;
    private bool _isDrag;
    /// <summary>
    /// Selected cell and its item data, set by ShowTips. nowSedInfo is cleared when an empty cell
    /// is clicked, which makes Use and Sell do nothing.
    /// </summary>
    PackageItem nowSedInfo;
    GameObject nowSed;
	GameObject m_checkBox;
	UIDraggablePanel m_dragPanel;
	GameObject curSelectItem;

	/// <summary>
	/// Highest page index already requested for each tab beyond page 0. A step to a page above it
	/// sends one request and bumps the counter; init and propsInit reset both counters to 0
	/// together with the cache.
	/// </summary>
	int hasGetEquipPagesInit;
	int hasGetPropPagesInit;

	/// <summary>
	/// Builds the first grid and wires everything once. The highlight box is added as a child of
	/// the list so it moves with the pages, every cell click goes to itemOnClickHandler, and the
	/// three server ops are bound to their reply handlers.
	/// </summary>
	public override void LGAwake(){		
		m_checkBox = NGUITools.AddChild(ItemListView, _checkBox);
		NGUITools.SetActive(m_checkBox, false);
		NGUITools.SetActive(Option, false);
		Dictionary<string, int> list = new Dictionary<string, int> ();
		list ["row"] = m_ItemsRows;
		list ["cols"] = m_ItemsCols;
		list ["width"] = m_ItemsWidth;
		list ["height"] = m_ItemsHeight;
		// Initial grid; switchList later appends further pages to this same list through
		// AddListView.
		_itemList = PublicViewCreate.CreateListView (list, ItemListView, item);

		m_dragPanel = ItemListView.GetComponent<UIDraggablePanel>();
		if (m_dragPanel != null)
		{
			m_dragPanel.onDragFinished = DragFinishedHandler;
		}

		for(int i=0;i<_itemList.Count;i++){
			UIEventListener.Get(_itemList[i] as GameObject).onClick = itemOnClickHandler;
		}
		
		UIEventListener.Get (Use).onClick = UseOnClickHandler;
		UIEventListener.Get (Cancel).onClick = cancelOnClickHandler;
		UIEventListener.Get (Sell).onClick = SellOnClickHandler;
		UIEventListener.Get (showBtn).onClick = showBtnOnClickHandler;
		UIEventListener.Get (go_PageLeft).onClick = PageLeftOnClickHandler;
		UIEventListener.Get (go_PageRight).onClick = PageRightOnClickHandler;
		// Captured after the grid is built and before any paging, so page n rests at this x minus
		// n × 735 with the default sizes.
		_originalItemListPos = ItemListView.transform.localPosition;
		_startItemListPos = _originalItemListPos;
		_pageNum = m_ItemsCols * m_ItemsRows;
		
		Bind (OpManager.OP_BAG_INFO ,new SocketEventManager.RecvMsgEventHandler(DealBagInfoPackage));
		Bind (OpManager.OP_ITEM_USE,new SocketEventManager.RecvMsgEventHandler(UseSerResultHandler));
		Bind (OpManager.OP_EQUIPMENT_SELL,new SocketEventManager.RecvMsgEventHandler(DealSellItemPackage));
	}
	
	/// <summary>
	/// Reply to OP_ITEM_USE, applied to the current selection in nowSed and nowSedInfo.
	/// </summary>
	void UseSerResultHandler(int receiveOP, Dictionary<string,object> msg){
		WaitingView.Close ();
		if ((int)msg["ret"]==0)
		{
            // A stack of more than one loses one unit locally with no new bag request: the cell
            // gets a fresh itemData dictionary built the same way as in ParseData. Using the last
            // unit reloads the props tab through propsInit instead, which clears the cache and
            // refetches page 0 so the emptied slot disappears.
            if (nowSedInfo.num > 1)
            {
                nowSedInfo.num--;
                WarehouseItemScript w = nowSed.GetComponent<WarehouseItemScript>();
                Dictionary<string, string> d = new Dictionary<string, string>();
                d["icon"] = nowSedInfo.itemid.ToString();
                d["num"] = nowSedInfo.num.ToString();
                d["id"] = nowSedInfo.id.ToString();
                d["itemid"] = nowSedInfo.itemid.ToString();
                w.itemData = d;
            }
            else
            {
                propsInit();
            }
            // The server's own info text is preferred; without it a fixed localized success
            // message is shown.
            if (msg.ContainsKey("info"))
            {
                string suc = GetSafeStringValue(msg, "info");
                ErrorMsgManager.AddErrmsg(suc);
            }
            else
                ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000013));
            //如果是新手引导的话引导结束打开黑幕
            if (BeginnersGuideController.GetInstance() != null)
            {
                if (BeginnersGuideController.GetInstance().b_isGuide)
                {
                    BeginnersGuideController.GetInstance().HideMarsk(false);
                }
            }
		}
		else
			ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg,"errmsg"));
	}
	
	/// <summary>
	/// Raises the close button on click handler event.
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	void cancelOnClickHandler(GameObject target)
	{
		this.Show (false);
	}

	// 开关菜单
	public void SwitchMenu( int index ){
		// 重置ItemType
		_index = 0;
		// 面板图标索引
		switch (index)
		{
		    // Index 0 is the equipment tab and 1 the props tab; any other index changes no data
		    // but still resets the page. A tab whose first page was never fetched sends a request
		    // and is drawn when the reply arrives; otherwise it is redrawn from the cache.
		    case 0:
				_currentItemType = ItemType.Equipment;
				
			    if(!_hasEquipGetMessage){
				    sendBagMessage(ItemType.Equipment,_index);
			    }else{
				    ParseData(_currentItemType);
			    }
				
			    break;
		    case 1:
				_currentItemType = ItemType.Props;
			    
				if(!_hasPropsGetMessage){
				    sendBagMessage(ItemType.Props,_index);
			    }else{
				    ParseData(_currentItemType);
			    }
			    break;
		    default:
			    break;
		}
		// _index was set to 0 above, so this springs the list back to page 0.
		MoveToFirstPage ();
	}

    /// <summary>
    /// Flattens every cached page of the given type, in the order the replies arrived, into the
    /// cell dictionaries in _tempArr. switchList pairs cell i with the i-th PackageItem in that
    /// same order. The page label set below is overwritten by switchList.
    /// </summary>
    private void ParseData(ItemType type)
    {
        int max = 0;
        List<Package> a = new List<Package>();
        if (PackageData.packageInfos != null)
        {
            foreach (Package c in PackageData.packageInfos)
            {
                if (c.type == type)
                    a.Add(c);
            }
        }

        if (a != null)
        {
            _tempArr = new ArrayList();
            _totalItemNum = 0;
            foreach (Package tabInfo in a)
            {
                // max and total are taken from each cached page of this type, so the last one wins.
                max = tabInfo.max;
                _totalItemNum = tabInfo.total;
                for (int index = 0; index < tabInfo.items.Count; index++)
                {
                    Dictionary<string, string> obj = new Dictionary<string, string>();

                    obj["icon"] = tabInfo.items[index].itemid.ToString();
                    obj["num"] = tabInfo.items[index].num.ToString();
                    obj["id"] = tabInfo.items[index].id.ToString();
                    obj["itemid"] = tabInfo.items[index].itemid.ToString();
                    _tempArr.Add(obj);
                }
            }
        }
        else
        {
            _tempArr = new ArrayList();
        }
        if (a != null)
            lab_page.text = "1/" + max;
        else
            lab_page.text = "1/1";
        switchList();
    }

    /// <summary>
    /// Grows the grid until it can hold _totalItemNum cells, then fills it: cell i shows
    /// _tempArr[i], surplus cells are emptied, and the page label is recomputed.
    /// </summary>
    private void switchList()
    { 
        int num = m_ItemsCols * m_ItemsRows;//每页显示数量
        // Whole pages in the total, e.g. 60 items at 28 per page gives s = 2 with 4 left over.
        // Below one full page no cells are added.
        int s = _totalItemNum / num;//显示页的总数
        if (s <= 0)
        {
        }

        else if (_totalItemNum % num == 0)
        {
            if (_itemList.Count < _totalItemNum)
            {
                
                // Adds pages from the first one not yet built up to s − 1. Each new page is
                // shifted right by cols × width per page index, e.g. page 2 at x = 7 × 105 × 2 =
                // 1470.
                for (int i = _itemList.Count / num; i < s; i++)
                {
                    Vector3 v = new Vector3(m_ItemsCols * m_ItemsWidth * i, 0, 0);
                    Dictionary<string, int> list = new Dictionary<string, int>();
                    list["row"] = m_ItemsRows;
                    list["cols"] = m_ItemsCols;
                    list["width"] = m_ItemsWidth;
                    list["height"] = m_ItemsHeight;

                    _itemList = PublicViewCreate.AddListView(list, ItemListView, item, v, _itemList);

                    // AddListView returns the whole list, so the click handler is reassigned on
                    // every cell, the new ones included.
                    for (int j = 0; j < _itemList.Count; j++)
                    {
                        UIEventListener.Get(_itemList[j] as GameObject).onClick = itemOnClickHandler;
                    }
                }
            }

        }
        else if (s > 0)
        {
            if (_itemList.Count < _totalItemNum)
            {
                
                // With a remainder, one more page is needed for the partial page, hence s + 1.
                // E.g. 60 items with 28 cells already built adds pages 1 and 2.
                for (int i = _itemList.Count / num; i < s + 1; i++)
                {
                    
                    Vector3 v = new Vector3(m_ItemsCols * m_ItemsWidth * i, 0, 0);
                    Dictionary<string, int> list = new Dictionary<string, int>();
                    list["row"] = m_ItemsRows;
                    list["cols"] = m_ItemsCols;
                    list["width"] = m_ItemsWidth;
                    list["height"] = m_ItemsHeight;

                     _itemList = PublicViewCreate.AddListView(list, ItemListView, item, v , _itemList);

                    for (int j = 0; j < _itemList.Count; j++)
                    {
                        UIEventListener.Get(_itemList[j] as GameObject).onClick = itemOnClickHandler;
                    }
                }
            }
        }

        // Every cell is activated first. Cells beyond the data are then emptied, and only those on
        // pages past the last filled one are switched off.
        for (int i = 0; i < _itemList.Count; i++)
        {
            WarehouseItemScript w_item = (_itemList[i] as GameObject).GetComponent(typeof(WarehouseItemScript)) as WarehouseItemScript;
            NGUITools.SetActive(w_item.gameObject, true);

            if (i < _tempArr.Count)
            {
                w_item.itemData = (Dictionary<string, string>)_tempArr[i];
                // Rebuilds the flat PackageItem list for _currentItemType in the same page and
                // item order as ParseData, so a[i] is the item behind _tempArr[i].
                List<PackageItem> a = new List<PackageItem>();
                if (PackageData.packageInfos != null)
                {
                    foreach (Package c in PackageData.packageInfos)
                    {
                        if (c.type == _currentItemType)
                            foreach (PackageItem item in c.items)
                            {
                                a.Add(item);
                            }
                    }
                }
                if (a != null)
                    w_item.info = a[i];

            }
            else
            {
                w_item.info = null;
                w_item.hide();
                // Compares page indexes. With 30 items at 28 per page, 30 / 28 = 1, so empty cells
                // 30–55 stay visible as blank slots on page index 1, and cells from 56 up are
                // deactivated.
                if (i / num > _tempArr.Count / num)
                {
                    NGUITools.SetActive(w_item.gameObject, false);
                }
            }
        }
        // Page count rounds up: 60 items give 2 + 1 = 3 pages. 0 items give 0, so the label reads
        // "1/0".
        int index = _totalItemNum / num;//总页数
        if (_totalItemNum % num != 0)
             index++;
        lab_page.text = (_index + 1).ToString() + "/" + index;

		// The cells may now hold different items, so the highlight box and the option buttons from
		// an earlier selection are hidden.
		NGUITools.SetActive(m_checkBox, false);
		NGUITools.SetActive(Option, false);
    }

	/// <summary>
	/// Items the on click handler.
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	void itemOnClickHandler(GameObject target){
		// curSelectItem stays set even when the clicked cell is empty. Sell also checks
		// nowSedInfo, which ShowTips clears in that case.
		curSelectItem = target;
		ShowTips (target);
	}

	// 发送背包请求
	void sendBagMessage(ItemType type, int reqPage){
		// Recorded before sending so the reply can be tagged with this type. If a second request
		// goes out before the first reply arrives, both replies get the later type.
		_currentSendMessageItemType = type;
		
		Dictionary<string,object> dic = new Dictionary<string,object>();
		// The tab is the enum's integer value, and perpage equals the grid page size, so server
		// pages line up with grid pages.
		dic ["tab"] = (int)type;
		dic ["perpage"] = m_ItemsCols * m_ItemsRows;
		dic["page"] = reqPage;
		SendOP (OpManager.OP_BAG_INFO, dic, true);
	}

	/// <summary>
	/// Turns one OP_BAG_INFO reply into a Package and appends it to the shared cache, so grid order
	/// is the order the replies arrive. A non-zero ret only closes the waiting view.
	/// </summary>
	void DealBagInfoPackage(int receiveOP, Dictionary<string,object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            Package objP = new Package();
            objP.items = new List<PackageItem>();
            if (msg.ContainsKey("pageinfo"))
            {
                object pageobj = DictionaryUnity.GetSafeKeyValue(msg, "pageinfo");
				// The cache list is created only here, on a reply that carries pageinfo.
				if (PackageData.packageInfos == null)
					PackageData.packageInfos = new List<Package>();
                if (pageobj != null)
                {
                    Dictionary<string, object> m = pageobj as Dictionary<string, object>;
                    objP.now = DictionaryUnity.GetSafeIntValue(m, "now");
                    objP.max = DictionaryUnity.GetSafeIntValue(m, "max");
                    objP.perpage = DictionaryUnity.GetSafeIntValue(m, "perpage");
                    objP.total = DictionaryUnity.GetSafeIntValue(m, "total");


                }
            }
            if (msg.ContainsKey("items"))
            {
                List<object> m = DictionaryUnity.GetSafeListValue(msg, "items");
                if (m != null)
                {
                    foreach (Dictionary<string, object> itemsobj in m)
                    {
                        if (itemsobj != null)
                        {
                            PackageItem objEquitment = new PackageItem();

                            objEquitment.id = DictionaryUnity.GetSafeIntValue(itemsobj, "id");
                            objEquitment.itemid = DictionaryUnity.GetSafeIntValue(itemsobj, "itemid");
                            objEquitment.name = DictionaryUnity.GetSafeStringValue(itemsobj, "name");
                            objEquitment.description = DictionaryUnity.GetSafeStringValue(itemsobj, "description");
                            objEquitment.num = DictionaryUnity.GetSafeIntValue(itemsobj, "num");
                            objEquitment.sellprice = DictionaryUnity.GetSafeIntValue(itemsobj, "sellprice");
                            objEquitment.synthesisnum = DictionaryUnity.GetSafeIntValue(itemsobj, "synthesisnum");

                            List<object> l = DictionaryUnity.GetSafeListValue(itemsobj, "repairprice");
                            // Always three entries. They stay 0 unless the reply's list holds at
                            // least three values.
                            objEquitment.repairprice = new int[3];
                            if (l != null && l != null && l.Count > 2)
                            {
                                objEquitment.repairprice[0] = (int)l[0];
                                objEquitment.repairprice[1] = (int)l[1];
                                objEquitment.repairprice[2] = (int)l[2];
                            }

                            if (itemsobj.ContainsKey("equipment"))
                            {
                                object obj = DictionaryUnity.GetSafeKeyValue(itemsobj, "equipment");
                                if (obj != null)
                                {
                                    Dictionary<string, object> q = obj as Dictionary<string, object>;
                                    objEquitment.equipment = new Equipment();
                                    objEquitment.equipment.durable = DictionaryUnity.GetSafeIntValue(q, "durable");
                                    objEquitment.equipment.durablemax = DictionaryUnity.GetSafeIntValue(q, "durablemax");
                                    // effects, effectsbase and setpositionid stay null when their
                                    // key is absent. When the key exists but no list comes back,
                                    // they are empty lists.
                                    if (q.ContainsKey("effects"))
                                    {
                                        List<object> list = DictionaryUnity.GetSafeListValue(q, "effects");
                                        objEquitment.equipment.effects = new List<string>();
                                        if (list != null)
                                        {
                                            foreach (string effects in list)
                                            {
                                                objEquitment.equipment.effects.Add(effects);
                                            }
                                        }
                                    }

                                    if (q.ContainsKey("effectsbase"))
                                    {
                                        List<object> list = DictionaryUnity.GetSafeListValue(q, "effectsbase");
                                        objEquitment.equipment.effectbase = new List<string>();
                                        if (list != null)
                                        {
                                            foreach (string effects in list)
                                            {
                                                objEquitment.equipment.effectbase.Add(effects);
                                            }
                                        }
                                    }

                                    if (q.ContainsKey("setpositionid"))
                                    {
                                        List<object> list = DictionaryUnity.GetSafeListValue(q, "setpositionid");
                                        objEquitment.equipment.setpositionid = new List<int>();
                                        if (list != null)
                                        {
                                            foreach (int positon in list)
                                            {
                                                objEquitment.equipment.setpositionid.Add(positon);
                                            }
                                        }
                                    }
                                }

                            }

                            objP.items.Add(objEquitment);
                            
                        }
                        else
                        {
                            Debug.LogError("Item infomation is null");
                        }
                    }
                }
            }
            // The page is tagged with the last requested type. That type's loaded flag is then
            // set, so SwitchMenu redraws it from the cache from now on.
            objP.type = _currentSendMessageItemType;
            PackageData.packageInfos.Add(objP);
            {
                if (_currentSendMessageItemType == ItemType.Props)
                    _hasPropsGetMessage = true;
                else if (_currentSendMessageItemType == ItemType.Equipment)
                    _hasEquipGetMessage = true;
            }
            // Redraws for the requested type, which need not be the tab on screen.
            ParseData(_currentSendMessageItemType);
        }
    }
    /// <summary>
    /// Asks the server to use one unit of the selected item in the current manor, and does nothing
    /// with no selection. The reply goes to UseSerResultHandler.
    /// </summary>
    void UseOnClickHandler(GameObject target)
    {
        if (nowSedInfo != null)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data["id"] = nowSedInfo.id;//id
            data["num"] = 1;
            data["manorid"] = CommonData.CurrentManorId;
            SendOP(OpManager.OP_ITEM_USE, data, true);
        }
    }

    /// <summary>
    /// The currency labels are refreshed on every show or hide call, before the base window state
    /// changes.
    /// </summary>
    public override void Show(bool bopen)
    {
        lab_gold.text = CommonData.User.emoney.ToString();
        lab_money.text = CommonData.GetCurrentManor().gold.ToString();
        base.Show(bopen);
    }

    // 第一次 初始化 拉去物资装备列表
    public void init()
    {
	// Clearing the shared cache drops both tabs' pages, which is why only the tab being requested
	// is marked as loaded below.
	hasGetEquipPagesInit = 0;
	hasGetPropPagesInit = 0;
	if(PackageData.packageInfos!=null)
	    PackageData.packageInfos.Clear ();
        _index = 0;
        MoveToFirstPage();
        // Equipment is marked loaded before its page 0 is requested, so the SwitchMenu(0) below
        // draws the still-empty cache instead of sending a second request; the reply then redraws
        // the grid. Props is marked unloaded, so its tab fetches on first open.
        _hasEquipGetMessage = true;
        _hasPropsGetMessage = false;
        sendBagMessage(ItemType.Equipment, _index);
        SwitchMenu(0);

        // Selects the equipment tab button; the first access to Pms also wires tab clicks to
        // SwitchMenu.
        Pms.TapButtonByIndex(0);
    }

	/// <summary>
	/// Same reload as init, but for the props tab. UseSerResultHandler calls it after the last unit
	/// of a stack is used.
	/// </summary>
	public void propsInit(){
		hasGetEquipPagesInit = 0;
		hasGetPropPagesInit = 0;
		if(PackageData.packageInfos!=null)
			PackageData.packageInfos.Clear ();
		_index = 0;
		MoveToFirstPage();
		_hasEquipGetMessage = false;
		_hasPropsGetMessage = true;
		sendBagMessage(ItemType.Props, _index);
		SwitchMenu(1);

        Pms.TapButtonByIndex(1);
	}

    // 出售
    public void SellOnClickHandler(GameObject target)
    {
        // Both a clicked cell and a non-empty selection are needed. The confirm dialog shows
        // nowSedInfo's sell price, and ShowTips makes Sell visible only for equipment.
        if (curSelectItem != null && nowSedInfo != null)
        {
            // The confirm dialog takes its price and the sell request takes its id from
            // nowSedInfo, the cell last shown in ShowTips.
            ConfigWindow.Show(LanguageManager.GetInstance().Get(2000207), nowSedInfo.sellprice, 0, SellItemSelet);
        }
    }
    /// <summary>
    /// Callback of the confirm dialog. Only a confirmation sends the sale, as a list holding the
    /// one selected id.
    /// </summary>
    private void SellItemSelet(bool selet)
    {
        if (selet == true)
        {
            Dictionary<string, object> msg = new Dictionary<string, object>();
            List<object> ids = new List<object>() { nowSedInfo.id };
            msg["ids"] = ids;
            SendOP(OpManager.OP_EQUIPMENT_SELL, msg);
        }
    }
    private void DealSellItemPackage(int receiveOP, Dictionary<string, object> msg)
    {
        // A successful sale reloads from scratch through init, which reopens the equipment tab on
        // page 0.
        int ret = GetSafeIntValue(msg, "ret");
        if (ret == 0)//成功
        {
            //先刷新
            init();
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000187));
        }
        else
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
        }
    }
    /// <summary>
    /// Despite its name, it springs the list to page _index: x = original − cols × width × _index,
    /// e.g. _index 2 gives original − 1470. Callers set _index to 0 first. It also resets
    /// _startItemListPos, the reference for later drags and page steps.
    /// </summary>
    private void MoveToFirstPage()
    {
        Vector3 startPos = _originalItemListPos - new Vector3(m_ItemsCols * m_ItemsWidth * _index, 0, 0);
        _startItemListPos = startPos;
        SpringPanel.Begin(ItemListView, startPos, 13);
    }

    /// <summary>
    /// Passes the current tip dictionary to the chat view and deactivates this window. If the chat
    /// view object is not found, only an error is logged.
    /// </summary>
    void showBtnOnClickHandler(GameObject target)
    {
        GameObject obj = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ChatView);
        if (obj == null)
        {
            Debug.LogError("can not find ChatView");
            return;
        }
        obj.transform.localPosition = new Vector3(0, 0, -10);

        ChatViewScript script = obj.GetComponent<ChatViewScript>();
        script.Show(true);
        script.init();
        script.ItemShowFunc(info);
        NGUITools.SetActive(gameObject, false);
    }
    void ShowTips(GameObject target)
    {

        // A pending drag flag swallows exactly one click and is then cleared.
        if (_isDrag)
        {
            _isDrag = false;
            return;
        }
        WarehouseItemScript w = target.GetComponent(typeof(WarehouseItemScript)) as WarehouseItemScript;
        // The option panel follows the cell's own empty flag, before the selection is checked
        // below.
        NGUITools.SetActive(Option, !w.isnull);
        if (w != null && w.info != null)
        {
            NGUITools.SetActive(m_checkBox, true);
            // The highlight box is a child of the list like the cells, so copying the cell's local
            // position puts it over that cell on any page.
            m_checkBox.transform.localPosition = target.transform.localPosition;
            nowSed = target;
			nowSedInfo = w.info;
            
            if (w.info.equipment == null)
            {
                info.Clear();
                info["name"] = w.info.name;
                info["description"] = PackageItem.GetDescriptionByItemID(w.info.itemid);
                info["itemid"] = w.info.itemid.ToString();

                // Item ids whose decimal form starts with '2' show a level taken from the second
                // and third digits, e.g. itemid 21503 gives "15", and "00" shows as "0". Ids
                // starting with '3' show a text formatted with the held count and synthesisnum.
                if (info["itemid"][0] == '2')
                {
                    string lv = w.info.itemid.ToString().Substring(1, 2);
                    info["info"] = LanguageManager.GetInstance().Get(2000203) + (lv == "00" ? "0" : lv) + "\n";
                    info["info"] = info["info"] + LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(w.info.itemid.ToString());
                }
                if (info["itemid"][0] == '3')
                {
					info["info"] = string.Format( LanguageManager.GetInstance().Get(1000333), w.info.num, w.info.synthesisnum);
                }
                // Tip anchor in 100-pixel units relative to the page on screen. E.g. a cell at x
                // 945 on page 1 gives (945 − 700) / 100 = 2, with the integer division truncating.
                int x = (int)(target.transform.localPosition.x - 700 * _index) / 100;
                int y = (int)target.transform.localPosition.y / 100;
                TipViewScript.GetInstance().ShowView(info, false, x, y);

                // Use is offered only for items whose use object is PackageUse. Items without
                // equipment data cannot be sold from here.
                if (PackageItem.GetUseObjectByItemID(w.info.itemid) == ItemUseObject.PackageUse)
                {
                    NGUITools.SetActive(Use, true);
                }
                else
                {
                    NGUITools.SetActive(Use, false);
                }
                NGUITools.SetActive(Sell, false);
            }
            else
            {
                info.Clear();
                info["name"] = w.info.name;
                info["description"] = PackageItem.GetDescriptionByItemID(w.info.itemid);
                info["itemid"] = w.info.itemid.ToString();
                string p = string.Empty;

                // Base effects come first, then extra effects, one per line. The property entry is
                // set only when base effects exist.
                if (w.info.equipment.effectbase != null)
                {
                    foreach (string s in w.info.equipment.effectbase)
                    {
                        p = p + s + "\n";
                    }

                    if (w.info.equipment.effects != null)
                    {
                        foreach (string s in w.info.equipment.effects)
                        {
                            p = p + s + "\n";
                        }
                    }
                    info["property"] = p;
                }

                // p is rebuilt from scratch for the info entry: the text keyed 2000208 with the
                // IconHelper value, the level from itemid digits two and three, the sell price,
                // then a fixed line.
                p = LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(info["itemid"]) + "\n";
                string lv = info["itemid"].Substring(1, 2);
                p = p + LanguageManager.GetInstance().Get(2000203) + (lv == "00" ? "0" : lv) + "\n";

                p = p + string.Format(LanguageManager.GetInstance().Get(2000204), w.info.sellprice);
				p = p + LanguageManager.GetInstance().Get(1000170);
                info["info"] = p;
                info["itemid"] = w.info.itemid.ToString();
                int x = (int)(target.transform.localPosition.x - 700 * _index) / 100;
                int y = (int)target.transform.localPosition.y / 100;
                // The true flag marks equipment; equipment can be sold but not used here.
                TipViewScript.GetInstance().ShowView(info, true, x, y);
                NGUITools.SetActive(Use, false);
                NGUITools.SetActive(Sell, true);
            }
        }
        else
        {
            // Clicking an empty cell drops the selection, so Use and Sell do nothing.
            nowSedInfo = null;
            NGUITools.SetActive(m_checkBox, false);
        }
    }

	/// <summary>
	/// Picks the page after a drag from how far the list moved from the current page's resting x.
	/// The threshold is a fifth of a page, 7 × 105 / 5 = 147 px. A move right past it goes back a
	/// page and a move left past it goes forward. A smaller move, or one past either end, springs
	/// back.
	/// </summary>
	void DragFinishedHandler(){
		float offset = ItemListView.transform.localPosition.x - _startItemListPos.x;
        int index = _totalItemNum / _pageNum;
        if (_totalItemNum % _pageNum != 0)
            index++;
		// A zero offset, such as a plain tap, leaves the list where it is.
		if( offset != 0){
			if(offset>0&&offset>m_ItemsCols * m_ItemsWidth/5&&_index>0){
				Vector3 v = new Vector3(m_ItemsCols * m_ItemsWidth, 0, 0) + _startItemListPos;
				SpringPanel.Begin(ItemListView.gameObject , v , 13);
				_startItemListPos = v;
				_index -- ;
                lab_page.text = (_index + 1).ToString() + "/" + index;
			}else if(offset<0&&-offset>m_ItemsCols * m_ItemsWidth/5&&_index<index-1){
				Vector3 v = _startItemListPos - new Vector3(m_ItemsCols * m_ItemsWidth, 0, 0);
				SpringPanel.Begin(ItemListView.gameObject , v , 13);
				_startItemListPos = v ;
				_index ++ ;

				// Entering a page above the highest one requested fetches it. E.g. reaching page 1
				// for the first time sends page 1 and sets the counter to 1, so revisiting page 1
				// sends nothing. The reply appends that page to the cache and redraws the grid.
				if(_currentItemType == ItemType.Equipment){
					if(_index>hasGetEquipPagesInit){
						sendBagMessage(_currentItemType,_index);
						hasGetEquipPagesInit ++ ;
					}
					
				}else if(_currentItemType == ItemType.Props){
					if(_index>hasGetPropPagesInit){
						sendBagMessage(_currentItemType,_index);
						hasGetPropPagesInit ++ ;
					}
				}
                lab_page.text = (_index + 1).ToString() + "/" + index;
			}else{
				SpringPanel.Begin(ItemListView.gameObject , _startItemListPos , 13);
			}
		}
	}

	/// <summary>
	/// The same step back as a rightward drag, with no threshold; on page 0 it does nothing.
	/// </summary>
	void PageLeftOnClickHandler(GameObject target){
        int index = _totalItemNum / _pageNum;
        if (_totalItemNum % _pageNum != 0)
            index++;
		if(_index>0){
			Vector3 v = new Vector3(m_ItemsCols * m_ItemsWidth, 0, 0) + _startItemListPos;
			SpringPanel.Begin(ItemListView.gameObject , v , 13);
			_startItemListPos = v ;
			_index -- ;
            lab_page.text = (_index + 1).ToString() + "/" + index;
		}
	}

	/// <summary>
	/// The same step forward as a leftward drag, including the fetch when a page is first reached.
	/// On the last page, by the rounded-up page count, it does nothing.
	/// </summary>
	void PageRightOnClickHandler(GameObject target){
        int index = _totalItemNum / _pageNum;
        if (_totalItemNum % _pageNum != 0)
            index++;
		if(_index<index-1){
			Vector3 v = _startItemListPos - new Vector3(m_ItemsCols * m_ItemsWidth, 0, 0);
			SpringPanel.Begin(ItemListView.gameObject , v , 13);
			_startItemListPos = v;
			_index ++;

			if(_currentItemType == ItemType.Equipment){
				if(_index>hasGetEquipPagesInit){
					sendBagMessage(_currentItemType,_index);
					hasGetEquipPagesInit ++ ;
				}
				
			}else if(_currentItemType == ItemType.Props){
				if(_index>hasGetPropPagesInit){
					sendBagMessage(_currentItemType,_index);
					hasGetPropPagesInit ++ ;
				}
			}
            lab_page.text = (_index + 1).ToString() + "/" + index;
		}
	}

}
