/*
 * Runs the sign-in reward window, the same pattern as the daily task window, on the reward record
 * of type 1. Init shows the window, queries the record and sends a sign request. The query reply
 * sets the points label, lights one progress segment per point and sets each box's sprite. Drawing
 * a box whose state is 1 also writes its description into lab_Get and claims it through the click
 * path, with no tap needed.
 */
using UnityEngine;
using System.Collections.Generic;

public class SignRewardViewScript : DNWindow
{
	public enum TaskType
	{
		Daily ,
		Sign
	}
	
	public enum ItemIndex
	{
		first = 1,	
		second,
		third,
		fourth,
		fifth
	}
	
	public enum SignProgress
	{
		first = 1,
		second,
		third,
		fourth,
		fifth
	}
	
	public GameObject go_Close;
	
	//进度条
	public GameObject go_FillProgress;
	private List<GameObject> m_SignProgressList;
	public List<GameObject> SignProgressList {
		get {
			if (m_SignProgressList == null) {
				m_SignProgressList = go_FillProgress.GetComponent<ListUpdateHelper> ().listGameObject;
			}
			return m_SignProgressList;
		}
	}
	
	//图标
	public GameObject go_ProgressIcon;
	private List<GameObject> m_SignIconList;
	public List<GameObject> SignIconList {
		get {
			if (m_SignIconList == null) {
				m_SignIconList = go_ProgressIcon.GetComponent<ListUpdateHelper> ().listGameObject;
			}
			return m_SignIconList;
		}
	}
	
	//每周奖励
	public UILabel SignLabel;
	
	//签到奖励实例
	public DailyTaskRewardScript dtrs_SignReward;
	
	//获得签到项目文本
	public UILabel lab_Get;
	
	public override void LGAwake ()
	{
		
		UIEventListener.Get (go_Close).onClick = closeBtnOnClick;
		Bind (OpManager.OP_DAYREWARD_QUERY, DRQuerySerRetHandler);
		Bind (OpManager.OP_DAYREWARD_GET, RewardSerRetHandler);
		
		// Icons must be named "Icon1" to "Icon5" for SignRewardItem_OnClick to route them.
		foreach (GameObject item in SignIconList) {
			UIEventListener.Get (item).onClick = SignRewardItem_OnClick;
		}

	}
	
	
	void SignRewardItem_OnClick (GameObject go)
	{
		if (dtrs_SignReward != null) {
			switch (go.name) {
			case "Icon1":
				// Passing by ref writes the new state into the record field itself.
				SetSignRewardItem (ref dtrs_SignReward.Reward1State, 1, go);
				break;
			case "Icon2":
				SetSignRewardItem (ref dtrs_SignReward.Reward2State, 2, go);
				break;
			case "Icon3":
				SetSignRewardItem (ref dtrs_SignReward.Reward3State, 3, go);
				break;
			case "Icon4":
				SetSignRewardItem (ref dtrs_SignReward.Reward4State, 4, go);
				break;
			case "Icon5":
				SetSignRewardItem (ref dtrs_SignReward.Reward5State, 5, go);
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
			Dictionary<string,string>dic=new Dictionary<string, string>();
			dic["name"]=LanguageManager.GetInstance().Get(1000328);
			dic["description"]=LanguageManager.GetInstance().Get(1000381)+dtrs_SignReward.itemDescription[index-1].ToString();
			// x = newIndex * 80, so box 2 gives 80 and box 5 gives -80; y stays at -70.
			int newIndex=index > 4 ? -1 : index - 1;
			Vector3 pos = new Vector3 ( newIndex * 80, -70, -180);
			TipViewScript.GetInstance ().ShowView (dic, false, pos);
			break;
		case 1:
			go.GetComponent<UISprite> ().spriteName = "SignRewardOpen";
			state = 2;
			Dictionary<string, object> dic1 = new Dictionary<string, object> ();
			// Type 1 matches the query sent in Init; the daily window sends 0 here.
			dic1 ["type"] = 1;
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
		
		Dictionary<string, object> dic = new Dictionary<string, object> ();
		dic ["type"] = 1;
		SendOP (OpManager.OP_DAYREWARD_QUERY,dic);
		
		dic = new Dictionary<string, object> ();
		SendOP (OpManager.OP_DAYREWARD_SIGN, dic);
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
		Show (false);
		
		// Touch input is turned back on only when m_OpenWinList is empty.
		if (m_OpenWinList.Count > 0) {
			TouchControler.isTouchAble = false;
		} else {
			TouchControler.isTouchAble = true;
		}
	}
	

	
	private void DRQuerySerRetHandler (int receiveOP, Dictionary<string, object> msg)
	{
		if ((int)msg ["ret"] == 0) {
			List<object> signListMap = GetSafeListValue (msg, "playerdayreward");
			if (signListMap != null) {
				// Only the first record in the list is read.
				dtrs_SignReward = new DailyTaskRewardScript (signListMap [0] as Dictionary<string, object>);
				SetSignListProgress ();
			}
		}
	}
	
	/// <summary>
	/// 设置每周签到的状态，今日积分
	/// </summary>
	void SetSignListProgress ()
	{
		SignLabel.text = string.Format (LanguageManager.GetInstance ().Get (1000150), dtrs_SignReward.Integral);
		
		// Each point lights one more segment: 2 points light segments 0 and 1, and 5 or more light
		// all five.
		int sign = dtrs_SignReward.Integral;
		if (sign < 1) {
			SetSignListVisible (-1);
		} else if (sign >= 1 && sign < 2) {
			SetSignListVisible (0);
		} else if (sign >= 2 && sign < 3) {
			SetSignListVisible (1);
		} else if (sign >= 3 && sign < 4) {
			SetSignListVisible (2);
		} else if (sign >= 4 && sign < 5) {
			SetSignListVisible (3);
		} else if (sign >= 5) {
			SetSignListVisible (4);
		}
	}
	/// <summary>
	/// 设置白色进度条的显示范围
	/// </summary>
	void SetSignListVisible (int index)
	{
		for (int i = 0; i <= index; i++) {
			NGUITools.SetActive (SignProgressList [i], true);
		}
		for (int i = index + 1; i < SignProgressList.Count; i++) {
			NGUITools.SetActive (SignProgressList [i], false);
		}
		//设置icon状态
		for (int i = 0; i < SignIconList.Count; i++) {
			UISprite spr = SignIconList [i].GetComponent<UISprite> ();
			switch (dtrs_SignReward.RewardStateList [i]) {
			case 0:
				spr.spriteName = "SignRewardClose";
				spr.color=Color.grey;
				break;
			case 1:
				spr.spriteName = "SignRewardClose";
				spr.color=Color.white;
				// With more than one box in state 1, the label ends up with the description of the
				// last one drawn.
				lab_Get.text = string.Format (LanguageManager.GetInstance ().Get (1000379), dtrs_SignReward.itemDescription [i].ToString ());
				// Routed by name, so SignIconList[i] must be named "Icon" followed by i+1. The
				// click sees state 1, swaps to the open sprite, sets the field to 2 and sends the
				// claim, while RewardStateList keeps 1.
				SignRewardItem_OnClick(SignIconList[i]);
				break;
			case 2:
				spr.spriteName = "SignRewardOpen";
				spr.color=Color.white;
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Posts the reply's item description; the box was already marked open when the claim was sent.
	/// </summary>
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
}
