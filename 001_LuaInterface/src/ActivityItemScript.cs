/*
 * A list row that copies one activity record from a dictionary into its fields, shows the title,
 * picks a badge by type, and passes its own click on to whatever handler the owning list assigned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityItemScript : DNWindow
{
	public int id;
	public int type;
	public string title;
	public string time;
	public string content;
	public string notice;
	public int status;
	public string url;

	public UISprite spr_NewIcon;
	public UISprite spr_Star;
	public UISprite spr_Bg;
	public UILabel lab_Title;

	public delegate void ItemOnClickDel (GameObject go);

	public ItemOnClickDel ItemOnClickHandler;

	public override void LGAwake ()
	{
		// Clicks go through ItemOnClick so that a row with no handler assigned does nothing.
		UIEventListener.Get (this.gameObject).onClick = ItemOnClick;
	}

	private void ItemOnClick (GameObject go)
	{
		if (ItemOnClickHandler != null) {
			ItemOnClickHandler (go);
		}
	}

	public void updateData (Dictionary<string, object> dic)
	{ 
		id = GetSafeIntValue (dic, "id");
		type = GetSafeIntValue (dic, "type");
		title = GetSafeStringValue (dic, "title");
		time = GetSafeStringValue (dic, "time");
		content = GetSafeStringValue (dic, "content");
		notice = GetSafeStringValue (dic, "notice");
		status = GetSafeIntValue (dic, "status");
		url = GetSafeStringValue (dic, "url");
		
		lab_Title.text = title;
		Debug.Log(title);
		// Types 0 and 1 show the badge with different sprites and type 2 hides it; any other value
		// leaves the badge exactly as it was.
		switch (type) {
			case 0:
				NGUITools.SetActive (spr_NewIcon.gameObject, true);
				spr_NewIcon.spriteName = SpriteName.Activity_ItemNewIcon;
				break;
			case 1:
				NGUITools.SetActive (spr_NewIcon.gameObject, true);
				spr_NewIcon.spriteName = SpriteName.Activity_ItemHotIcon;
				break;
			case 2:
				NGUITools.SetActive (spr_NewIcon.gameObject, false);
				break;
			default:
				break;
		}
	}
}
