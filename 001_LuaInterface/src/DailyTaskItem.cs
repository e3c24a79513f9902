/*
 * Fills one daily task row from a server dictionary: task id, finished hook, progress, description
 * and star score.
 */
using UnityEngine;

/// <summary>
/// 日常任务每行显示的脚本
/// </summary>
public class DailyTaskItem : DNMonoBehaviour
{
	public UILabel lab_score;
	public UILabel lab_description;
	public UILabel lab_comple;
	public GameObject go_hook;

	public int id;
	public bool haveFinish;

	// Use this for initialization
	void Start()
	{

	}
	
	// Update is called once per frame
	void Update()
	{

	}

	public void LoadDataFromJson(System.Collections.Generic.Dictionary<string, object> data)
	{
		id = GetSafeIntValue(data, "daytaskid");
		// Any nonzero "daytaskstate" counts as finished, and the hook is shown only then.
		if (GetSafeIntValue(data, "daytaskstate") == 0)
		{
			haveFinish = false;
		}
		else
		{
			haveFinish = true;
		}
		NGUITools.SetActive(go_hook, haveFinish);
		// Progress reads current over required; for example 3 and 5 give "3/5".
		lab_comple.text = GetSafeIntValue(data, "currenttimes").ToString() + "/" + GetSafeIntValue(data, "taskvolume");
		lab_description.text = GetSafeStringValue(data, "taskexplain");
		lab_score.text = string.Format(LanguageManager.GetInstance().Get(2000610), GetSafeIntValue(data, "taskstar").ToString());
	}
}
