/*
 * Activity window that requests the quest list at Start and, on a successful reply, grows its
 * pooled list of rows to fit, fills and shows one row per quest, and hides the extra rows.
 * Clicking a row highlights it, resets the previous row's sprites, and copies its date, content
 * and title into the detail labels. The first row is selected this way without a click. Closing
 * the window for the first time also triggers the first-time guide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Quest
{
	public int id;
	public string title;
	public string time;
	public string content;
	public string notice;
	public int status;
	public string url;

}
public class ActivityViewScript : DNWindow {


	public UILabel lab_Title;
	public UILabel lab_Date;
	public UILabel lab_Content;
	public GameObject pre_ActivityItem;
	public GameObject ActivityList;
	public GameObject go_CloseBtn;

	public ActivityItemScript currentActivityItem;

	/// <summary>
	/// Layout settings passed to PublicViewCreate.AddListView: one column of 230 by 60 cells; the
	/// "num" entry is set before each call.
	/// </summary>
	private Dictionary<string, int> _activityListDic = new Dictionary<string, int> ();
	/// <summary>
	/// Pooled row objects, kept across replies so later replies reuse them.
	/// </summary>
	private ArrayList _activityItemList = new ArrayList ();
	private bool m_isFirst=true;
	
	public override void LGAwake ()
	{ 
		// btn 绑定
		UIEventListener.Get (go_CloseBtn).onClick = CloseBtnOnClickHandler;

		Bind(OpManager.OP_C_QUEST_LIST, QuestListRecvResultHandler);
		_activityListDic ["row"] = 0;// 行
		_activityListDic ["cols"] = 1;// 列
		_activityListDic ["width"] = 230;
		_activityListDic ["height"] = 60;
		_activityListDic ["direction"] = 0;
	}

	void Start ()
	{ 
		SendOP(OpManager.OP_C_QUEST_LIST, null);
	}
 

	public void init ()
	{ 
		Show (true);
	} 
	
	private void QuestListRecvResultHandler(int receiveOP, Dictionary<string, object> msg){
		if(GetSafeIntValue(msg,"ret") == 0){
		    List<object> list = GetSafeListValue(msg,"quests");
			if(list != null){
				int listCount = list.Count;
				// Rows are only ever added: with 3 rows and 5 quests, num is 2 and two rows are
				// created; with 5 rows and 3 quests none are created and rows 3 and 4 are hidden
				// below.
				if (listCount > _activityItemList.Count)
				{
					_activityListDic ["num"] = listCount - _activityItemList.Count;
					_activityItemList = PublicViewCreate.AddListView (_activityListDic, ActivityList, pre_ActivityItem, _activityItemList);
				}
				for (int i = 0; i < _activityItemList.Count; i++)
				{
					GameObject go = _activityItemList [i] as GameObject;
					if (go != null)
					{
						if (i < list.Count)
						{
						    Dictionary<string,object> quest = list[i] as Dictionary<string,object> ;
							ActivityItemScript ais = (_activityItemList [i] as GameObject).GetComponent<ActivityItemScript> ();
							ais.updateData(quest);
							// The handler is set on every reply, so reused rows keep pointing at
							// this window.
							ais.ItemOnClickHandler = ActivityItemOnClickHandler;
							NGUITools.SetActive(go, true);
						}
						else
						{
							NGUITools.SetActive(go, false);
						}
					}
				}
				// Selecting row 0 fills the detail labels as soon as the list arrives.
				if(list.Count > 0){
					ActivityItemOnClickHandler(_activityItemList[0] as GameObject);
				}
			}
		}
	}

	private void ActivityItemOnClickHandler (GameObject go)
	{
			// Only the previous row's sprites are reset; its detail labels are overwritten below.
			if(currentActivityItem != null){
			  currentActivityItem.spr_Bg.spriteName = SpriteName.Help_HelpItemUnSelIcon;
			  currentActivityItem.spr_Star.spriteName = SpriteName.Activity_StarHuiIcon;
		    }
			ActivityItemScript ai = go.GetComponent<ActivityItemScript> ();
			ai.spr_Bg.spriteName = SpriteName.Help_HelpItemSelIcon;
			ai.spr_Star.spriteName = SpriteName.Activity_StarHuangIcon;
			lab_Date.text = ai.time;
			lab_Content.text = ai.content;
			lab_Title.text = ai.title;
			currentActivityItem = ai;

	}

	private void CloseBtnOnClickHandler (GameObject go)
	{
		Show (false);
	}

	public override void Show (bool bopen)
	{	if(!bopen && m_isFirst){
			MainControll.GetInstance ().ShowGuideAtFirst ();
			m_isFirst=false;
		}

		base.Show (bopen);
	}

}
