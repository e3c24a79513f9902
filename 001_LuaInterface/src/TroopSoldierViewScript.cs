/*
 * Soldier tab of the troop window. init requests building info for one house; the reply fills the
 * soldier slots in order and then selects the first slot. Selecting a slot that has data writes
 * its name, level and stats into the labels and removes the previously shown soldier model. It
 * then spawns a new model under go_animationParent that plays a win animation when pressed.
 */
using UnityEngine;
using System.Collections.Generic;

public class TroopSoldierViewScript : DNMonoBehaviour {
	public UILabel lab_Name;
	public UILabel lab_Level;
	public UILabel lab_Condition;
	public UILabel lab_HPName;
	public UILabel lab_ArmorName;
	public UILabel lab_AttackLengthName;
	public UILabel lab_AttackTypeName;
 
	public UILabel lab_HPValue;
	public UILabel lab_ArmoValue;
	public UILabel lab_AttackLengthValue;
	public UILabel lab_AttackTypeValue;
	public GameObject go_Properyt;

	public List<TroopSoldierItemScript> tsi_SoldierItems;
	/// <summary>
	/// Holds the last selected slot.
	/// </summary>
	private TroopSoldierItemScript tsi_LastClickItem;

	private SoldierSprite m_currentSoldier;
	public GameObject go_animationParent;

	void Start(){
		Bind (OpManager.OP_MANORS_BUILDING_INFO, ServerResultHandler);
		foreach (TroopSoldierItemScript tsi in tsi_SoldierItems) {
			UIEventListener.Get(tsi.gameObject).onClick=SoldierOnClickHandler;
		}
 	}

	public void init(int id){  
		
	    Dictionary<string,object> dic = new Dictionary<string, object>();
		dic["manorid"] = CommonData.CurrentManorId;
		dic["houseid"] = id;

		SendOP(OpManager.OP_MANORS_BUILDING_INFO,dic,true);
 	}

 

	private void ServerResultHandler(int receiveOP, Dictionary<string, object> msg){
		WaitingView.Close ();
		if ((int)msg ["ret"] == 0) {
			if (msg.ContainsKey ("soldiers")) {
				List<object> soldiers = GetSafeListValue (msg, "soldiers");
				if(soldiers!=null){
					for (int i=0; i<soldiers.Count; i++) {
						Dictionary<string,object> dicTmp = soldiers [i] as Dictionary<string,object>;
						// Soldier i fills slot i.
						tsi_SoldierItems [i].SetData (dicTmp);

					}
				}
				
			}
			// Runs even when the reply has no soldiers, so slot 0 is selected with whatever data
			// it already holds, or nothing if it has none.
			SoldierOnClickHandler(tsi_SoldierItems[0].gameObject);
		}
	}
 
	private void SoldierOnClickHandler(GameObject target){
		TroopSoldierItemScript tsi = target.GetComponent<TroopSoldierItemScript> ();
		 
		if (tsi != null) {
			SoldierInfo data = tsi.GetData ();
			// Slots that SetData has never filled return null and are ignored.
			if (data != null) {
				tsi_LastClickItem = tsi;
				lab_Name.text=data.SoliderName;
				lab_Level.text=LanguageManager.GetInstance().Get(2000360)+data.Level;
				lab_HPValue.text=data.Hp.ToString();
				lab_ArmoValue.text=data.Defend.ToString();
				lab_AttackLengthValue.text=data.AttackLong.ToString();
				lab_AttackTypeValue.text=data.Attack.ToString();

				// Type names come from keys 3002000 plus the type; attack type 3 reads key
				// 3002003.
				lab_AttackTypeName.text=LanguageManager.GetInstance().Get(3002000+data.AttackType)+":";
				lab_ArmorName.text=LanguageManager.GetInstance().Get(3002000+data.DefType)+":";
	 
				if(m_currentSoldier!=null){
					// The old model is removed before the new one is created, so only one is on
					// screen.
					m_currentSoldier.Disappear();
				}
				m_currentSoldier = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(data.SoliderId,go_animationParent);
				// The model gets its own SoldierInfo built from the slot's, and BOwer is set on
				// that one.
				m_currentSoldier.SoldierInfos=new SoldierInfo(data);
				
				m_currentSoldier.SoldierInfos.BOwer=true;
				m_currentSoldier.gameObject.transform.localPosition=new Vector3(-320,-60,0);
				m_currentSoldier.onPress=SoldierPressDelegate;
				m_currentSoldier.State=SoldierShowState.SoldierShowState_show;
				m_currentSoldier.Stand();
			}
		}
	}
	
	private void SoldierPressDelegate(GameObject go,bool state)
	{
		// Acts on the latest model, whichever slot raised the press.
		m_currentSoldier.Win();
	} 
}
