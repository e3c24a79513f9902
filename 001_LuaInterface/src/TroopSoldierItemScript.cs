/*
 * One soldier slot in the troop view. SetData copies a soldier dictionary into a new SoldierInfo,
 * stores its count, reason and type, and sets the icon and count label. GetData hands that
 * SoldierInfo to the view that shows its details.
 */
using UnityEngine;
using System.Collections.Generic;

public class TroopSoldierItemScript : DNMonoBehaviour {

	public UISprite spr_SoldierIcon;
	public UILabel lab_SoldierNum;
	public UILabel lab_SoldierName;
	//sprite
	public UISprite spr_numberBG;
	public UISprite spr_Lock;
	public List<string> str_BGName;

	private SoldierInfo m_SoldierData;
	private string m_reason;
	private int m_number;
	private bool m_IsOpen;
	private int m_type;

	void Start(){
		spr_SoldierIcon.MakePixelPerfect ();
	}
 

	public void SetData(Dictionary<string, object> data){
		// A new SoldierInfo is made on each call, so a SoldierInfo returned by an earlier GetData
		// is not changed.
		m_SoldierData = new SoldierInfo ();
		m_SoldierData.SoliderId = GetSafeIntValue (data, "soldierid");
		m_SoldierData.Attack = GetSafeIntValue (data, "atk");
		m_SoldierData.AttackLong = GetSafeIntValue (data, "atklong");
		m_SoldierData.AttackType = GetSafeIntValue (data, "atktype");
		m_SoldierData.Defend = GetSafeIntValue (data, "def");
		m_SoldierData.DefType = GetSafeIntValue (data, "deftype");
		m_SoldierData.Hp = GetSafeIntValue (data, "hp");
		m_SoldierData.Level = GetSafeIntValue (data, "lev");
		m_SoldierData.MovSpeed = GetSafeIntValue (data, "movespeed");
		m_SoldierData.SoliderName = GetSafeStringValue (data, "name");
		m_SoldierData.PicId = GetSafeIntValue (data, "picid");
		m_SoldierData.AttackRange = GetSafeIntValue (data, "range");

		m_number = GetSafeIntValue (data, "num");
		m_reason = GetSafeStringValue (data, "reason");
		m_type = GetSafeIntValue (data, "type");
		spr_SoldierIcon.spriteName = IconHelper.GetSoldierIconByID (m_SoldierData.SoliderId);
		// Resizes the sprite to the new icon's pixel size.
		spr_SoldierIcon.MakePixelPerfect ();
		lab_SoldierNum.text = m_number.ToString ();

		// Type 2 shows a fixed localized name and leaves the lock, number background and count as
		// they were; any other type shows the soldier name in white, hides the lock and shows the
		// count.
		if (m_type == 2) {
			lab_SoldierName.text =LanguageManager.GetInstance ().Get (2000473);
		} else {
			lab_SoldierName.color = Color.white;
			lab_SoldierName.text = m_SoldierData.SoliderName;
			NGUITools.SetActive (spr_Lock.gameObject, false);
			NGUITools.SetActive (spr_numberBG.gameObject, true);
			NGUITools.SetActive (lab_SoldierNum.gameObject, true);
		}

	}

	/// <summary>
	/// Returns null until SetData has run on this slot.
	/// </summary>
	public SoldierInfo GetData(){
		return m_SoldierData;
	}
}
