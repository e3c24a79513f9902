/*
 * Drives one row in a list of troop marches. UpdateData reads a server dictionary, converts the
 * start and end timestamps to DateTime, and then sets the labels, icons and visible buttons from
 * marchType (0 or 1) and accelerateType (0 to 2). After that, Update runs each frame and counts
 * down to endDate against the local clock shifted by CommonData.TimeOffset, firing OnTimeOver once
 * when the end is reached. LGAwake wires clicks on the view, Zhufang and speed-up buttons, and
 * each click is passed on through a delegate field with this item as the argument, so the owner
 * must assign those delegates to react.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MarchItem : LGClass{

	/// <summary>
	/// Shared signature for all four callbacks; each receives the item that raised it, so one
	/// handler can serve many rows.
	/// </summary>
	public delegate void OnClickViewBtnDel (MarchItem item);
	public OnClickViewBtnDel OnClickViewBtnHandler;
	public OnClickViewBtnDel OnTimeOver;
	public OnClickViewBtnDel OnZhufang;
	public OnClickViewBtnDel OnSpeedUp;

	public UISprite spr_Icon;
	public UILabel lab_UserName;
	public UILabel lab_MarchInfo;
	public GameObject go_View;
	public GameObject go_Zhufang;
	public GameObject go_SpeedUp;

	public UISprite spr_Bg;
	public UISprite spr_State;
	public UISprite spr_BattleType;

	public int marchId;							//march id
	public int marchType;						//march type，0：攻防，1：被攻防
	public int opponentid;						//defense or attack id
	public string name;							//defense or attack name
	public int level;							//defense or attack level
	public int picID;							//attack picID
	public string lbs;							//lbs
	public int startTime;						//march start time
	public int endTime;							//march endTime
	public DateTime startDate;					//march start time
	public DateTime endDate;					//march endTime
	public TimeSpan leftTime;					//march left time
	public int accelerateType;					//march accelerate type

	/// <summary>
	/// Latch set once the countdown reaches endDate, so OnTimeOver fires only once; UpdateData
	/// clears it so the countdown can run again.
	/// </summary>
	private bool m_beTimeOver = false;

	/// <summary>
	/// When true, the countdown text is written without the march title prefix.
	/// </summary>
	public bool IsInMainMenu = false;
	
	string marchTitle;

	public MarchItem()
	{
		// Caches the localized title so Update does not look it up every frame; UpdateData may
		// replace it depending on the march type.
		marchTitle = LanguageManager.GetInstance().Get(1000189);
	}

	public override void LGAwake ()
	{
		if(go_View!= null)
		{
			UIEventListener.Get(go_View).onClick = OnClickViewBtn;
		}

		if(go_Zhufang!=null)
		{
			UIEventListener.Get(go_Zhufang).onClick = OnClickZhufang;
			// Hidden at start; UpdateData shows it for any marchType other than 0.
			NGUITools.SetActive(go_Zhufang, false);
		}

		if(go_SpeedUp!=null)
		{
			UIEventListener.Get(go_SpeedUp).onClick = OnClickSpeedUp;
			// Hidden until UpdateData sees accelerateType 0.
			NGUITools.SetActive(go_SpeedUp, false);		
		}

	}
	
	void Update ()
	{
		if(!m_beTimeOver)
		{
			// Server time is taken as local Now plus TimeOffset; once endDate is at or before that
			// time, the label is hidden and the latch is set.
			if(endDate.CompareTo(System.DateTime.Now.Add(CommonData.TimeOffset)) <= 0) {
				NGUITools.SetActive(lab_MarchInfo.gameObject, false);
				if (OnTimeOver != null) 
				{
					OnTimeOver(this);
				}
				m_beTimeOver = true;
			}
			else{
				NGUITools.SetActive(lab_MarchInfo.gameObject, true);

				TimeSpan time = endDate.Subtract (System.DateTime.Now);

				// Subtracting the offset makes the remaining time match the shifted clock used in
				// the test above.
				time = time.Subtract(CommonData.TimeOffset);

				if(!IsInMainMenu)
				{
					// Hours include whole days. For example, 1 day 2 h 5 min 9 s left gives 1*24+2
					// = 26, so the label reads title, two spaces, then 26:05:09.
					lab_MarchInfo.text = marchTitle + "  " + (time.Days * 24 + time.Hours).ToString("00") + ":"
						+ time.Minutes.ToString ("00") + ":" + time.Seconds.ToString ("00");
				}
				else
				{
					lab_MarchInfo.text = (time.Days * 24 + time.Hours).ToString("00") + ":"
						+ time.Minutes.ToString ("00") + ":" + time.Seconds.ToString ("00");
				}
			}
		}
	}

	public void UpdateData(Dictionary<string, object> dic)
	{
		// Clearing the latch lets Update count down again when a row is reused for another march.
		m_beTimeOver = false;
		marchId = DictionaryUnity.GetSafeIntValue(dic, "marchid");
		marchType = DictionaryUnity.GetSafeIntValue(dic, "marchtype");

		// Type 0 shows the view button and hides Zhufang; any other type does the reverse. The
		// switch below repeats the view-button choice for types 0 and 1.
		if(marchType == 0)
		{
			if(go_View!= null)
			{
				NGUITools.SetActive(go_View, true);
			}
			
			if(go_Zhufang!=null)
			{
				NGUITools.SetActive(go_Zhufang, false);
			}
		}
		else{
			if(go_View!= null)
			{
				NGUITools.SetActive(go_View, false);
			}
			
			if(go_Zhufang!=null)
			{
				NGUITools.SetActive(go_Zhufang, true);
			}
		}

		opponentid = DictionaryUnity.GetSafeIntValue(dic, "opponentid");
		name = DictionaryUnity.GetSafeStringValue(dic, "name");
		level = DictionaryUnity.GetSafeIntValue(dic, "lev");
		picID = DictionaryUnity.GetSafeIntValue(dic, "picid");
		lbs = DictionaryUnity.GetSafeStringValue(dic, "lbs");
		startTime = DictionaryUnity.GetSafeIntValue(dic, "starttime");
		endTime = DictionaryUnity.GetSafeIntValue(dic, "endtime");
		accelerateType = DictionaryUnity.GetSafeIntValue(dic, "acceleratetype");

		startDate = MathCal.ConvertTimestampToDateTime<int>(startTime);
		endDate = MathCal.ConvertTimestampToDateTime<int>(endTime);
		
		// Full march duration, written as the initial label text until Update replaces it with the
		// live countdown.
		leftTime = endDate - startDate;
		
		switch(marchType)
		{
		case 0:
			lab_UserName.text = string.Format(LanguageManager.GetInstance().Get(1000364),name);

			if(IsInMainMenu)
			{
				lab_MarchInfo.text = leftTime.ToString();
			}
			else
			{
				// The title is set again here because type 1 stores a different string in the same
				// field and rows may be reused.
				marchTitle = LanguageManager.GetInstance().Get(1000189);
				lab_MarchInfo.text = marchTitle + leftTime.ToString ();
			}
			lab_MarchInfo.color = lab_UserName.color;
			spr_Icon.spriteName = SpriteName.War_TroopAttackIcon;
			spr_BattleType.spriteName = SpriteName.Plunder_BattleAttack;
			
			if(go_View!= null)
			{
				NGUITools.SetActive(go_View, true);
			}
			break;
		case 1:
			lab_UserName.text = string.Format(LanguageManager.GetInstance().Get(1000363), name);
			if(IsInMainMenu){
				lab_MarchInfo.text = leftTime.ToString();
			}
			else{
				marchTitle = LanguageManager.GetInstance().Get(1000188);
				lab_MarchInfo.text = marchTitle + leftTime.ToString ();
			}
			// Incoming marches are shown in red, while type 0 reuses the name label's colour.
			lab_MarchInfo.color = Color.red;
			spr_Icon.spriteName = SpriteName.War_TroopDefenseIcon;
			spr_BattleType.spriteName = SpriteName.Plunder_BattleDefend;
			
			if(go_View!= null)
			{
				NGUITools.SetActive(go_View, false);
			}
			break;
		// Type 2 leaves the labels and icons from any earlier data unchanged.
		case 2:
			break;
		}
		
		// Type 0 shows the speed-up button, type 2 shows the state sprite instead, and type 1
		// shows neither; any other value leaves both as they were.
		switch (accelerateType) {
			case 0:
				if(go_SpeedUp!=null)
				{
					NGUITools.SetActive(go_SpeedUp, true);
				}
				
				if (spr_State != null) {
					NGUITools.SetActive (spr_State.gameObject, false);
				}
				break;
			case 1:
				if(go_SpeedUp!=null)
				{
					NGUITools.SetActive(go_SpeedUp, false);
				}
				
				if (spr_State != null) {
					NGUITools.SetActive (spr_State.gameObject, false);
				}
				break;
			case 2:
				if(go_SpeedUp!=null)
				{
					NGUITools.SetActive(go_SpeedUp, false);
				}
				
				if (spr_State != null) {
					NGUITools.SetActive (spr_State.gameObject, true);
				}
				break;
			default:
				break;
		}

	}

	/// <summary>
	/// Each click handler ignores the clicked GameObject and forwards this item only if a delegate
	/// is assigned.
	/// </summary>
	public void OnClickViewBtn(GameObject target)
	{
		if (OnClickViewBtnHandler != null) {
			OnClickViewBtnHandler(this);
		}
	}

	public void OnClickZhufang(GameObject target)
	{
		if ( OnZhufang != null) {
			OnZhufang(this);
		}
	}

	public void OnClickSpeedUp(GameObject target)
	{
		if (OnSpeedUp != null) {
			OnSpeedUp(this);
		}
	}
}
