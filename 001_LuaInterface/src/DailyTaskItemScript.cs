/*
 * Fills one daily task row from a server dictionary. UpdateData copies each field out with
 * DictionaryUnity's safe getters, then writes the star count, explanation and progress text into
 * the labels. Depending on the state value, it shows either the completion icon or the progress
 * label.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyTaskItemScript : LGClass
{
	public UILabel lab_Score;
	public UILabel lab_TaskContent;
	public UILabel lab_TaskProgress;
	
	public GameObject go_CompleteIcon;
	
	//每日任务唯一标识ID
	public int DayTaskID;
	//每日任务状态
	public int DayTaskState;
	//完成次数
	public int CurrentTimes;
	//任务名
	public string TaskName;
	//任务解释说明
	public string TaskExplain;
	//星级
	public int TaskStar;
	//总次数
	public int TaskVolume;
	
	/// <summary>
	/// A null dictionary leaves the fields and labels as they were; the label references must be
	/// assigned before this runs.
	/// </summary>
	public void UpdateData (Dictionary<string, object> dic)
	{
		if (dic != null) {
			DayTaskID = DictionaryUnity.GetSafeIntValue (dic, "daytaskid");
			DayTaskState = DictionaryUnity.GetSafeIntValue (dic, "daytaskstate");
			CurrentTimes = DictionaryUnity.GetSafeIntValue (dic, "currenttimes");
			TaskName = DictionaryUnity.GetSafeStringValue (dic, "taskname");
			TaskExplain = DictionaryUnity.GetSafeStringValue (dic, "taskexplain");
			TaskStar = DictionaryUnity.GetSafeIntValue (dic, "taskstar");
			TaskVolume = DictionaryUnity.GetSafeIntValue (dic, "taskvolume");
			
			lab_Score.text = TaskStar.ToString ();
			lab_TaskContent.text = TaskExplain;
			// The localized format text with id 1000161 receives two arguments, completed times
			// then total, for example "3" and "5".
			lab_TaskProgress.text = string.Format (LanguageManager.GetInstance ().Get (1000161), CurrentTimes.ToString (), TaskVolume.ToString ());
			
			//任务状态 0为未完成 1为已完成
			if (DayTaskState == 0) {
				NGUITools.SetActive (go_CompleteIcon, false);
				NGUITools.SetActive (lab_TaskProgress.gameObject, true);
			} else {
				NGUITools.SetActive (go_CompleteIcon, true);
				NGUITools.SetActive (lab_TaskProgress.gameObject, false);
			}
		}
	}
}
