/*
 * Drives one online-time reward entry. LoadDataFromJson turns the required minutes and the
 * player's current online seconds into a local deadline, and Update counts down to it each frame,
 * filling the slider and hiding the claim button until the deadline passes. After that, Update
 * reapplies the button look from state on every frame. Clicking the button sends OP_TASK_CANCEL
 * with the entry's index, its minutes and the player id, and the item icon opens a tip listing the
 * rewards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 在线时长奖励的每个item的脚本
/// </summary>
public class OnlineRewardItem : DNMonoBehaviour
{
	public UILabel lab_time;
	public UISlider slider_time;
    public UILabel lab_description;
	public UnityEngine.GameObject go_getRewardButton;
	public UnityEngine.GameObject go_rewardItem;
	public UISprite spr_buttonBG;
	public UISprite spr_buttonLabel;

	public string str_CanSelectButtonBGName;
	public string str_CanNotSelectButtonBGName;
	public string str_CanSelectButtonLabelName;
	public string str_CanNotSelectButtonLabelName;

	/// <summary>
	/// Local clock time at which the entry becomes claimable, set in LoadDataFromJson.
	/// </summary>
	private DateTime time;
	private float startTime;
	private int timeMinute;
	private int index;
	private int money;
	private int food;
	private int gold;
	private int itemid;
	private int itemNum;
	private int state;
	public override void LGAwake()
	{
		Bind(OpManager.OP_TASK_CANCEL, GetRewardSerResultHandler);
	}

	// Use this for initialization
	void Start()
	{
		UIEventListener.Get(go_getRewardButton).onClick = GetRewardOnClickHandler;
		UIEventListener.Get(go_rewardItem).onClick = RewardItemOnClickHandler;
	}

	// Update is called once per frame
	void Update()
	{
		// Example: timeMinute 30 with 10 minutes left shows "00:10:00" and a slider value of (1800
		// - 600) / 1800, about 0.67.
		if (System.DateTime.Now.CompareTo(time) < 0)
		{
			NGUITools.SetActive(go_getRewardButton, false);
			TimeSpan countDownTime = time-System.DateTime.Now;
		
			lab_time.text = countDownTime.Hours.ToString("D2") + ":" + countDownTime.Minutes.ToString("D2") + ":" + countDownTime.Seconds.ToString("D2");
			slider_time.sliderValue = (float)(timeMinute * 60 - countDownTime.TotalSeconds) / (timeMinute * 60);
		}
		else
		{
			// Runs on every frame once the deadline has passed, so this look overrides whatever
			// LoadDataFromJson set for state: 1 gets the not-selectable sprites, and 2 or any
			// other value gets the selectable ones.
			if (state == 1)
			{
                spr_buttonBG.spriteName = str_CanNotSelectButtonBGName;
                spr_buttonLabel.spriteName = str_CanNotSelectButtonLabelName;
                spr_buttonLabel.MakePixelPerfect();
                
                lab_time.text = string.Empty;
                slider_time.sliderValue = 1f;
                NGUITools.SetActive(go_getRewardButton, true);
            }
            else if (state == 2)
            {
                lab_time.text = string.Empty;

                spr_buttonBG.spriteName = str_CanSelectButtonBGName;
                spr_buttonLabel.spriteName = str_CanSelectButtonLabelName;
                slider_time.sliderValue = 1f;
                NGUITools.SetActive(go_getRewardButton, true);
            }
            else
            {
                lab_time.text = string.Empty;
                
                spr_buttonBG.spriteName = str_CanSelectButtonBGName;
                spr_buttonLabel.spriteName = str_CanSelectButtonLabelName;
                slider_time.sliderValue = 1f;
                spr_buttonLabel.MakePixelPerfect();
                NGUITools.SetActive(go_getRewardButton, true);
            }
		}
	}

	public void LoadDataFromJson(Dictionary<string,object> data,int onlineTime)
	{
		index = GetSafeIntValue(data, "index");
		timeMinute = GetSafeIntValue(data, "mine");
		// The deadline is now plus the required minutes minus the seconds already online; for
		// example, mine 30 and onlineTime 1200 give 10 minutes from now. If the player is already
		// past the requirement, the deadline lies in the past and Update skips the countdown at
		// once.
		TimeSpan nowSec=new TimeSpan(0,0,onlineTime);
		TimeSpan needSec = new TimeSpan(0, timeMinute, 0);
		needSec = needSec - nowSec;
        time = System.DateTime.Now.Add(needSec);
        // The server's "gold" key fills money and "emoney" fills gold, matching the labels used in
        // the tip.
        money = GetSafeIntValue(data, "gold");
        food = GetSafeIntValue(data, "food");
        gold = GetSafeIntValue(data, "emoney");
        itemid = GetSafeIntValue(data, "itemid");
        itemNum = GetSafeIntValue(data, "itemnumber");
        lab_description.text = string.Format(LanguageManager.GetInstance().Get(2000608),timeMinute.ToString());
        state = GetSafeIntValue(data, "state");
        // State 0 shows the selectable look, 1 the not-selectable look, and other values hide the
        // button. While the countdown runs, Update hides it regardless.
        if (state == 0)
		{
			spr_buttonBG.spriteName = str_CanSelectButtonBGName;
			spr_buttonLabel.spriteName = str_CanSelectButtonLabelName;
			spr_buttonLabel.MakePixelPerfect();
			NGUITools.SetActive(go_getRewardButton, true);
		}
		else if (state == 1)
		{
			spr_buttonBG.spriteName = str_CanNotSelectButtonBGName;
			spr_buttonLabel.spriteName = str_CanNotSelectButtonLabelName;
			spr_buttonLabel.MakePixelPerfect();
			NGUITools.SetActive(go_getRewardButton, true);
		}
		else
		{
			NGUITools.SetActive(go_getRewardButton, false);
		}
	}

	void GetRewardOnClickHandler(GameObject target)
	{
		Dictionary<string, object> sns=new Dictionary<string, object>();
		// The request names the entry by its index and its required minutes.
		sns.Add("index", this.index);
		sns.Add("mine", this.timeMinute);
        sns.Add("playerid", CommonData.User.id);
		SendOP(OpManager.OP_TASK_CANCEL, sns, true);
	}

	/// <summary>
	/// Every online item binds this op, but a reply reaches only the item that sent the request
	/// (SocketEventManager routes replies by sender), so a success marks that item as claimed
	/// (state 1). A failure shows nothing, and WaitingView is closed either way.
	/// </summary>
	private void GetRewardSerResultHandler(int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close();
		if ((int)msg["ret"] == 0)
		{
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000385));
            spr_buttonBG.spriteName = str_CanNotSelectButtonBGName;
            spr_buttonLabel.spriteName = str_CanNotSelectButtonLabelName;
            state = 1;
            spr_buttonLabel.MakePixelPerfect();
        }
	}

	private void RewardItemOnClickHandler(GameObject target)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict["name"] = LanguageManager.GetInstance().Get(1000328);
		dict["description"] = LanguageManager.GetInstance().Get(1000331);
		if (money > 0)
		{
			dict["description"] += " "+ LanguageManager.GetInstance().Get(2000464) + money;
		}
		if (food > 0)
		{
			dict["description"] += " " + LanguageManager.GetInstance().Get(2000466) + food;
		}
		if (gold > 0)
		{
			dict["description"] += " " + LanguageManager.GetInstance().Get(2000474) + gold;
		}
		// An item is listed by its name, with "*count" appended only when the count is positive;
		// for example, 2 units give " name*2".
		if (itemid > 0)
		{
			dict["description"] += " " + PackageItem.GetNameByItemID(itemid);
			if (itemNum > 0)
			{
				dict["description"] +="*"+ itemNum;
			}
		}
        UnityEngine.Vector3 pos = new UnityEngine.Vector3(0f, 0f, -180f);
        TipViewScript.GetInstance().ShowView(dict, false, pos);
	}
}
