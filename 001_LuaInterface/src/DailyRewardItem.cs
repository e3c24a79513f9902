/*
 * Shows one day's entry in a daily sign-in reward list: the day number drawn with digit sprites, a
 * claim button whose look follows State, and a tip listing the reward amounts. Clicking the button
 * sends OP_DAYREWARD_SIGN with the day. The bound reply handler closes the waiting view and then
 * either marks the entry claimed (State 2) or shows the server's error text. The food, money and
 * gold fields are not assigned here and are read only when building the tip.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardItem : DNMonoBehaviour
{
	public UnityEngine.GameObject go_getRewardButton;
	public UnityEngine.GameObject go_rewardItem;
	public UISprite spr_day;
	public UISprite spr_day2;
	public UISprite spr_dayDes;
	public UISprite spr_buttonBG;
	public UISprite spr_buttonLabel;

	public string str_CanSelectButtonBGName;
	public string str_CanNotSelectButtonBGName;
	public string str_CanSelectButtonLabelName;
	public string str_CanNotSelectButtonLabelName;

	public int food;
	public int money;
	public int gold;

	private int day;
	/// <summary>
	/// Setting Day also redraws the number. Up to 10, one sprite named after the value is shown.
	/// From 11 on, sprite "10" is shown on the left, a second sprite shows value % 10, and the
	/// description sprite is wider. Example: Day = 13 shows "10" then "3".
	/// </summary>
	public int Day
	{
		get
		{
			return day;
		}
		set
		{
			day = value;
			if (value < 11)
			{
				spr_day.spriteName = value.ToString();
				spr_day.MakePixelPerfect();
				spr_day.transform.localPosition = new UnityEngine.Vector3(-145f, 6.5f, -1f);
				spr_dayDes.transform.localScale = new UnityEngine.Vector3(173f, 63f, 1f);
				NGUITools.SetActive(spr_day2.gameObject, false);
			}
			else
			{
				spr_day.spriteName = 10.ToString();
				spr_day.MakePixelPerfect();
				spr_day.transform.localPosition = new UnityEngine.Vector3(-175f, 6.5f, -1f);
				NGUITools.SetActive(spr_day2.gameObject, true);
				spr_day2.spriteName = (value %  10).ToString();
				spr_day2.MakePixelPerfect();
				spr_day2.transform.localPosition = new UnityEngine.Vector3(-115f, 6.5f, -1f);
				spr_dayDes.transform.localScale = new UnityEngine.Vector3(220f, 63f, 1f);
			}
		}
	}
	/// <summary>
	/// Write-only: 0 hides the claim button, 1 shows it with the selectable sprites, and 2 shows it
	/// with the not-selectable sprites; any other value leaves the button unchanged.
	/// </summary>
	public int State
	{
		set
		{
			if (value == 0)
			{
				
				NGUITools.SetActive(go_getRewardButton, false);
			}
			else if (value == 1)
			{
				NGUITools.SetActive(go_getRewardButton, true);
				spr_buttonBG.spriteName = str_CanSelectButtonBGName;
				spr_buttonLabel.spriteName = str_CanSelectButtonLabelName;
				spr_buttonLabel.MakePixelPerfect();
			}
			else if (value == 2)
			{
				NGUITools.SetActive(go_getRewardButton, true);
				spr_buttonBG.spriteName = str_CanNotSelectButtonBGName;
				spr_buttonLabel.spriteName =     str_CanNotSelectButtonLabelName;
				spr_buttonLabel.MakePixelPerfect();
			}
		}
	}

	public override void LGAwake()
	{
		// Every item binds the same op, but a reply reaches only the item that sent the claim
		// (SocketEventManager routes replies by sender), so only that item switches to claimed.
		Bind(OpManager.OP_DAYREWARD_SIGN, GetRewardSerResultHandler);
	}

	void Start()
	{
		UIEventListener.Get(go_getRewardButton).onClick = GetRewardOnClickHandler;
		UIEventListener.Get(go_rewardItem).onClick = RewardItemOnClickHandler;
	}

	void Update()
	{

	}	

	void GetRewardOnClickHandler(GameObject target)
	{
		// The request names the day by the "onlinenum" key, filled from the private day field.
		Dictionary<string, object> sns=new Dictionary<string, object>();
		sns.Add("onlinenum", this.day);
		SendOP(OpManager.OP_DAYREWARD_SIGN, sns, true);
	}

	private void GetRewardSerResultHandler(int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close();
		// Expects "ret" as a boxed int; 0 means success.
		if ((int)msg["ret"] == 0)
		{
			State=2;
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000385));
		}
		else
		{
			ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
		}
	}

	private void RewardItemOnClickHandler(GameObject target)
	{
		Dictionary<string, string> dict = new Dictionary<string,string>();
		dict["name"] = LanguageManager.GetInstance().Get(1000328);
		dict["description"] = LanguageManager.GetInstance().Get(1000331);
		if(money>0)
		{
			dict["description"] += " "+ LanguageManager.GetInstance().Get(2000464) + money;
		}
		if (food > 0)
		{
			dict["description"] += " " + LanguageManager.GetInstance().Get(2000466) + food;
		}
		if(gold>0)
		{
			dict["description"] += " " + LanguageManager.GetInstance().Get(2000474) + gold;
		}
		UnityEngine.Vector3 pos = new UnityEngine.Vector3(0f, 0f, -180f);
		TipViewScript.GetInstance().ShowView(dict, false, pos);
	}

}
