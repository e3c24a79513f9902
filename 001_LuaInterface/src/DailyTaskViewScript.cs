/*
 * Runs the daily task window. Init shows the window and asks the server for the task list and for
 * the reward record of type 0. The bound handlers fill the task rows and, from the record's
 * points, light progress segments and tint the five reward boxes. Clicking a box shows a tip,
 * claims it, or reports it as taken, depending on its state. The refresh button starts a two-step
 * exchange: a request with confirm 0, then a cost dialog whose OK sends confirm 1.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class DailyTaskViewScript : DNWindow
{
	public GameObject go_Close;
	
	//进度条
	public GameObject go_FillProgress;
	/// <summary>
	/// Fetched from the ListUpdateHelper on go_FillProgress on first access and cached; its order
	/// decides which segment each index in SetDailyListVisible lights.
	/// </summary>
	private List<GameObject> m_DailyProgressList;
	public List<GameObject> DailyProgressList {
		get {
			if (m_DailyProgressList == null) {
				m_DailyProgressList = go_FillProgress.GetComponent<ListUpdateHelper> ().listGameObject;
			}
			return m_DailyProgressList;
		}
	}
	
	//图标
	public GameObject go_ProgressIcon;
	/// <summary>
	/// Cached the same way; each entry must be named "Icon1" to "Icon5" for clicks to be routed,
	/// and position i is paired with RewardStateList[i].
	/// </summary>
	private List<GameObject> m_DailyIconList;
	public List<GameObject> DailyIconList {
		get {
			if (m_DailyIconList == null) {
				m_DailyIconList = go_ProgressIcon.GetComponent<ListUpdateHelper> ().listGameObject;
			}
			return m_DailyIconList;
		}
	}
	
	public UILabel DailyLabel;
	public List<GameObject>list_TaskItem;
	/// <summary>
	/// Null until the first successful reward query; box clicks do nothing while it is null.
	/// </summary>
	public DailyTaskRewardScript dtrs_DailyReward;
	
	public GameObject go_Refresh;
	public GameObject pre_ConfigWindow;
	/// <summary>
	/// Created from pre_ConfigWindow on the first reply that carries "value", and reused
	/// afterwards.
	/// </summary>
	private GameObject configWindow;
	
	public override void LGAwake ()
	{
		
		UIEventListener.Get (go_Close).onClick = closeBtnOnClick;
		
		UIEventListener.Get(go_Refresh).onClick = RefreshBtnOnClick;
		
		Bind (OpManager.OP_DAYTASK_QUERY, DTQuerySerRetHandler);
		Bind (OpManager.OP_DAYREWARD_QUERY, DRQuerySerRetHandler);
		Bind (OpManager.OP_DAYREWARD_GET, RewardSerRetHandler);
		Bind (OpManager.OP_DAYREWARD_REFRESH, DailyRefreshSerRetHandler);
		
		// Reading DailyIconList here triggers the lazy lookup, so go_ProgressIcon must be assigned
		// before this runs.
		foreach (GameObject item in DailyIconList) {
			UIEventListener.Get (item).onClick = DailyRewardItem_OnClick;
		}
	}
	

	
	void DailyRewardItem_OnClick (GameObject go)
	{
		if (dtrs_DailyReward != null) {
			switch (go.name) {
			case "Icon1":
				// The field is passed by ref, so a claim writes state 2 straight into the record.
				SetSignRewardItem (ref dtrs_DailyReward.Reward1State, 1, go);
				break;
			case "Icon2":
				SetSignRewardItem (ref dtrs_DailyReward.Reward2State, 2, go);
				break;
			case "Icon3":
				SetSignRewardItem (ref dtrs_DailyReward.Reward3State, 3, go);
				break;
			case "Icon4":
				SetSignRewardItem (ref dtrs_DailyReward.Reward4State, 4, go);
				break;
			case "Icon5":
				SetSignRewardItem (ref dtrs_DailyReward.Reward5State, 5, go);
				break;
			default:
				break;
			}
			
		}
	}
	
	void SetSignRewardItem (ref int state, int index, GameObject go)
	{
		switch (state) {
		case 0:
			Dictionary<string,string> dic=new Dictionary<string, string>();
			dic["name"]=LanguageManager.GetInstance().Get(1000328);
			// Box n reads itemDescription entry n-1, so the record must carry at least n entries.
			dic["description"]=LanguageManager.GetInstance().Get(1000381)+dtrs_DailyReward.itemDescription[index-1].ToString();
			// Boxes 1 to 4 map to columns 0 to 3 and box 5 falls back to -1. For example, box 3
			// gives newIndex 2 and x = -30 + 2*80 = 130, while box 5 gives x = -110.
			int newIndex=index > 4 ? -1 : index - 1;
			Vector3 pos = new Vector3 (-30 + newIndex * 80, -108, -180);
			TipViewScript.GetInstance ().ShowView (dic, false, pos);
			break;
		case 1:
			// The sprite and state change before any server reply arrives.
			go.GetComponent<UISprite> ().spriteName = "baoxiang dakai";
			state = 2;
			Dictionary<string, object> dic1 = new Dictionary<string, object> ();
			dic1 ["type"] = 0;
			dic1 ["boxid"] = index;
			SendOP (OpManager.OP_DAYREWARD_GET, dic1);
			break;
		case 2:
			ErrorMsgManager.AddErrmsg (LanguageManager.GetInstance ().Get (1000152));
			break;
		default:
			break;
		}
	}
	
	public void Init ()
	{
		Show (true);
		GetTaskList ();

		Dictionary<string, object> dic = new Dictionary<string, object> ();
		dic ["type"] = 0;
		SendOP (OpManager.OP_DAYREWARD_QUERY, dic);
	}
	
	void GetTaskList ()
	{
		Dictionary<string, object> dic = new Dictionary<string, object> ();
		SendOP (OpManager.OP_DAYTASK_QUERY, dic);
	}
	
	public override void Show (bool b_show)
	{
		if (b_show) {
			base.Show (true);
		} else {
			base.Show (false);
		}
	}
	
	void closeBtnOnClick (GameObject go)
	{
		this.Show (false);
	}
	
	/// <summary>
	/// Fills the task rows in list order. Each list element is cast to a dictionary by the foreach,
	/// tasks beyond the number of rows are skipped, and rows beyond the number of tasks keep their
	/// old content.
	/// </summary>
	private void DTQuerySerRetHandler (int receiveOP, Dictionary<string, object> msg)
	{
		//msg["ret"]  结果码 0表示成功
		if ((int)msg ["ret"] == 0) {
			List<object> list = GetSafeListValue (msg, "playerdaytask");
			
			if (list.Count > 0) {
				int dtIndex = 0;
				foreach (Dictionary<string, object> task in list) {
					if (dtIndex < list_TaskItem.Count) {
						DailyTaskItemScript dt = list_TaskItem [dtIndex].GetComponent<DailyTaskItemScript> ();
						dt.UpdateData (task);
						dtIndex++;
					}

				}
			}
		}
	}

	private void DRQuerySerRetHandler (int receiveOP, Dictionary<string, object> msg)
	{
		// "ret" is unboxed as int, so the reply must carry an int under that key.
		if ((int)msg ["ret"] == 0) {
			List<object> signListMap = GetSafeListValue (msg, "playerdayreward");
			
			if (signListMap != null && signListMap.Count > 0) {
				// Only the first record in the list is used.
				dtrs_DailyReward = new DailyTaskRewardScript (signListMap [0] as Dictionary<string, object>);
				SetDailyListProgress ();
			}
		}
	}
	
	void SetDailyListProgress ()
	{
		DailyLabel.text = string.Format (LanguageManager.GetInstance ().Get (1000149), dtrs_DailyReward.Integral);
		// The thresholds 60, 120, 180, 300 and 500 pick the last segment to light. For example,
		// 150 points gives index 1, lighting segments 0 and 1, while under 60 gives -1 and lights
		// none.
		if (dtrs_DailyReward.Integral < 60) {
			SetDailyListVisible (-1);
		} else if (dtrs_DailyReward.Integral >= 60 && dtrs_DailyReward.Integral < 120) {
			SetDailyListVisible (0);
		} else if (dtrs_DailyReward.Integral >= 120 && dtrs_DailyReward.Integral < 180) {
			SetDailyListVisible (1);
		} else if (dtrs_DailyReward.Integral >= 180 && dtrs_DailyReward.Integral < 300) {
			SetDailyListVisible (2);
		} else if (dtrs_DailyReward.Integral >= 300 && dtrs_DailyReward.Integral < 500) {
			SetDailyListVisible (3);
		} else if (dtrs_DailyReward.Integral >= 500) {
			SetDailyListVisible (4);
		}
	}
	
	void SetDailyListVisible (int index)
	{
		// Segments 0 to index are shown and the rest hidden, so index -1 hides every segment.
		for (int i = 0; i <= index; i++) {
			NGUITools.SetActive (DailyProgressList [i], true);
		}
		for (int i = index + 1; i < DailyProgressList.Count; i++) {
			NGUITools.SetActive (DailyProgressList [i], false);
		}
		for (int i = 0; i < DailyIconList.Count; i++) {
			UISprite spr = DailyIconList [i].GetComponent<UISprite> ();
			// Reads the state copies in RewardStateList, which has five entries, so there can be
			// no more than five icons; states outside 0 to 2 leave the sprite unchanged.
			switch (dtrs_DailyReward.RewardStateList [i]) {
			case 0:
				spr.spriteName = "baoxiang";
				spr.color=Color.grey;
				break;
			case 1:
				spr.spriteName = "baoxiang";
				spr.color=Color.white;
				break;
			case 2:
				spr.spriteName = "baoxiang dakai";
				spr.color=Color.white;
				break;
			default:
				break;
			}
		}
	}
	
	private void RewardSerRetHandler (int receiveOP, Dictionary<string, object> msg)
	{
		if ((int)msg ["ret"] == 0) {
			//新奖励道具id
			int itemID = GetSafeIntValue (msg, "itemid");
			//道具名称
			string name = PackageItem.GetNameByItemID (itemID);
			//道具描述
			string description = PackageItem.GetDescriptionByItemID (itemID);
			//新获得的签到项，描述
			string itemDescription = GetSafeStringValue (msg, "itemdescription");
			
			ErrorMsgManager.AddErrmsg (itemDescription);
		}
	}
	
	void RefreshBtnOnClick(GameObject go)
	{
		Dictionary<string,object>dic=new Dictionary<string, object>();
		dic["confirm"]=0;
		SendOP(OpManager.OP_DAYREWARD_REFRESH,dic);
	}
	
	void DailyRefreshSerRetHandler(int receiveOP,Dictionary<string,object>msg)
	{
		if((int)msg["ret"]==0)
		{
			// A reply with "value" fills the cost dialog; a reply without it reloads the task
			// list.
			if(msg.ContainsKey("value"))
			{
				int value=GetSafeIntValue(msg,"value");
				if(configWindow==null)
				{
					configWindow=NGUITools.AddChild(this.gameObject,pre_ConfigWindow);
					configWindow.transform.localPosition=new Vector3(0,0,-120);
				}
			
				ShopConfigWindowScript sc=configWindow.GetComponent<ShopConfigWindowScript>();
				// The OK handler is attached only once, while the close handler is reassigned on
				// each reply.
				if(sc.OnSelectOKHandler==null)
				{
					sc.OnSelectOKHandler=ConfirmOnClickHandler;
				}
				
				sc.OnCloseHandler=ConfigWindowCloseHandler;
				// The count is fixed at 1 and input is disabled, so the dialog shows only the cost
				// taken from "value".
				int count=1;
				int cost=GetSafeIntValue(msg,"value");
				sc.lab_Title.text=LanguageManager.GetInstance().Get(1000358);
				sc.lab_Count.text=count.ToString();
				sc.lab_Cost.text=cost.ToString();
				sc.go_Input.GetComponent<UIInput>().enabled=false;
				sc.InputEnable(false);
				sc.spr_Icon.spriteName=SpriteName.ShopConfig_InGoldIcon;
				sc.ShowRefresh(true);
			}
			else
			{
				GetTaskList();
			}
		}
		
	}
	
	/// <summary>
	/// Sends confirm 1, whose reply DailyRefreshSerRetHandler handles, then hides the dialog and
	/// turns touch input off.
	/// </summary>
	private void ConfirmOnClickHandler (int count)
	{
		Dictionary<string, object> dic = new Dictionary<string, object> ();
		dic ["confirm"] = 1;
		SendOP (OpManager.OP_DAYREWARD_REFRESH, dic);
		
		configWindow.GetComponent<ShopConfigWindowScript> ().Show (false);
		
		TouchControler.isTouchAble = false;
		
	}
	
	private void ConfigWindowCloseHandler ()
	{
		TouchControler.isTouchAble = false;
	}
}
