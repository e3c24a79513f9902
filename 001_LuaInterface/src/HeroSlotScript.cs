/*
 * A clickable slot that passes its own click to slot_OnClick_Handler when one is set. It also
 * holds a SubCitiesFriendInfo and head and slot objects for callers.
 */
using UnityEngine;

public class HeroSlotScript : DNWindow {
	public delegate void slot_OnClick_Del(GameObject go);
	public slot_OnClick_Del slot_OnClick_Handler;
	
	public SubCitiesFriendInfo heroInfo = new SubCitiesFriendInfo();
	
	public GameObject head;
	public GameObject slot;
	
	public override void LGAwake ()
	{
		UIEventListener.Get(this.gameObject).onClick = slot_OnClick;
	}
	
	void Start () {
	}
	void slot_OnClick(GameObject go)
	{
		if(slot_OnClick_Handler != null)
		slot_OnClick_Handler(go);
	}
}
