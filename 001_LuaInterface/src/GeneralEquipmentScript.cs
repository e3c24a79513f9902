/*
 * Shows the current hero's equipped items next to a paged grid of bag equipment, and lets the
 * player equip or unequip by button or double click. Start binds the server replies and builds two
 * selection frames, and init requests the bag once and fills the hero's slots.
 * DealEquipmentPackage parses the bag reply into m_package and then builds the grid, hiding items
 * that don't fit the hero and recounting pages. Equip and unequip requests both use
 * m_CurrentSelectItem, set by the latest click, and their replies trigger a new hero info request
 * and a bag reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GeneralEquipmentScript : DNWindow {
	#region
	public GameObject go_CheckBox;//选中框
	public List<GeneralPackageItemScript> gpis_Equipments;
	public UIDraggablePanel dp_PackageItemList;
	public GameObject go_PackageItemPrefab;
	public GameObject go_EquipBtn;
	public GameObject go_UnEquipBtn;
	public PageMarkScript pms_PageMark;
	#endregion
	
	#region private variable
	private GameObject m_EquipCheckBox;//已装备选中框
	private GameObject m_PackageCheckBox;//背包选中框
	private ArrayList m_ItemList;
	private Package m_package = null;
	private Dictionary<string,int> m_listData = new Dictionary<string, int>();
	/// <summary>
	/// Slots per page, matching row times cols (2 x 4) set in Start; the page width used below is
	/// width*m_PageNum/row = 90*8/2 = 360.
	/// </summary>
	private int m_PageNum = 8;
	/// <summary>
	/// Panel position of page 0, restored whenever the grid is rebuilt.
	/// </summary>
	private Vector3 m_OrigDragPanelPos;
	/// <summary>
	/// Position of the page last snapped to; drag distances are measured from it.
	/// </summary>
	private Vector3 m_lastDragPanelPos;
	private PackageItem m_CurrentSelectItem;
	
	/// <summary>
	/// Set once the bag request is sent so repeated init calls don't fetch again; Close clears it.
	/// </summary>
	private bool m_hasGetData = false;
	private int m_PageIndex;
	private int m_TotalPageNum;
	#endregion
	
	#region override unity
	// Use this for initialization
	void Start () {
		// Bag replies rebuild the grid; equip and unequip replies share one handler that reloads
		// hero and bag.
		Bind(OpManager.OP_BAG_INFO, DealEquipmentPackage);
		Bind(OpManager.OP_EQUIPMENT_EQUIP, UpdateHeroInfo);
		Bind(OpManager.OP_EQUIPMENT_UNLOAD, UpdateHeroInfo);
		
		// One frame sits beside the equipped slots and one inside the scrolling panel, so each
		// moves with its own items.
		m_EquipCheckBox = NGUITools.AddChild(gpis_Equipments[0].transform.parent.gameObject, go_CheckBox);
		m_PackageCheckBox = NGUITools.AddChild(dp_PackageItemList.gameObject, go_CheckBox);
		NGUITools.SetActive(m_EquipCheckBox, false);
		NGUITools.SetActive(m_PackageCheckBox, false);
		
		foreach(GeneralPackageItemScript gpis in gpis_Equipments)
		{
			UIEventListener.Get(gpis.gameObject).onClick = EquipmentOnClickHandler;
			UIEventListener.Get(gpis.gameObject).onDoubleClick = EquipmentOnDoubleClickHandler;
		}
		
		// Grid layout passed to PublicViewCreate: 2 rows by 4 columns of 90 x 85 cells.
		m_listData.Add("row",2);
		m_listData.Add("cols",4);
		m_listData.Add("width",90);
		m_listData.Add("height",85);
		m_listData.Add("direction",1);
		dp_PackageItemList.onDragFinished = DragPanelFinished;
		m_OrigDragPanelPos = dp_PackageItemList.panel.transform.localPosition;
		m_lastDragPanelPos = m_OrigDragPanelPos;
		
		UIEventListener.Get(go_EquipBtn).onClick = EquipBtnOnClickHandler;		
		UIEventListener.Get(go_UnEquipBtn).onClick = UnEquipBtnOnClickHandler;	
		NGUITools.SetActive(go_EquipBtn, false);
		NGUITools.SetActive(go_UnEquipBtn, false);
	}
	#endregion
	/// <summary>
	/// Sends the bag request only on the first call after opening or after Close, but refreshes the
	/// hero slots from the current hero every time.
	/// </summary>
	public void init(){
		if(!m_hasGetData){
			SendPackageEquipmentMessage();
			m_hasGetData = true;
		}
		
		InitUI();
	}
	
	#region
	private void EquipmentOnClickHandler(GameObject target)
	{//点击已装备事件响应
		m_EquipCheckBox.transform.position = target.transform.position;
		NGUITools.SetActive(m_EquipCheckBox, true);
		NGUITools.SetActive(m_PackageCheckBox, false);
		NGUITools.SetActive(go_EquipBtn, false);
		GeneralPackageItemScript gpis = target.GetComponent<GeneralPackageItemScript>();
		if(gpis.GetData() != null){
		NGUITools.SetActive(go_UnEquipBtn, true);
		m_CurrentSelectItem = gpis.GetData();
		// Places the tip 360 to the right of the slot and clamps it back to 80 past 420; e.g. a
		// slot at x 100 gives 460, so the tip sits at 80.
		float x = target.transform.localPosition.x+360;
		Vector3 localPos = new Vector3((x>420)? 80 : x,target.transform.localPosition.y+110,-180);
		ShowTip(gpis.GetData(),localPos);
		}else{
			NGUITools.SetActive(go_UnEquipBtn, false);
		}
	}
	
	private void SendPackageEquipmentMessage(){//发送获得包裹里装备的请求
		
		Dictionary<string,object> dic = new Dictionary<string, object>();
		dic.Add("tab",1);
		dic.Add("perpage",0);
		dic.Add("page",0);		
		// The reply arrives in DealEquipmentPackage through the binding made in Start.
		SendOP(OpManager.OP_BAG_INFO, dic, true);
		
	}
	
	private void DealEquipmentPackage(int receiveOP, Dictionary<string,object> msg){//处理收到的包裹中装备的消息
		WaitingView.Close();
		// A non-zero ret only closes the waiting view; the previous m_package and grid stay as
		// they were.
		if ((int)msg["ret"] == 0){		

			// A fresh package is built for each reply; the page fields keep their defaults when
			// pageinfo is absent or null.
			m_package = new Package();
			m_package.items = new List<PackageItem>();
			if (msg.ContainsKey("pageinfo")){
				object pageinfo = DictionaryUnity.GetSafeKeyValue(msg, "pageinfo");
				if (pageinfo != null){
					Dictionary<string,object> pageDic = pageinfo as Dictionary<string,object>;

					m_package.now = DictionaryUnity.GetSafeIntValue(pageDic,"now");
					m_package.max = DictionaryUnity.GetSafeIntValue(pageDic,"max");
					m_package.perpage = DictionaryUnity.GetSafeIntValue(pageDic,"perpage");
					m_package.total = DictionaryUnity.GetSafeIntValue(pageDic,"total");
				}
				
			}
									
			if (msg.ContainsKey("items")){
				List<object> itemsList = DictionaryUnity.GetSafeListValue(msg,"items");
				if (itemsList != null){
					foreach (Dictionary<string,object> itemDic in itemsList){
						PackageItem pi = new PackageItem();
						pi.id = DictionaryUnity.GetSafeIntValue(itemDic,"id");
						pi.itemid = DictionaryUnity.GetSafeIntValue(itemDic,"itemid");
						pi.name = DictionaryUnity.GetSafeStringValue(itemDic,"name");
						pi.description = DictionaryUnity.GetSafeStringValue(itemDic,"description");
						pi.num = DictionaryUnity.GetSafeIntValue(itemDic,"num");
						pi.sellprice = DictionaryUnity.GetSafeIntValue(itemDic,"sellprice");
						List<object> repairpriceList = DictionaryUnity.GetSafeListValue(itemDic,"repairprice");

						// Always three entries; they stay zero unless the reply holds at least
						// three prices.
						pi.repairprice = new int[3];
						if (repairpriceList != null){
							if (repairpriceList != null && repairpriceList.Count > 2){
								pi.repairprice[0] = (int)repairpriceList[0];
								pi.repairprice[1] = (int)repairpriceList[1];
								pi.repairprice[2] = (int)repairpriceList[2];
							}
						}
						if (itemDic.ContainsKey("equipment")){
							object equipmentObj = DictionaryUnity.GetSafeKeyValue(itemDic,"equipment");
							if (equipmentObj != null){
								Dictionary<string,object> equipmentDic = equipmentObj as Dictionary<string,object>;
								pi.equipment = new Equipment();
								pi.equipment.durable = DictionaryUnity.GetSafeIntValue(equipmentDic,"durable");
								pi.equipment.durablemax = DictionaryUnity.GetSafeIntValue(equipmentDic,"durablemax");
								// Effect lists are created only when their key exists and stay
								// null otherwise, which is why ShowTip checks effectbase for null.
								if (equipmentDic.ContainsKey("effects")){
									List<object> effectsList = DictionaryUnity.GetSafeListValue(equipmentDic,"effects");
									pi.equipment.effects = new List<string>();
									if (effectsList != null){
										foreach(string str in effectsList){
											pi.equipment.effects.Add(str);
										}
									}
								}
								if (equipmentDic.ContainsKey("effectsbase")){
									List<object> effectsbaseList = DictionaryUnity.GetSafeListValue(equipmentDic,"effectsbase");
									pi.equipment.effectbase = new List<string>();
									if (effectsbaseList != null){
										foreach (string str in effectsbaseList){
											pi.equipment.effectbase.Add(str);
										}
									}
								}
								if (equipmentDic.ContainsKey("setpositionid"))
								{
									List<object> setids = DictionaryUnity.GetSafeListValue(equipmentDic, "setpositionid");
									pi.equipment.setpositionid = new List<int>();
									if(setids != null)
									{
										foreach ( int setid in setids)
										{//套装ID列表
											pi.equipment.setpositionid.Add(setid);
										}
									}
								}
							}
						}
						
						m_package.items.Add(pi);
					}
				}
			}
			m_package.type = ItemType.Equipment;
			
			ShowPackageEquipment();
			
			// The beginner guide mask is lifted only after the grid is ready.
			if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
			{
				BeginnersGuideController.GetInstance().HideMarsk(false);
			}
		}
	}
	
	private void ShowPackageEquipment()
	{
		ShowPackageEquipment(GeneralListController.GetInstance().hi_CurrentHero);
	}
	/// <summary>
	/// Rebuilds the bag grid from m_package, showing only the items that fit the given hero.
	/// </summary>
	private void ShowPackageEquipment(HeroInfo hero){//背包装备
		ClearPackageData();
		m_ItemList = new ArrayList();
		m_ItemList = PublicViewCreate.CreateListView(m_listData,dp_PackageItemList.gameObject,go_PackageItemPrefab);
		m_TotalPageNum = 1;
		int unsuitableNum = 0;
		// The page count is the ceiling of total over 8: 19 items give 19/8 = 2 with remainder 3,
		// so 3 pages. Each extra page is appended 360 px further right.
		if ( m_package.total > m_PageNum  ){
			m_TotalPageNum = m_package.total/m_PageNum;
			if (m_package.total%m_PageNum != 0){
				m_TotalPageNum ++;
			}	
			
			for (int i = 1; i < m_TotalPageNum; i++){
				
				Vector3 v3 = new Vector3((m_listData["width"]*m_PageNum/m_listData["row"]*i),0,0);
				m_ItemList = PublicViewCreate.AddListView(m_listData,dp_PackageItemList.gameObject,go_PackageItemPrefab,v3,m_ItemList);
			}
		}
		
		for(int i = 0; i < m_package.total; i ++)
		{
			// A skipped item uses no slot, so the fitting items pack into the earliest slots.
			GameObject obj = m_ItemList[i-unsuitableNum] as GameObject;
			GeneralPackageItemScript gpis = obj.GetComponent<GeneralPackageItemScript>();
			
			if(gpis != null)
			{
				// The fifth digit from the right of itemid is compared with hero.type, and 0
				// matches any hero; e.g. itemid 1234567 gives 123 % 10 = 3.
				int type = (m_package.items[i].itemid/10000)%10;
				
				if(type == 0 || type == hero.type)
				{
					gpis.SetData(m_package.items[i]);
					UIEventListener.Get(obj).onClick = PackageItemOnClickHandler;
					UIEventListener.Get(obj).onDoubleClick = PackageItemOnDoubleClickHandler;
				}else
				{
					unsuitableNum ++;
				}
			}
		}
		
		//刷新分页标志
		m_TotalPageNum = (m_package.total - unsuitableNum)/m_PageNum;
		// Pages are recounted from fitting items only: 19 items with 5 skipped leave 14, which
		// gives 2 pages and 16 visible slots.
		if ((m_package.total - unsuitableNum)%m_PageNum != 0){
			m_TotalPageNum ++;
		}
		if (m_TotalPageNum == 0){
			m_TotalPageNum = 1;
		}

		// Slots past the recounted pages are hidden, not destroyed.
		for (int i = 0; i < m_ItemList.Count; i++){
			GameObject go = m_ItemList[i] as GameObject;
			if (i < m_TotalPageNum * m_PageNum){
				NGUITools.SetActive(go, true);
			}
			else{
				NGUITools.SetActive(go, false);
			}
		}
		m_PageIndex = 0;
		pms_PageMark.init(m_TotalPageNum);

		// Resets to page 0 and springs the panel back to its starting position.
		m_lastDragPanelPos = m_OrigDragPanelPos;
		SpringPanel.Begin(dp_PackageItemList.panel.gameObject, m_OrigDragPanelPos, 13.0f);
	}
	
	private void ShowHeroEquipment(HeroInfo hero)
	{//英雄自己身上的装备
		for(int i = 0; i < gpis_Equipments.Count; i++)
		{
			// Slot i shows the equipment of type i+1, so the order of gpis_Equipments decides
			// which type each slot holds.
			PackageItem item = hero.GetEquipmentByType(i+1);
			if(item != null)
			{				
				gpis_Equipments[i].SetData(item);
			}else
			{
				gpis_Equipments[i].ClearData();
			}
		}
	}
	
	private void DragPanelFinished(){
		
		// Snaps to the next page when the drag since the last snap exceeds one cell width (90),
		// and springs back otherwise. E.g. on page 0 of 3, a drag of -150 moves the target 360
		// left and the page becomes 1.
		float dir = (dp_PackageItemList.transform.localPosition - m_lastDragPanelPos).x;
		if (dir != 0){
			// A rightward drag shows the previous page, so the panel moves by +360.
			if ( dir > 0 && dir > m_listData["width"] && m_PageIndex > 0 ){
				Vector3 nDir = new Vector3(m_listData["width"]*m_PageNum/m_listData["row"],0,0);
				Vector3 pos = nDir+m_lastDragPanelPos;
				SpringPanel.Begin(dp_PackageItemList.panel.gameObject, pos, 13.0f);
				m_lastDragPanelPos = pos;
				m_PageIndex -- ;
				pms_PageMark.ChangePageIndex(m_PageIndex);
			}else if (dir < 0 && (-dir) > m_listData["width"] &&  m_PageIndex < m_TotalPageNum-1){
				Vector3 nDir = new Vector3(m_listData["width"]*m_PageNum/m_listData["row"],0,0);
				Vector3 pos = m_lastDragPanelPos-nDir;
				SpringPanel.Begin(dp_PackageItemList.panel.gameObject, pos, 13.0f);
				m_lastDragPanelPos = pos;
				m_PageIndex ++;
				pms_PageMark.ChangePageIndex(m_PageIndex);
			}else{
				SpringPanel.Begin(dp_PackageItemList.panel.gameObject, m_lastDragPanelPos, 13.0f);
			}
		}
	}
		
	private void PackageItemOnClickHandler(GameObject target)
	{//选中装备
		NGUITools.SetActive(m_PackageCheckBox, true);
		NGUITools.SetActive(m_EquipCheckBox, false);
		NGUITools.SetActive(go_UnEquipBtn, false);
		m_PackageCheckBox.transform.localPosition = target.transform.localPosition;
		GeneralPackageItemScript gpis = target.GetComponent<GeneralPackageItemScript>();
		if(gpis.GetData() != null){
			NGUITools.SetActive(go_EquipBtn, true);
			m_CurrentSelectItem = gpis.GetData();
			// Subtracts 360 per page to undo the panel scroll, adds 170, and clamps to 95 past
			// 410; e.g. a slot at x 400 on page 1 gives 210.
			float x = target.transform.localPosition.x + 170 - m_PageIndex * 360;
			Vector3 localPos = new Vector3((x>410)? 95 : x ,target.transform.localPosition.y-50,-180);
			ShowTip(gpis.GetData(),localPos);
		}else{
			// Clicking an empty cell clears the selection entirely.
			NGUITools.SetActive(m_PackageCheckBox, false);
			NGUITools.SetActive(go_EquipBtn, false);
		}
	}

	public void InitUI()
	{
		ShowHeroEquipment(GeneralListController.GetInstance().hi_CurrentHero);	
	}
	public void InitUI(HeroInfo hero)
	{
		ShowHeroEquipment(hero);
		
		// The grid is rebuilt only while the window is active and a package has arrived, because
		// its filtering depends on the hero.
		if(gameObject.activeSelf && m_package != null)
		{
			ShowPackageEquipment(hero);
		}
		
		// The frames are created in Start, so they can still be null if this runs first.
		if(m_PackageCheckBox != null)
		{
			NGUITools.SetActive(m_PackageCheckBox, false);
		}
		if(m_EquipCheckBox != null)
		{
			NGUITools.SetActive(m_EquipCheckBox, false);
		}
		
	}
	
	private void EquipBtnOnClickHandler(GameObject target)
	{//装备按钮响应
		Debug.Log("EquipBtnOnClickHandler  " + BReceivedOP(OpManager.OP_EQUIPMENT_EQUIP));
		// Returns early unless BReceivedOP reports true for the equip op.
		if (!BReceivedOP(OpManager.OP_EQUIPMENT_EQUIP)){
			return;
		}
		
		int equipLv = 0;
		// The second and third digits of itemid form the level compared with the hero's lv, e.g.
		// 1234567 gives 23. itemid needs at least three digits for Substring.
		bool isParse = int.TryParse(m_CurrentSelectItem.itemid.ToString().Substring(1,2), out equipLv);
		if(isParse)
		{
			if(GeneralListController.GetInstance().hi_CurrentHero.lv < equipLv)
			{
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000197));
				return;
			}
			Dictionary<string,object> dic = new Dictionary<string, object>();
			dic.Add("heroid",GeneralListController.GetInstance().hi_CurrentHero.id);
			dic.Add("id",m_CurrentSelectItem.id);
			
			SendOP(OpManager.OP_EQUIPMENT_EQUIP, dic, true);
		}
	}
	/// <summary>
	/// Unequips m_CurrentSelectItem, which the equipped-slot click set; that click shows the button
	/// only when the slot held an item.
	/// </summary>
	private void UnEquipBtnOnClickHandler(GameObject target)
	{
		Dictionary<string,object> dic = new Dictionary<string, object>();
		dic.Add("heroid",GeneralListController.GetInstance().hi_CurrentHero.id);
		dic.Add("id",m_CurrentSelectItem.id);
		
		SendOP(OpManager.OP_EQUIPMENT_UNLOAD, dic);
	}
	
	private void UpdateHeroInfo(int receiveOP, Dictionary<string,object> msg)
	{
		WaitingView.Close();
		if((int)msg["ret"] == 0)
		{
			// On success both hero info and the bag are fetched again, so the equipped slots and
			// the grid show the change.
			GeneralViewScript.GetInstance().SendGetHeroInfoMessage();//重新发送请求，获取英雄的信息
			SendPackageEquipmentMessage();
		}else
		{
			ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
		}
		// Selection and buttons are hidden after success and failure alike, so the player must
		// click again to select.
		NGUITools.SetActive(m_EquipCheckBox, false);
		NGUITools.SetActive(go_UnEquipBtn, false);
		NGUITools.SetActive(m_PackageCheckBox, false);
		NGUITools.SetActive(go_EquipBtn, false);
	}
	
	private void ShowTip(PackageItem item,Vector3 vector)
	{
		// Builds the tip data: name, description, optional property lines (base effects, then
		// effects, each ending in a newline), info text and itemid.
		Dictionary<string,string> aDic = new Dictionary<string, string>();
		
		aDic.Add("name",item.name);
		aDic.Add("description",item.description);
		string property = string.Empty;
		if(item.equipment.effectbase != null)	
		{
			foreach(string s in item.equipment.effectbase)	
			{
				property += s+"\n";
			}
			// Effects are added only when base effects exist.
			if(item.equipment.effects != null)
			{
				foreach(string s2 in item.equipment.effects)
				{
					property += s2 +"\n";
				}
			}
			aDic.Add("property",property);
		}
		// Uses the same two digits as the level check, and shows "00" as "0"; e.g. itemid 1005000
		// shows level 0.
		property = item.itemid.ToString().Substring(1,2);
		property = LanguageManager.GetInstance().Get(2000203) +(property=="00"?"0":property)+"\n";
		property += string.Format(LanguageManager.GetInstance().Get(2000204),item.sellprice);
		property += LanguageManager.GetInstance().Get(1000170);
		
		aDic.Add("info",property);
		
		aDic.Add("itemid",item.itemid.ToString());
		
		TipViewScript.GetInstance().ShowView(aDic,true,vector);
	}
	
	/// <summary>
	/// Destroys every slot object and empties the list; does nothing before any grid exists.
	/// </summary>
	public void ClearPackageData()
	{
		if (m_ItemList != null){
			foreach (GameObject go in m_ItemList){
				GameObject.Destroy(go);
			}
			m_ItemList.Clear();
		}
	}
	#endregion
	
	public void Close(){
		// The next init will request the bag again.
		m_hasGetData = false;
	}
	
	/// <summary>
	/// Runs the same level check and request as the equip button, but takes the item from the
	/// double-clicked cell and is ignored while the beginner guide runs.
	/// </summary>
	void PackageItemOnDoubleClickHandler(GameObject target)
	{//装备
		if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
		{
			return;
		}
		if (!BReceivedOP(OpManager.OP_EQUIPMENT_EQUIP)){
			return;
		}
		
		int equipLv = 0;
		GeneralPackageItemScript gpis = target.GetComponent<GeneralPackageItemScript>();
		m_CurrentSelectItem = gpis.GetData();
		bool isParse = int.TryParse(m_CurrentSelectItem.itemid.ToString().Substring(1,2), out equipLv);
		if(isParse)
		{
			if(GeneralListController.GetInstance().hi_CurrentHero.lv < equipLv)
			{
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000197));
				return;
			}
			Dictionary<string,object> dic = new Dictionary<string, object>();
			dic.Add("heroid",GeneralListController.GetInstance().hi_CurrentHero.id);
			dic.Add("id",m_CurrentSelectItem.id);
			
			SendOP(OpManager.OP_EQUIPMENT_EQUIP, dic, true);
		}
	}

	/// <summary>
	/// Unequips directly from an equipped slot; an empty slot does nothing.
	/// </summary>
	void EquipmentOnDoubleClickHandler(GameObject target)
	{//卸下装备
		GeneralPackageItemScript gpis = target.GetComponent<GeneralPackageItemScript>();
		if(gpis.GetData() != null){
			m_CurrentSelectItem = gpis.GetData();
			Dictionary<string,object> dic = new Dictionary<string, object>();
			dic.Add("heroid",GeneralListController.GetInstance().hi_CurrentHero.id);
			dic.Add("id",m_CurrentSelectItem.id);
			
			SendOP(OpManager.OP_EQUIPMENT_UNLOAD, dic);
		}
	}
}
