/*
 * Shows a building upgrade dialog. init fills the labels from cached house data, then asks the
 * server for upgrade info with confirm set to 0. Clicking the upgrade button sends the same
 * operation with confirm set to 1. Both replies reach the one handler bound in LGAwake, which uses
 * isUpgradeButtonClick to tell a confirmed upgrade from an info query. A confirmed success stamps
 * the building's end time, sets its status to 1 and closes the dialog. Any reply carrying an
 * effect list refreshes the pooled effect rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildingUpViewScript : DNWindow
{	
	public override void LGAwake()
	{
		// These layout keys are passed to PublicViewCreate.AddListView when effect rows are
		// created, and the handler adds num before each call.
		_listData["row"] = 0;
		_listData["cols"] = 1;
		_listData["width"] = 0;
		_listData["height"] = 70;
		_listData["direction"] = 0;
		UIEventListener.Get(this.UpBtn).onClick = new UIEventListener.VoidDelegate(this.UpBtnOnClickHandler);
		UIEventListener.Get(this.Cancel).onClick = new UIEventListener.VoidDelegate(this.CancelOnClickHandler);
		this.Bind(OpManager.OP_MANORS_BUILDING_UPGRADE, new SocketEventManager.RecvMsgEventHandler(this.UpServerResultHandler));
	}

	/// <summary>
	/// hid is the building id sent to the server, while houseid only picks the row style for
	/// effects in the handler.
	/// </summary>
	public void init(int hid,int houseid)
	{
		Dictionary<string,object> dic=new Dictionary<string,object>();
		dic["manorid"]=CommonData.CurrentManorId;
		dic["houseid"]=hid;
		_hid=hid;
		_houseId = houseid;
		Houses houses = CommonData.GetManorsByID(CommonData.CurrentManorId).GetBuildingByID(_hid);
		if (houses != null) {
			Debug.LogWarning(houses.houselv);
			this.spr_ArchIcon.spriteName = IconHelper.GetArchitectureIconById(houses.housetype, houses.houselv, this.spr_ArchIcon.atlas);
			// Text ids are built from the house type: housetype 5 gives 3100000 + 500 + 1 =
			// 3100501 for the name and 3100502 for the description.
			int num = 3100000 + houses.housetype * 100 + 1;
			this.m_lbllvAndName.text = "LV" + houses.houselv + "  " + LanguageManager.GetInstance().Get(num);
			this.m_lbldes.text = LanguageManager.GetInstance().Get(num + 1);
			// When the building can't be upgraded, the button is hidden and the server's reason is
			// shown in red.
			if (!houses.canbeupdate) {
				NGUITools.SetActive (this.UpBtn, false);
				this.m_lblupdateDes.text = houses.reason;
				this.m_lblupdateDes.color = Color.red;
			} else {
				this.m_lblupdateDes.color = new Color32 (68, 51, 32, 255);
				NGUITools.SetActive (this.UpBtn, true);
				this.m_lblupdateDes.text = string.Format (LanguageManager.GetInstance ().Get (1000015), houses.houselv + 1);
			}
			// upgraderequire is read as gold, food and time at indices 0, 1 and 2. With fewer than
			// three entries, the cost labels keep their previous text.
			if (houses.upgraderequire.Count > 2) {
				this.m_lblrequireGold.text = houses.upgraderequire [0].ToString ();
				this.m_lblrequirefood.text = houses.upgraderequire [1].ToString ();
				this.m_lblrequireTime.text = MathCal.GetTime (houses.upgraderequire [2]);
				Manors currentManor = CommonData.GetCurrentManor ();
				if (currentManor.food < houses.upgraderequire [1]) {
					this.m_lblrequirefood.color = Color.red;
				} else {
					this.m_lblrequirefood.color = new Color32 (68, 51, 32, 255);
				}
				if (currentManor.gold < houses.upgraderequire [0]) {
					this.m_lblrequireGold.color = Color.red;
				} else {
					this.m_lblrequireGold.color = new Color32 (68, 51, 32, 255);
				}
			}
		}
		this.GetUpInfo ();
		// With the flag false, a successful reply skips the building update branch.
		this.isUpgradeButtonClick = false;
	}

	private void UpBtnOnClickHandler(GameObject target)
	{
		Dictionary<string,object> dic=new Dictionary<string,object>();
		dic["id"]=_hid;
		dic["confirm"]=1;
		SendOP(OpManager.OP_MANORS_BUILDING_UPGRADE, dic);
		this.isUpgradeButtonClick = true;
	}

	private void GetUpInfo()
	{
		Dictionary<string,object> dic=new Dictionary<string,object>();
		dic["id"]=_hid;
		dic["confirm"]=0;
		SendOP(OpManager.OP_MANORS_BUILDING_UPGRADE, dic);
	}

	private void UpServerResultHandler(int receiveOP, Dictionary<string, object> msg)
	{
		if (msg.ContainsKey("ret")) {
			int safeIntValue = this.GetSafeIntValue (msg, "ret");
			if (safeIntValue == 0) {
				// Only a reply handled after the upgrade click updates the building, so a
				// successful info query passes through here untouched.
				if (isUpgradeButtonClick && msg.ContainsKey ("id")) {
					DragObject buildingByID = DataManager.GetBuildingByID (this.GetSafeIntValue (msg, "id"));
					if (buildingByID != null) {
						// etime is converted from a timestamp into the building's end time, and
						// status 1 is set on its local house info.
						buildingByID.endTime = msg ["etime"].ToString ().ConvertTimestampToDateTime ();
						buildingByID.houseInfo.status = 1;
						SceneGameController.GetInstance ().UpdateBuildingInfo (this.GetSafeIntValue (msg, "id"));
						this.CancelOnClickHandler (base.gameObject);
						this.isUpgradeButtonClick = false;
						SceneGameController.GetInstance ().UpdateBuildingInfo (this.GetSafeIntValue (msg, "id"));
					}
				}
			}
		}
		if (msg.ContainsKey("effect"))
		{
			List<object> list = msg["effect"] as List<object>;
			int count = list.Count;
			// Rows are added only when there are more effects than rows: 3 rows and 5 effects add
			// num = 2. Extra rows are hidden, not destroyed.
			if (count > this._itemList.Count)
			{
				this._listData["num"] = count - this._itemList.Count;
				this._itemList = PublicViewCreate.AddListView(this._listData, this.ItemList, this.Item, this._itemList);
			}
			int i = 0;
			while (i < this._itemList.Count)
			{
				GameObject gameObject = this._itemList[i] as GameObject;
				if (i < count)
				{
					NGUITools.SetActive(gameObject, true);
					Dictionary<string, object> dictionary = list[i] as Dictionary<string, object>;
					PublicItem2Script component = gameObject.GetComponent<PublicItem2Script>();
					// Integer division drops the last two digits, so 21005 / 100 = 210 takes the
					// false flag, as does any id from 20000 to 20099.
					if (_houseId/100 ==210 || _houseId/100 ==200)
					{
						component.UpdateData(this.GetSafeStringValue(dictionary, "desc"), this.GetSafeIntValue(dictionary, "icon"), false);
					}
					else
					{
						component.UpdateData(this.GetSafeStringValue(dictionary, "desc"), this.GetSafeIntValue(dictionary, "icon"), true);
					}
				}
				else
				{
					NGUITools.SetActive(gameObject, false);
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Closing also clears the OptionOpen state, and the successful upgrade path calls this too.
	/// </summary>
	private void CancelOnClickHandler(GameObject target)
	{
		this.Show(false);
		StateManager.GetInstance().setState(StateType.OptionOpen, false);
	}

	public GameObject Cancel;

	public GameObject UpBtn;

	private int _hid;
	private int _houseId;
	public GameObject Lv;
	
	public GameObject ItemList;
	
	public GameObject Item;
	public List<GameObject> m_CostItemList;
	private ArrayList _EffectItemList;
	private bool isUpgradeButtonClick;
	public UILabel m_lbllvAndName;
	public UILabel m_lbldes;
	public UILabel m_lblupdateDes;
	public UILabel m_lblrequireGold;
	public UILabel m_lblrequirefood;
	public UILabel m_lblrequireTime;
	public UISprite spr_ArchIcon;
	
	private ArrayList _itemList = new ArrayList();
	
	private Dictionary<string, int> _listData = new Dictionary<string, int>();
}
