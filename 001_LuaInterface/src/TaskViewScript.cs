/*
 * Task window that lists tasks from the server and shows details for the selected one. LGAwake
 * builds the difficulty display, wires the clicks and binds the server replies. init sends a
 * task-list request, and ListSerResultHandler turns the reply into list rows and selects the first
 * row. TaskItemOnClickHandler fills in the name, text, difficulty, reward amounts and reward
 * previews. ItemOnClickHandler opens tooltips for those previews. The handlers share _taskData,
 * _itemData and _nowIndex, and _nowIndex must point at a valid row before any selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TaskViewScript : DNWindow {
	public GameObject DLItem;
	public GameObject Cancel;
	public GameObject ItemList;
	public GameObject Item;
	public UILabel TaskName;
	public UILabel Content;
	public UILabel lbl_gold;
	public UILabel lbl_food;
	public UILabel lbl_money;
	public UILabel lbl_exp;
	public UILabel lbl_heroExp;
	public GameObject go_Gold;
	public GameObject go_Food;
	public GameObject go_Money;
	public GameObject go_Exp;
	public GameObject go_HeroExp;
	public GameObject go_GoToDoTaskBtn;
	public TaskResult tr_taskResult;
	public List<GameObject> m_ItemList;
	private DifficultyLevel dl;
	private int _nowIndex;
	private int m_currentId;
	/// <summary>
	/// The x position for the next visible reward amount. It is reset to -235 on each selection and
	/// moved 110 further for each amount that is shown.
	/// </summary>
	private int startPosition = -235;
	private ArrayList _itemList = new ArrayList();
	private Dictionary<string , int> _listData = new Dictionary<string , int>();
	private List<object> _taskData = new List<object>();
	private List<object> _itemData = new List<object>();

	public override void LGAwake ()
	{
		// A one-row, six-column layout that is passed to CreateLevel for the difficulty display.
		Dictionary<string , int> lvData = new Dictionary<string , int>();
		lvData.Add("row" , 1);
		lvData.Add("cols" , 6);
		lvData.Add("width" , 40);
		lvData.Add("height" , 0);
		lvData.Add("itemwidth" , 33);
		lvData.Add("itemheight" , 32);
		
		// Layout used by PublicViewCreate.AddListView. The "num" entry is set later, for each
		// reply that needs more rows.
		_listData["row"] = 0;
		_listData["cols"] = 1;
		_listData["width"] = 0;
		_listData["height"] = 70;
		_listData["direction"] = 0;
		dl = DifficultyLevel.GetDifficultyLevel();
		dl.selfObject.transform.parent = gameObject.transform;
		dl.selfObject.transform.localPosition = new Vector3(-30, 115, 0);
		dl.selfObject.transform.localScale = new Vector3(1, 1, 1);

		dl.CreateLevel(lvData , DLItem , 0);
		UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
		
		// Six operations are bound, but only the task-list handler has a body.
		Bind(OpManager.OP_TASK_LIST , ListSerResultHandler);
		Bind(OpManager.OP_TASK_REWARD , RewardSerResultHandler);
		Bind(OpManager.OP_TASK_INFO , InfoSerResultHandler);
		Bind(OpManager.OP_TASK_GET , GetSerResultHandler);
		Bind(OpManager.OP_TASK_CANCEL , CancelSerResultHandler);
		Bind(OpManager.OP_TASK_REFRESH , RefreshSerResultHandler);

		// Each reward preview slot sends its clicks to ItemOnClickHandler, which reads the slot's
		// index from its GameObject name.
		for(int i = 0;i < m_ItemList.Count;i++) {
			UIEventListener.Get(m_ItemList[i]).onClick = ItemOnClickHandler;
		}
		UIEventListener.Get(go_GoToDoTaskBtn).onClick = GoToDoOnClickHandler;
	}
	
	private void ListSerResultHandler(int receiveOP , Dictionary<string , object> msg) {
		WaitingView.Close();
		if(msg.ContainsKey("tasks")) {
			_taskData = msg["tasks"] as List<object>;
			int size = _taskData.Count;
			GameObject mainMenuObject = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
			MainMenuViewScript mainMenu = mainMenuObject.GetComponent<MainMenuViewScript>();
			// Rows are only added when the reply has more tasks than there are rows. With 3 rows
			// and 5 tasks, num is 2. Rows beyond the task count are hidden below, so rows are
			// reused across replies.
			if(size > _itemList.Count) {
				_listData["num"] = size - _itemList.Count;
				_itemList = PublicViewCreate.AddListView(_listData , ItemList , Item , _itemList);
			}
			for(int i = 0;i < _itemList.Count;i++) {
				GameObject obj = _itemList[i] as GameObject;
				if(i < size) {
					NGUITools.SetActive(obj , true);
					Dictionary<string , object> taskInfo = _taskData[i] as Dictionary<string , object>;
					UIEventListener.Get(obj).onClick = TaskItemOnClickHandler;
					TaskItemScript script = obj.GetComponent<TaskItemScript>();
					script.name.text = taskInfo["taskname"].ToString();
					script.dic_taskInfo = taskInfo;
					script.index = i;
					script.id = GetSafeIntValue(taskInfo , "id");
				} else {
					NGUITools.SetActive(obj , false);
				}
			}
			if(size > 0) {
				// Keeps _nowIndex inside the current task count, because the click handler first
				// reads that row to clear its highlight. The first row is then always the one
				// selected.
				if(_nowIndex >= size) {
					_nowIndex = 0;
				}
				TaskItemOnClickHandler(_itemList[0] as GameObject);
			}
		}
	}

	private void TaskItemOnClickHandler(GameObject target) {
		//取消之前选中状态的底框
		GameObject preObject = _itemList[_nowIndex] as GameObject;
		TaskItemScript preScript = preObject.GetComponent<TaskItemScript>();
		preScript.bg.spriteName = SpriteName.Help_HelpItemUnSelIcon;
		preScript.spr_Select.spriteName = SpriteName.Activity_StarHuiIcon;

		//显示当前选中物品详细信息
		TaskItemScript script = target.GetComponent<TaskItemScript>();
		script.bg.spriteName = SpriteName.Help_HelpItemSelIcon;
		script.spr_Select.spriteName = SpriteName.Activity_StarHuangIcon;
		// m_currentId only changes when the go-to button is shown, so the button always acts on a
		// task that needs a result.
		if (tr_taskResult.IsNeedResult(script.id))
		{
			NGUITools.SetActive(go_GoToDoTaskBtn, true);
			m_currentId = script.id;
		}
		else
		{
			NGUITools.SetActive(go_GoToDoTaskBtn, false);
		}

		_nowIndex = script.index;
		Dictionary<string , object> taskInfo = _taskData[_nowIndex] as Dictionary<string , object>;
		TaskName.text = taskInfo["taskname"].ToString();
		Content.text = taskInfo["taskexplain"].ToString();
		// The cast unboxes the value, so "taskstar" must hold a boxed int.
		dl.UpdateLevel((int)taskInfo["taskstar"]);
		List<object> rewardData = taskInfo["reward"] as List<object>;
		// The reward list is read in the order gold, food, money, exp and hero exp. The amounts
		// are only updated when the list has at least five entries.
		if (rewardData.Count > 4)
		{
			startPosition = -235;
			SetRewardItemPosi(go_Gold, lbl_gold, (int)rewardData[0]);
			SetRewardItemPosi(go_Food, lbl_food, (int)rewardData[1]);
			SetRewardItemPosi(go_Money, lbl_money, (int)rewardData[2]);
			SetRewardItemPosi(go_Exp, lbl_exp, (int)rewardData[3]);
			SetRewardItemPosi(go_HeroExp, lbl_heroExp, (int)rewardData[4]);
		}

		//设置预览物品
		_itemData.Clear();
		if (taskInfo.ContainsKey("equipment"))
		{
			List<object> eqList = taskInfo["equipment"] as List<object>;
			foreach (Dictionary<string , object> e in eqList)
			{
				e["type"] = 0;
				_itemData.Add(e);
			}
		}
		if (taskInfo.ContainsKey("soldier"))
		{
			List<object> solList = taskInfo["soldier"] as List<object>;
			foreach (Dictionary<string , object> s in solList)
			{
				s["type"] = 1;
				_itemData.Add(s);
			}
		}
		if (taskInfo.ContainsKey("item"))
		{
			List<object> itemList = taskInfo["item"] as List<object>;
			foreach (Dictionary<string, object> i in itemList)
			{
				i["type"] = 2;
				_itemData.Add(i);
			}
		}
		// Only the first _itemData.Count slots are shown. Entries beyond the number of slots are
		// not displayed.
		for (int i = 0; i < m_ItemList.Count; i++)
		{
			if (i < _itemData.Count)
			{
				RewardItem ri = m_ItemList[i].GetComponent<RewardItem>();
				if (ri != null)
				{
					ri.init(_itemData[i] as Dictionary<string, object>);
				}
				NGUITools.SetActive(m_ItemList[i], true);
			}
			else
			{
				NGUITools.SetActive(m_ItemList[i], false);
			}
		}
	}

	/// <summary>
	/// Shows a reward amount only if it is positive, and packs the shown amounts from left to
	/// right. Gold 100, food 0, money 50 puts gold at -235, hides food and puts money at -125.
	/// </summary>
	private void SetRewardItemPosi(GameObject go, UILabel label, int num)
	{
		if (num > 0)
		{
			label.text = num.ToString();
			go.transform.localPosition = new Vector3(startPosition, go.transform.localPosition.y, go.transform.localPosition.z);
			startPosition += 110;
			NGUITools.SetActive(go, true);
		}
		else
		{
			NGUITools.SetActive(go, false);
		}
	}

	private void ItemOnClickHandler(GameObject target)
	{
		// Slot names must be numbers, or int.Parse throws. A slot whose index is not below
		// _itemData.Count does nothing.
		int index = int.Parse(target.name);
		if (index < _itemData.Count)
		{
			RewardItem ri = target.GetComponent<RewardItem>();
			Dictionary<string, string> tipInfo = new Dictionary<string, string>();
			switch (ri.type)
			{
			case RewardItem.ItemType.Equip:
				tipInfo["name"] = PackageItem.GetNameByItemID(ri.equipmentID);
				tipInfo["itemid"] = ri.equipmentID.ToString();
				tipInfo["description"] = PackageItem.GetDescriptionByItemID(ri.equipmentID);
				
				string tmpProperty = string.Empty;
				// The property text is only set when effectBase is present, and effects are only
				// added in that case.
				if (ri.effectBase != null)
				{
					foreach (string s in ri.effectBase)
					{
						tmpProperty += s + "\n";
					}
					if (ri.effects != null)
					{
						foreach (string s in ri.effects)
						{
							tmpProperty += s + "\n";
						}
					}
					tipInfo["property"] = tmpProperty;
					
				}
				tmpProperty = LanguageManager.GetInstance().Get((2000208)) + IconHelper.GetProByItemID(ri.equipmentID.ToString())+"\n";
				Debug.Log(ri.equipmentID.ToString());
				// Characters 1 and 2 of the equipment ID follow the 2000203 text, with "00" shown
				// as "0". An ID of 1051234 gives "05". The ID needs at least three digits for
				// Substring to succeed.
				string subStr = ri.equipmentID.ToString().Substring(1, 2);
				tmpProperty += LanguageManager.GetInstance().Get((2000203)) + (subStr == "00" ? "0" : subStr) +"\n";
				tipInfo["info"] = tmpProperty;
				
				Vector3 equipPosi = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y + 40, -180);
				TipViewScript.GetInstance().ShowView(tipInfo, true, equipPosi);				
				break;
			case RewardItem.ItemType.Solider:
				tipInfo["name"] = ri.soldierName;
				tipInfo["description"] = ri.soldierDepict;
				tipInfo["property"] = LanguageManager.GetInstance().Get((1000182)) + ri.soldierNum;
				Vector3 solPosi = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y - 100, -180);
				TipViewScript.GetInstance().ShowView(tipInfo, false, solPosi);
				break;
			case RewardItem.ItemType.Item:
				tipInfo["name"] = PackageItem.GetNameByItemID(ri.itemID);
				tipInfo["itemid"] = ri.itemID.ToString();
				tipInfo["description"] = PackageItem.GetDescriptionByItemID(ri.itemID);
				
				Vector3 itemPosi = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y - 100, -180);
				TipViewScript.GetInstance().ShowView(tipInfo, false, itemPosi);
				break;
				
			default:
				break;
			}
		}
		

	}

	
	private void RewardSerResultHandler(int receiveOP , Dictionary<string , object> msg) {
		
	}

	private void InfoSerResultHandler(int receiveOP , Dictionary<string , object> msg) {
		
	}
	
	private void GetSerResultHandler(int receiveOP , Dictionary<string , object> msg) {
		
	}
	
	private void CancelSerResultHandler(int receiveOP , Dictionary<string , object> msg) {
	}
	
	private void RefreshSerResultHandler(int receiveOP , Dictionary<string , object> msg) {
		
	}

	/// <summary>
	/// Asks for tab 1 of the current manor's tasks. The reply is handled by ListSerResultHandler.
	/// </summary>
	public void init() {
		Dictionary<string , object> msg = new Dictionary<string , object>();
		msg["tab"] = 1;
		msg["manorid"] = CommonData.CurrentManorId;

		SendOP(OpManager.OP_TASK_LIST , msg , true);
	}

	private void CancelOnClickHandler(GameObject target) {
		Show(false);
	}
	
	public override void Show(bool bopen) {
		base.Show(bopen);
	}

	private void GoToDoOnClickHandler(GameObject target)
	{
		// The window closes and touch is turned off only when tr_taskResult.Result returns true
		// for the stored task id.
		if(tr_taskResult.Result(m_currentId)){
			Show(false);
			TouchControler.isTouchAble = false;
		}
	}
}
