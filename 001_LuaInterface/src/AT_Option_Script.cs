/*
 * Builds the pop-up option menu for a building. LGAwake makes five copies of OptionItem.
 * UpdateStyle builds a key from the building type and status and selects a list of rows from the
 * cached BuildShowState data. FillItemWithTxtId then places, labels and enables one slot per row
 * and hides the rest. Clicking a slot dispatches on its OptionButtonType to open a window, send a
 * server request or show a message. Most branches then hide the menu and clear OptionOpen 0.1 s
 * later, while a background click clears it at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AT_Option_Script : LGClass {
     
	public GameObject OptionItem;
	public GameObject Bg;
	
	/// <summary>
	/// The houselid from UpdateStyle; divided by 100 or 10000 it selects building categories in the
	/// click handler.
	/// </summary>
	private int _houselID;
	private int _id;
	
	/// <summary>
	/// Static cache shared by every menu instance, loaded on first access to ShowData.
	/// </summary>
	private static Dictionary<string , object> m_showData;
	
	private ArrayList _list = new ArrayList();
	
	public static Dictionary<string, object> ShowData 
	{
    	get { 
			if(m_showData == null){
				// A failed read logs an error and caches an empty dictionary, so the file is not
				// read again.
				string str_json = TxtHelper.ReadTxtFileToString("TxtFiles/BuildShowState");
				if (str_json != null)
				{
					m_showData  = Json.Deserialize(str_json) as Dictionary<string, object>;
				}else {
					Debug.LogError("can not find BuildShowState");
					m_showData = new Dictionary<string, object>();
				}
			}
			return m_showData as Dictionary<string, object>; 
		}
	}
	
	public override void LGAwake(){
		for(int i = 0 ; i < 5 ; i ++){
			GameObject go = (GameObject)Object.Instantiate(OptionItem);
			go.transform.parent = transform;
			// Reparenting keeps world scale, so local scale is reset to 1 after it.
			go.transform.localScale = new Vector3(1 , 1 , 1);
			UIEventListener.Get(go).onClick = itemOnClickHandler;
			_list.Add(go); 
		}
		
	}
	// Use this for initialization
	void Start () {
		UIEventListener.Get(Bg).onClick = BgOnClickHandler;
		// The template is hidden after the copies are made so only the copies show.
		NGUITools.SetActive(OptionItem , false);
	}
	
	//update the button style 
	// input building type,building state
	public void UpdateStyle(int id , int houselid){
		_id = id;
		_houselID = houselid;
		// All slots are enabled first; FillItemWithTxtId hides those its row list does not use.
		for (int j = _list.Count , i = 0 ; i < j ; i ++)
		{
			GameObject go = (GameObject)_list[i];
			NGUITools.SetActive(go , true);
		}
		
		int status = DataManager.GetBuildingByID(_id).houseInfo.status;
		
		// Example: houselid 21003 with status 2 gives type 210 and key "2102".
		int type = houselid / 100;
		
		string typeKey = type.ToString() + status.ToString();
		FillItemWithTxtId(typeKey);
	}
	
	private void FillItemWithTxtId (string typeKey){
		
		List<object> configInfo = null;
		if(ShowData.ContainsKey(typeKey) == false)
			configInfo = ShowData["9999"] as List<object>;//empty block
		else
			configInfo = ShowData[typeKey] as List<object>;
		
		int index = 0;
		//find next down level ,if one can not be displayed
		if(configInfo.Count == 1){
			int pointer = (int)configInfo[0];
			string newkey = pointer.ToString();
			FillItemWithTxtId(newkey);
			return;
		}
		//find before level,if  maximun level already reached
		bool findnextlevel = false;
		
		Houses house = null;
		// This pass only checks whether an Upgrade row must be swapped out; nothing is drawn yet.
		foreach (List<object> arr in configInfo)
		{
			int buttonType = (int)arr[3];
			OptionButtonType button = (OptionButtonType)(buttonType % 100);
			
			house = CommonData.GetManorsByID(CommonData.CurrentVisibleManorId).GetBuildingByID(_id);
			if(house.houselv > 4 && button == OptionButtonType.Upgrade){
				// Above level 4, the key's last digit becomes 9 and the method recurses, e.g.
				// "2102" gives 2102 / 10 * 10 + 9 = 2109.
				int key = int.Parse(typeKey) / 10 * 10 + 9;
				string newkey = key.ToString();
				FillItemWithTxtId(newkey);
				return;
			}
		}
		
		GameObject go;
		AT_Option_Item_Script script;

		foreach (List<object> arr in configInfo)
		{
			
			// Row layout: arr[0] and arr[1] are local x and y, arr[2] the icon sprite and arr[3] a
			// text id whose last two digits give the OptionButtonType.
			int x = (int)arr[0] ;
			int y = (int)arr[1] ;
			string iconString = arr[2].ToString();
			go = (GameObject)_list[index];
			go.transform.localPosition = new Vector3(x , y , -1);
			script = (AT_Option_Item_Script)go.GetComponent(typeof(AT_Option_Item_Script));
			int textIndex = (int)arr[3];
			script.upDateIconAndName(iconString , LanguageManager.GetInstance().Get(textIndex));
			
			script.type = (OptionButtonType)(textIndex % 100);
			// Clickability per type: Upgrade follows house.canbeupdate, levy and Release depend on
			// timestamps, and every other type is clickable.
			if(script.type == OptionButtonType.Upgrade){
				    // Get the next level house to check could be update or not
				    house = CommonData.GetManorsByID(CommonData.CurrentManorId).GetBuildingByID(_id);
					if(house != null)
					script.BAbleClick = house.canbeupdate;
					else
						Debug.LogError(_id + "do not exist");
			}else if(script.type == OptionButtonType.levy){
				house = DataManager.GetBuildingByID(_id).houseInfo;
				if(house != null){
				  // The levy button is enabled only once nextcollecttime shifted by TimeOffset is
				  // no later than local now.
				  System.DateTime serverTime = house.prison.nextcollecttime.Add(CommonData.TimeOffset);
				  if(serverTime.CompareTo(System.DateTime.Now) > 0){
					script.BAbleClick = false;
				  }else{
					script.BAbleClick = true;
				  }
				}
			}else if(script.type == OptionButtonType.Release){
				DragObject ss = DataManager.GetBuildingByID(_id);
				if(ss != null){
				  // Here the offset is added to now instead: Release stays disabled while endTime
				  // is after Now plus TimeOffset.
				  if(ss.endTime.CompareTo(System.DateTime.Now.Add(CommonData.TimeOffset)) > 0){
					script.BAbleClick = false;
				  }else{
					script.BAbleClick = true;
				  }
				}
			}else{
				script.BAbleClick = true;
			}
			  
			
			NGUITools.SetActive(go , true);
			
			index ++;
		}
		// After the loop index equals configInfo.Count, so the remaining slots from there to the
		// end are hidden.
		for ( int i = configInfo.Count; i < _list.Count; i ++)
		{
			GameObject go1= (GameObject)_list[i];
			NGUITools.SetActive(go1 , false);
		}
	}
	
	/// <summary>
	/// The background closes the menu and clears OptionOpen immediately, without the delayed reset
	/// used after an item click.
	/// </summary>
	private void BgOnClickHandler(GameObject target){
		NGUITools.SetActive(this.gameObject , false);
		StateManager.GetInstance().setState(StateType.OptionOpen , false);
	}
	
	private void itemOnClickHandler(GameObject target)
	{
		AT_Option_Item_Script script = (AT_Option_Item_Script)target.GetComponent(typeof(AT_Option_Item_Script));
		// Move enters build state, opens the placement box in mode 0 and drags the building from
		// its current position.
		if(script.type == OptionButtonType.Move){
			SceneGameController.GetInstance().ChangeBuildState(true);
			// Open Bebug Box
			MainControll.GetInstance().showBuildDialogBox(0);
			// Move the building to the camera center
			DragObject dobj = DataManager.GetBuildingByID(_id);
			if(dobj != null){
				GridStorage.GetInstance().OnObjectDrag(dobj.transform.position , dobj);
			}
			
			NGUITools.SetActive(this.gameObject , false);
		}else if(script.type == OptionButtonType.Product){
			//this is product
			GameObject obj = (GameObject)ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_AT_Production_View_0);
			if(obj == null){
				Debug.LogError("can not find " + "AT_Production_View_0");
				return;
			}
		
			obj.transform.localPosition = new Vector3(0 , 0 , -100);
			AT_Production_Window_Script tmp = (AT_Production_Window_Script)obj.GetComponent(typeof(AT_Production_Window_Script));
			tmp.Show(true);
			tmp.Init(_id);
			
			NGUITools.SetActive(this.gameObject , false);
		}else if(script.type == OptionButtonType.Training){
			//this is train
			GameObject obj1 = (GameObject)ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_TechnologyView);
			if(obj1 == null){
				Debug.LogError("can not find " + "TechnologyView");
				return;
			}
			
			obj1.transform.localPosition = new Vector3(0 , 0 , -100);
			TechnologyViewScript tmp1 = (TechnologyViewScript)obj1.GetComponent(typeof(TechnologyViewScript));
			tmp1.Show(true);
			tmp1.init(_id);
			NGUITools.SetActive(this.gameObject , false);
		}else if(script.type == OptionButtonType.Recruit){
			// recruit
			MainControll.GetInstance().ShowResources(_id, _houselID);
		}else if(script.type == OptionButtonType.Upgrade){
			//this is Upgrade
			if(script.BAbleClick == true){
				MainControll.GetInstance().ShowBuildingUp(_id, _houselID);
			}else{
				Houses house = CommonData.GetManorsByID(CommonData.CurrentManorId).GetBuildingByID(_id);
				string errorString = house.reason;
				if(errorString != string.Empty){
					ErrorMsgManager.AddErrmsg(errorString);
				}
				TouchControler.isTouchAble = true;
				StateManager.GetInstance().setState(StateType.OptionOpen , false);
			}
		}else if(script.type == OptionButtonType.Check){
			//this is Check
			TouchControler.isTouchAble = true;
			Debug.Log("houseId  " + _houselID);
			// houselid / 100 of 100 opens army info and returns, which skips the hide and the
			// delayed state reset at the end.
			if(_houselID / 100  == 100)
			{
				MainControll.GetInstance().ShowAramyInfo(_id);
				return;
			}else{
				MainControll.GetInstance().ShowBuildingInfo(_id, _houselID , _houselID / 100);
			}
			
		}else if(script.type == OptionButtonType.GeneralRecruit){
			MainControll.GetInstance().ShowGeneralRec();
		}else if(script.type == OptionButtonType.Sell){
			Houses houseinfo = CommonData.GetManorsByID(CommonData.CurrentManorId).GetBuildingByID(_id);
			// Asks for confirmation with the sell gold and food; SellBuildingSelet receives the
			// answer.
			ConfigWindow.Show(LanguageManager.GetInstance().Get(2000202) , houseinfo.sellGold , houseinfo.sellfood , SellBuildingSelet);
		}else if(script.type == OptionButtonType.Accelerate){
			int status = DataManager.GetBuildingByID(_id).houseInfo.status;
			Debug.Log(_id + "   " + status+ "   " + DataManager.GetBuildingByID(_id).houseInfo.housetype);
			// Status 1 speeds up construction. Status 3 picks by houselid / 10000, e.g. 21003 /
			// 10000 = 2 gives product speed-up. Other statuses and tags open nothing.
			if(status == 1){
				//building
				MainControll.GetInstance().showQuickenView(_id, SpeedUpType.BuildingSpeedUp);
			}else if(status == 3){
				int tag = _houselID / 10000;
				if(tag == 5){
					//technology
					MainControll.GetInstance().showQuickenView(_id, SpeedUpType.TechnologySpeedUp);
				}else if(tag == 2){
					//product
					MainControll.GetInstance().showQuickenView(_id, SpeedUpType.ProductSpeedUp);
				}else if(tag == 4){
					//train
					MainControll.GetInstance().showQuickenView(_id, SpeedUpType.SoldierSpeedUp);
				}
			}
		}else if(script.type == OptionButtonType.Heros){
			MainControll.GetInstance().ShowAllHeros();
		}else if (script.type == OptionButtonType.Lineup) {
			MainControll.GetInstance().LineUp();
		}else if (script.type == OptionButtonType.BaGua) {
			GameObject obj = (GameObject)ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_BaGuaZhenView);
			// If the window is missing, the handler logs and returns with the menu still open.
			if(obj == null){
				Debug.LogError("can not find " + "BaGuaZhenView");
				return;
			}
			
			obj.transform.localPosition = new Vector3(0 , 0 , -10);
			baguazhenViewScript tmp1 = obj.GetComponent<baguazhenViewScript>();
			if(tmp1 != null){
				tmp1.Show(true);
				tmp1.Init();
			}
		}else if (script.type == OptionButtonType.Lottery) {
			GameObject obj = (GameObject)ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_LotteryView);
			if(obj == null){
				Debug.LogError("can not find " + "LotteryView");
				return;
			}
			
			obj.transform.localPosition = new Vector3(0 , 0 , -20);
			LotteryView tmp1 = obj.GetComponent<LotteryView>();
			tmp1.InitUI(false);
			
		}else if(script.type == OptionButtonType.Work){
			GameObject obj = (GameObject)ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_SlaveWorkView);
			if(obj == null){
				Debug.LogError("can not find " + "SlaveWorkView");
				return;
			}
			
			obj.transform.localPosition = new Vector3(0 , 0 , -20);
			SlaveWorkViewScript tmp1 = obj.GetComponent<SlaveWorkViewScript>();
			tmp1.Show(true);
			tmp1.Init(_id);
		}else if(script.type == OptionButtonType.Release){
			// Release sends the request only when the timestamp check in FillItemWithTxtId enabled
			// the button.
			if(script.BAbleClick){
				SlaveController.GetInstance().SendReleaseSlaveMessage(_id);
			}else{
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000565));
			}
		}else if(script.type == OptionButtonType.levy){
			SlaveController.GetInstance().SendCollectionMessage(_id);
		}else if(script.type == OptionButtonType.Ransom){
			Manors manor = CommonData.GetManorsByID(CommonData.CurrentVisibleManorId);
			if(manor != null){
				Houses houseinfo = manor.GetBuildingByID(_id);
				if(houseinfo != null && houseinfo.prison != null){
					SlaveController.GetInstance().GetRansomPrice(houseinfo.prison.conqueredid, _id);
				}
			}
		}else if(script.type == OptionButtonType.Rescue || script.type == OptionButtonType.Revolt){
			DragObject obj = DataManager.GetBuildingByID(_id);
			if(obj != null && obj.houseInfo.prison != null){
				SlaveController.GetInstance().SendBattleMessage(obj.houseInfo.prison, _id);
			}
		}else{
			// Fallback for any button type without its own branch: shows a ConfigWindow with fixed
			// text.
			ConfigWindow.Show("未开发" , null , null , true);
		}
		 
		 NGUITools.SetActive(this.gameObject , false);
		 // The menu hides at once, but OptionOpen is cleared only 0.1 s later through
		 // ViewCloseTag.
		 base.Invoke("ViewCloseTag", 0.1f);
	}
	
	private void ViewCloseTag(){
		StateManager.GetInstance().setState(StateType.OptionOpen , false);
	}
	
	/// <summary>
	/// ConfigWindow callback: sells only on confirmation, but clears OptionOpen and re-enables
	/// touch in both cases.
	/// </summary>
	private void SellBuildingSelet(bool selet){
		if(selet){
			SceneGameController.GetInstance().SendSellBuildingMessage(_id);
		}
		StateManager.GetInstance().setState(StateType.OptionOpen , false);
		TouchControler.isTouchAble = true;
	}
	
}
