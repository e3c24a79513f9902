/*
 * Production window for a gold or food building. Init sets the icon and title from houseid / 100,
 * blanks every cell and requests OP_MANORS_BUILDING_INFO. ServerResultHandler fills the first
 * cells from the reply's production rows. A cell click sends OP_MANORS_WORK with that cell's count
 * and closes the window. On success WorkServerResultHandler stores the end time and status 3 on
 * the building. _hid carries the building id from Init to the click.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AT_Production_Window_Script : DNWindow {
	
	public GameObject ItemList;
	public GameObject Item;
	
	public GameObject CloseBtn;
	public GameObject Mask;
	public GameObject Icon;
	public GameObject Title;
	
	private int _hid;
	private UISprite _icon;
	private UILabel _title;
	
	
	private ArrayList _itemList = new ArrayList();
	
	/// <summary>
	/// Only type keys 200 (gold icon) and 210 (food icon) are filled.
	/// </summary>
	private Dictionary<int , string> _type = new Dictionary<int, string>();
	
	public override void LGAwake(){
		_type[200] = IconHelper.goldIconName;
		_type[210] = IconHelper.foodIconName;
		
		Dictionary<string , int> arr = new Dictionary<string, int>();
		// Layout settings for PublicViewCreate.CreateListView: one row, four columns, width 150,
		// height 0.
		arr["row"] = 1;
		arr["cols"] = 4;
		arr["width"] = 150;
		arr["height"] = 0;
		_itemList = PublicViewCreate.CreateListView( arr , ItemList , Item) ;
		for (int j = _itemList.Count , i = 0 ; i < j ; i  ++)
		{
			GameObject go = (GameObject)_itemList[i];
			UIEventListener.Get(go).onClick = ItemOnLickHandler;
		}
		
		_icon = Icon.GetComponent<UISprite>();
		_title = Title.GetComponent<UILabel>();
		
		UIEventListener.Get(CloseBtn).onClick = closeOnClickHandler;
		
		// Server replies are routed to the handlers by opcode.
		Bind(OpManager.OP_MANORS_BUILDING_INFO , ServerResultHandler);
		Bind(OpManager.OP_MANORS_WORK , WorkServerResultHandler);
	}
	
	private void ServerResultHandler(int receiveOP , Dictionary<string,object> msg)
	{
		WaitingView.Close();
		if(msg.ContainsKey("production")){
			List<object> production = msg["production"] as List<object>;
			// Rows are written into cells by index, starting at cell 0.
			int j = production.Count;
			List<object> arr = new List<object>();
			int type = (int)msg["type"];
			
			_icon.spriteName = _type[type];
			// Title text id is type plus 1200000, e.g. 210 gives 1200210.
			_title.text = LanguageManager.GetInstance().Get(type + 1200000);
			for(int i = 0 ; i < j ; i ++){
				GameObject go = (GameObject)_itemList[i];
				// Each production row holds the count at [0] and the time at [1].
				arr = production[i] as List<object>;
				AT_Production_Item_Script script = (AT_Production_Item_Script)go.GetComponent(typeof(AT_Production_Item_Script));
				script.UpdateData(_type[type] , arr[0].ToString() , arr[1].ToString());
			}
			
			if (BeginnersGuideController.GetInstance() != null && true == BeginnersGuideController.GetInstance().b_isGuide) {
				BeginnersGuideController.GetInstance().HideMarsk(false);
			}
		}
	}
	
	private void WorkServerResultHandler(int receiveOP , Dictionary<string,object> msg)
	{
		WaitingView.Close();
		// A ret of 0 means success; only then are id and etime read.
		int ret = GetSafeIntValue(msg , "ret");
		if(ret == 0){
			int hid = (int)msg["id"];
			DragObject obj = DataManager.GetBuildingByID(hid);
			obj.endTime = MathCal.ConvertTimestampToDateTime(msg["etime"].ToString());
			// Status 3 is the value that the option menu's Accelerate branch uses to pick a
			// product, training or technology speed-up.
			obj.houseInfo.status = 3;
			
			SceneGameController.GetInstance().UpdateBuildingInfo(hid);
		}
	}
	
	private void ItemOnLickHandler(GameObject target)
	{
		AT_Production_Item_Script script = (AT_Production_Item_Script)target.GetComponent(typeof(AT_Production_Item_Script));
		Dictionary<string,object> msg = new Dictionary<string, object>();
		msg["manorid"] = CommonData.CurrentManorId;
		msg["houseid"] = _hid;
		// Type 0 with the clicked cell's count is the work order sent for building _hid.
		msg["type"] = 0;
		msg["num"] = script.Count;
		SendOP(OpManager.OP_MANORS_WORK , msg);
		closeOnClickHandler(gameObject);
	}
	
	public void Init(int hid)
	{
		Houses _info = CommonData.GetCurrentManor().GetBuildingByID(hid);
		int type = _info.houseid / 100;
		
		_icon.spriteName = _type[type];
		_title.text = LanguageManager.GetInstance().Get(type + 1200000);
		
		for(int i = 0 ; i < _itemList.Count ; i ++){
			GameObject go = (GameObject)_itemList[i];
			AT_Production_Item_Script script = (AT_Production_Item_Script)go.GetComponent(typeof(AT_Production_Item_Script));
			// The food icon is used only for type 210; every other type gets gold.
			script.Reset(type == 210);
		}
		Dictionary<string,object> msg = new Dictionary<string, object>();
		msg["manorid"] = CommonData.CurrentManorId;
		msg["houseid"] = hid;
		// Stored for ItemOnLickHandler, which sends it as houseid.
		_hid = hid;
		SendOP(OpManager.OP_MANORS_BUILDING_INFO , msg);
	}
	
	private void UpdateData()
	{
	}
	
	private void closeOnClickHandler(GameObject target)
	{
		NGUITools.SetActive(this.gameObject , false);
		TouchControler.isTouchAble = true;
		StateManager.GetInstance().setState(StateType.OptionOpen , false);
		
		// During the guide, touch is disabled again right after the general re-enable above.
		if (BeginnersGuideController.GetInstance() != null && true == BeginnersGuideController.GetInstance().b_isGuide) {
			TouchControler.isTouchAble = false;
		}
	}
}
