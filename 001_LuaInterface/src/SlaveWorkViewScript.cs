/*
 * Shows the work options for one manor house and starts a job. Init stores the house id and
 * requests the building info. The reply fills the SlaveWorkItemScript slots in list order and
 * prints each work time. Clicking a slot sends a work request carrying its position. A successful
 * reply closes the window and sets the returned building's status to 3 and its end time.
 */
using UnityEngine;

using System.Collections.Generic;
public class SlaveWorkViewScript : DNWindow
{
	public List<SlaveWorkItemScript> slaveItems;
	
	public GameObject go_CloseButton;
	
	/// <summary>
	/// Set by Init and read by slot clicks, so Init must run before a slot is clicked.
	/// </summary>
	private int m_CurrentHouseID;
	
	public override void LGAwake ()
	{
		base.LGAwake ();
		
		Bind (OpManager.OP_MANORS_BUILDING_INFO, DealWorkContentPackage);
		Bind (OpManager.OP_MANORS_WORK, DealBuildingWorkPackage);
	}
	
	// Use this for initialization
	void Start ()
	{
		for (int i = 0; i < slaveItems.Count; i++) {
			// The clicks are wired once here; Init can then be called again for other houses.
			UIEventListener.Get (slaveItems [i].gameObject).onClick = SlaveItemOnClickHandler;
		}
		
		UIEventListener.Get (go_CloseButton).onClick = CloseOnClickHandler;
	}
	
	void CloseOnClickHandler (GameObject target)
	{
		Show (false);
	}
	
	public void Init (int houseID)
	{
		m_CurrentHouseID = houseID;
		
		Dictionary<string, object> dic = new Dictionary<string, object> ();
		
		dic ["manorid"] = CommonData.CurrentManorId;
		dic ["houseid"] = m_CurrentHouseID;
		
		SendOP (OpManager.OP_MANORS_BUILDING_INFO, dic, true);
	}
	
	/// <summary>
	/// Deals the work content package.
	/// </summary>
	/// <param name="receiveOP">Receive OP.</param>
	/// <param name="msg">Message.</param>
	private void DealWorkContentPackage (int receiveOP, Dictionary<string, object> msg)
	{
		// The waiting view closes before "ret" is checked, so it closes on failure too.
		WaitingView.Close ();
		
		if ((int)msg ["ret"] == 0) {
			List<object> slaveItemBoys = GetSafeListValue (msg, "slaveworks");
			if (slaveItemBoys != null) {
				// Entry i fills slot i, so the reply must not list more works than there are
				// slots.
				for (int i = 0; i < slaveItemBoys.Count; i++) {
					Dictionary<string,object> boy = slaveItemBoys [i] as Dictionary<string,object>;
					
					slaveItems [i].m_id = GetSafeIntValue (boy, "id");
					slaveItems [i].m_time = GetSafeIntValue (boy, "timeinterval");
					slaveItems [i].m_level = GetSafeIntValue (boy, "lev");
					slaveItems [i].m_money = GetSafeIntValue (boy, "money");
					slaveItems [i].m_food = GetSafeIntValue (boy, "food");
					slaveItems [i].m_emoney = GetSafeIntValue (boy, "emoney");
					
					float fTime = slaveItems [i].m_time;
					// The time is followed by the localized text with id 2000577; for example, 30
					// prints "30" plus that text.
					slaveItems [i].lab_WorkTime.text = string.Empty + fTime + LanguageManager.GetInstance ().Get (2000577);
					
				}
			}
		}
	}
	
	void SlaveItemOnClickHandler (GameObject target)
	{
		for (int i = 0; i < slaveItems.Count; i++) {
			// The slot is found by comparing game objects, and its list position becomes "num",
			// the same order used when the slots were filled.
			if (slaveItems [i].gameObject == target) {
				Dictionary<string, object> dic = new Dictionary<string, object> ();
				dic ["manorid"] = CommonData.CurrentManorId;
				dic ["houseid"] = m_CurrentHouseID;
				//工作类型为施工队
				dic ["type"] = 200;
				//当前点击的施工队
				dic ["num"] = i;
				
				SendOP (OpManager.OP_MANORS_WORK, dic, true);
				return;
			}
		}
	}
	/// <summary>
	/// Deals the building work package.
	/// </summary>
	/// <param name="receiveOP">Receive OP.</param>
	/// <param name="msg">Message.</param>
	private void DealBuildingWorkPackage (int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close ();
		
		if ((int)msg ["ret"] == 0) {
			Show (false);
			
			int buildingID = GetSafeIntValue (msg, "id");
			
			DragObject building = DataManager.GetBuildingByID (buildingID);
			if (building != null) {
				building.houseInfo.status = 3;
				// The end time is built from the reply's "etime" value by
				// MathCal.ConvertTimestampToDateTime.
				building.endTime = MathCal.ConvertTimestampToDateTime<int> (GetSafeIntValue (msg, "etime"));
			}
		}
	}
}
