/*
 * Shows one mail row: UpdateData sets a read or unread icon, the sender, the title, a formatted
 * send time and the mail id from a data dictionary, and SetMailRead switches the icon to the read
 * look. SetMailRead changes only the icon, so IsRead keeps the value UpdateData last set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MailItemScript : LGClass
{
    //控件物体
	public GameObject Icon;
	public GameObject FromValue;
	public GameObject TitleValue;
	public GameObject Date;

    public UISprite bg;//阅读前后的底色替换

    //真实控件
	public UISprite _icon;
	public UILabel _fromValue;
	public UILabel _titleValue;
	public UILabel _date;
    //当前邮件的ID
	public int id;
    //记录邮箱是否阅读
	public bool IsRead;

	public override void LGAwake()
	{

	}
    /// <summary>
    /// 更新内容
    /// </summary>
	public void UpdateData(Dictionary<string,object> data)
	{
		// read must be present as a boxed int; 0 means unread and any other value read.
		if((int)data["read"]==0)
        {
            _icon.spriteName = "weichakanyoujian";
            _icon.MakePixelPerfect();
			IsRead = false;
		}
		else
        {
            _icon.spriteName = "chakanyoujian";
            _icon.MakePixelPerfect();
			IsRead = true;
		}
		_fromValue.text = DictionaryUnity.GetSafeStringValue(data,"sender");
        _titleValue.text = DictionaryUnity.GetSafeStringValue(data, "title");
        //发送时间
        DateTime nTime = MathCal.ConvertTimestampToDateTime<int>(DictionaryUnity.GetSafeIntValue(data, "time"));
        // Localized format 1000274 receives six fields, year through second, each padded to two
        // digits, e.g. month 3 becomes 03.
        _date.text = string.Format(LanguageManager.GetInstance().Get(1000274), nTime.Year.ToString("00"), nTime.Month.ToString("00"), nTime.Day.ToString("00"), nTime.Hour.ToString("00"), nTime.Minute.ToString("00"), nTime.Second.ToString("00"));

		// id is kept so callers can tell which mail the row shows.
		id = DictionaryUnity.GetSafeIntValue(data,"id");
	}

    public void SetMailRead()
    {
        _icon.spriteName = "chakanyoujian";
        _icon.MakePixelPerfect();

    }
}
