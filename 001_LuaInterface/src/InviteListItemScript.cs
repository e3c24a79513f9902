/*
 * One row of the invite list. UpdateData copies the name, city level, head picture, id and type
 * from a reply dictionary into its labels and public fields. A click on the row is passed to
 * item_OnClick_Handler when one is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DNHelper;

public class InviteListItemScript : DNWindow {
	
	public delegate void item_OnClick_Del(GameObject go);
	
	public item_OnClick_Del item_OnClick_Handler;
	
	public GameObject headIcon;
	public GameObject levelLabel;
	public GameObject nameLabel;
	
	public int UserId = 0;
	public int Type = 0;
	public int iconIndex = 0;
	public string heroName;
	
	void Awake () 
	{
	}
	void Start () 
	{
		// The click hook is added in Start, not Awake, so the row does not react to clicks before
		// Start has run.
		UIEventListener.Get(this.gameObject).onClick = item_OnClick;
	}
	
	public void UpdateData(Dictionary<string, System.Object>dic)
	{
		heroName = GetSafeStringValue(dic, "name");
		nameLabel.GetComponent<UILabel>().text = GetSafeStringValue(dic, "name");
		levelLabel.GetComponent<UILabel>().text = GetSafeStringValue(dic, "citylv");
		iconIndex = GetSafeIntValue(dic, "pic");
		// The head sprite name comes from PicManager, using the same "pic" value stored in
		// iconIndex.
		headIcon.GetComponent<UISprite>().spriteName = PicManager.GetHeadPhotoName(GetSafeIntValue(dic, "pic"));
		UserId = GetSafeIntValue(dic, "id");
		Type= GetSafeIntValue(dic, "type");
	}
	
	
	void item_OnClick(GameObject go)
	{
		if(item_OnClick_Handler != null)
		item_OnClick_Handler(go);
	}
		
	
}
