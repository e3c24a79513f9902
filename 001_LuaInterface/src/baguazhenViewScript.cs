/*
 * Drives a window of hero slots around an icon, fed by a sub-city state from the server. Init
 * shows the window and requests OP_MANORS_CREATE_INFO; the reply becomes subCitiesInfo.
 * SetBaGuaZhenView then sets slot visibility, the progress text and the icon sprite, and fills the
 * slots from the friend list once per IsInitialized cycle. Tapping a slot whose hero status is 0,
 * if the level check passes, opens the invite list and remembers that slot. A friend invite, or an
 * NPC invite confirmed in MCWindowScript, sends OP_MANORS_SUBCITIES_CREATE_INVITE and writes the
 * chosen hero into that slot locally. Tapping the icon at status 2 sends the create request, and
 * its success reloads everything through Init.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;
using ProtocolBuf;
using DataTable;

public class baguazhenViewScript : DNWindow
{
	public GameObject closeBtn;
	public UILabel nameTip;
	public UILabel progressTip;
	public UISprite baguaIcon;

	public List<GameObject> iconList;

	public SubCitiesInfo subCitiesInfo;

	public GameObject currentSelectedSlot;

	/// <summary>
	/// While this is false, the next SetBaGuaZhenView clears and refills every slot. It is set true
	/// after filling, so later refreshes update only the texts and the icon.
	/// </summary>
	private bool IsInitialized = false;

	public override void LGAwake ()
	{
		UIEventListener.Get (closeBtn).onClick = closeBtn_OnClick;
		UIEventListener.Get (baguaIcon.gameObject).onClick = BaGuaIcon_OnClick;

		Bind (OpManager.OP_MANORS_CREATE_INFO, ListSerResultHandler);
		Bind (OpManager.OP_MANORS_SUBCITIES_CREATE_INVITE, InviteSerResultHandler);
		Bind (OpManager.OP_MANORS_SUBCITIES_CREATE, SubCitiesCreateSerResultHanlder);
	}
	
	void Start ()
	{
			foreach (GameObject heroIcon in iconList) {
					NGUITools.SetActive (heroIcon.GetComponent<HeroSlotScript> ().head, false);
			}
		foreach (GameObject heroIconAddListener in iconList) {
				heroIconAddListener.GetComponent<HeroSlotScript> ().slot_OnClick_Handler = heroSlot_OnClick;
		}
	}

	void heroSlot_OnClick (GameObject go)
	{
			if (subCitiesInfo != null) {
                    //整理level
					int levelLimit = 0;
                    // State 2 requires a current manor level of 30, while state 1 and all other
                    // states require 0. For example, state 2 with level 25 shows message 1000124
                    // instead of the invite list.
                    switch(subCitiesInfo.state){
                            case 1:
                            levelLimit = 0;
                            break;
                            case 2: 
                            levelLimit = 30;
                            break;
                            default:
                            break;
                    }

					if (CommonData.GetManorsByID(CommonData.CurrentManorId).lev >= levelLimit) {
						if (go.GetComponent<HeroSlotScript>().heroInfo.status==0) {
							
							InviteFriendListScript.ShowWindow (inviteBtn_OnClick, moneyBtn_OnClick);
							// Remembered here for the invite callbacks, which all read the slot
							// from this field.
							currentSelectedSlot = go;
						} else {
							ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000123));
						}
					}else{
						ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000124));
					}
			}
	}
	//close button
	void closeBtn_OnClick (GameObject go)
	{
			Show(false);
	}

	void inviteBtn_OnClick (GameObject go)
	{
			// go is the invite list window; its currentSelectItem supplies the friend to invite.
			InviteFriendListScript inviteFriend = go.GetComponent<InviteFriendListScript> ();
			inviteFriend.Show (false);

			HeroSlotScript heroInfo = currentSelectedSlot.GetComponent<HeroSlotScript>();
			InviteListItemScript friendItem = inviteFriend.currentSelectItem.GetComponent<InviteListItemScript> ();

			Dictionary<string,object> inviteDic = new Dictionary<string, object> ();
			inviteDic ["id"] = CommonData.User.id;
			inviteDic ["invitedid"] = friendItem.UserId;
			// replaceid is sent only when the slot already holds hero info.
			if (heroInfo.heroInfo != null) {
					inviteDic ["replaceid"] = heroInfo.heroInfo.id;
			} 
			inviteDic ["isnpc"] = 0;
			SendOP (OpManager.OP_MANORS_SUBCITIES_CREATE_INVITE, inviteDic);
			// The slot shows the invited friend right after sending, without waiting for the
			// reply. Its status is 0, so SetHeroSlot draws it grey.
			heroInfo.heroInfo.id = (int)inviteDic["invitedid"];
			heroInfo.heroInfo.icon = friendItem.iconIndex;
			heroInfo.heroInfo.name = friendItem.heroName;
			heroInfo.heroInfo.status = 0;
			SetHeroSlot(heroInfo.heroInfo,heroInfo.head);
	}

	void moneyBtn_OnClick (GameObject go)
	{
			InviteFriendListScript inviteFriend = go.GetComponent<InviteFriendListScript> ();
			
			HeroSlotScript heroInfo = currentSelectedSlot.GetComponent<HeroSlotScript>();
			
			Dictionary<string,object> inviteDic = new Dictionary<string, object> ();
			inviteDic ["id"] = CommonData.User.id;
			inviteDic ["invitedid"] = inviteFriend.NPCItem.UserId;
			if (heroInfo.heroInfo != null) {
					inviteDic ["replaceid"] = heroInfo.heroInfo.id;
			}
			inviteDic ["isnpc"] = 1;
			// confirm 0 is the first step: a reply carrying "value" opens MCWindowScript with that
			// value, and its OK resends through MCOkBtn_OnClick with confirm 1.
			inviteDic ["confirm"] = 0;
			SendOP (OpManager.OP_MANORS_SUBCITIES_CREATE_INVITE, inviteDic);
	}

	void MCOkBtn_OnClick(GameObject go){
			InviteFriendListScript.instance.Show (false);
			MCWindowScript.instance.Show (false);
			
			HeroSlotScript heroInfo = currentSelectedSlot.GetComponent<HeroSlotScript> ();
			
			Dictionary<string,object> inviteDic = new Dictionary<string, object> ();
			inviteDic ["id"] = CommonData.User.id;
			inviteDic ["invitedid"] = InviteFriendListScript.instance.NPCItem.UserId;
			if (heroInfo.heroInfo != null) {
					inviteDic ["replaceid"] = heroInfo.heroInfo.id;
			}
			inviteDic ["isnpc"] = 1;
			inviteDic ["confirm"] = 1;
			SendOP (OpManager.OP_MANORS_SUBCITIES_CREATE_INVITE, inviteDic);
			heroInfo.heroInfo.id = (int)inviteDic["invitedid"];
			heroInfo.heroInfo.icon = InviteFriendListScript.instance.NPCItem.iconIndex;
			heroInfo.heroInfo.name = InviteFriendListScript.instance.NPCItem.heroName;
			// Status 1 makes SetHeroSlot draw the NPC head in white.
			heroInfo.heroInfo.status = 1;
			SetHeroSlot(heroInfo.heroInfo,heroInfo.head);
	}

	//激活按钮
	void BaGuaIcon_OnClick (GameObject go)
	{
			// The create request is sent only at status 2, the status for which SetBaGuaZhenView
			// sets the "baguazhen bagua dianjitai" sprite.
			if (subCitiesInfo!=null && subCitiesInfo.status==2) {
					Dictionary<string, object> temp = new Dictionary<string, object> ();
					temp ["id"] = CommonData.User.id;
					SendOP (OpManager.OP_MANORS_SUBCITIES_CREATE, temp);
			}
	}
	
	void SetHeroSlotVisibleByLevel (int level)
	{
			// Level 1 hides the odd-index slots and leaves the even ones (0, 2, 4, ...) as they
			// are. Level 2 activates all slots. Any other level changes nothing, including the
			// name text.
			switch (level) {
			case 1:
					for (int i = 0; i < iconList.Count; i++) {
							if (i % 2 != 0) {
									NGUITools.SetActive (iconList [i].GetComponent<HeroSlotScript>().slot, false);
							}
					}
					nameTip.text = string.Format (LanguageManager.GetInstance().Get(1000115),"一");
					break;
			case 2:
					for (int i = 0; i < iconList.Count; i++) {
							NGUITools.SetActive (iconList [i].GetComponent<HeroSlotScript>().slot, true);
					}
					nameTip.text = string.Format (LanguageManager.GetInstance().Get(1000115),"二");
					break;
			default:
					break;
			}
	}

	public void Init ()
	{
			Show(true);
					Dictionary<string,object> temp = new Dictionary<string, object> ();
					temp ["id"] = CommonData.User.id;
					SendOP (OpManager.OP_MANORS_CREATE_INFO, temp);
	}

	public override void Show (bool bopen)
	{
			if (bopen) {
					base.Show (true);
					
			} else {
					base.Show (false);
					//reset the flag of initialization, that means when next time b open it will request DB>update data>show.
					IsInitialized = false;
			}
	}

	void ListSerResultHandler (int receiveOP, Dictionary<string,object> msg)
	{

			// The waiting view is closed before ret is checked, so it also closes on failure.
			WaitingView.Close ();
			
			// ret is compared as text here, unlike the int casts in the other handlers.
			if (msg ["ret"].ToString ().Equals ("0")) {
					subCitiesInfo = new SubCitiesInfo (msg);
					SetBaGuaZhenView ();
			}
	}
    
	void InviteSerResultHandler (int receiveOP, Dictionary<string,object> msg)
	{
			if ((int)msg ["ret"] == 0) {
					if(msg.ContainsKey("value")){
							MCWindowScript.ShowWindow((int)msg["value"],MCOkBtn_OnClick);
					}else{
							//if msg ["ret"] ==0 ,means friend OR npc already INVITE,then we will request DB for up to date things.
							Init ();
					}
			}
	}
	
	void SubCitiesCreateSerResultHanlder (int receiveOP, Dictionary<string,object> msg)
	{
			if ((int)msg ["ret"] == 0) {
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000190));
				// Clearing the flag makes the reload rebuild the slots from the new friend list.
				IsInitialized = false;
				Init ();
			}
	}


	void SetBaGuaZhenView ()
	{	
		if (subCitiesInfo != null) {
			int temp_level=subCitiesInfo.state;
			SetHeroSlotVisibleByLevel (temp_level);

			List<object> processList=subCitiesInfo.process;
			string progressText=LanguageManager.GetInstance().Get(1000114);
			// The process list needs at least two entries, which fill the two placeholders of text
			// 1000114.
			string resultText=string.Format(progressText,processList[0],processList[1]);
			progressTip.text = resultText;
			
			int temp_status=subCitiesInfo.status;
			// Status 0 and 1 share one icon sprite; any other value keeps the current sprite.
			switch (temp_status) {
					
			case 0:
			case 1:
					baguaIcon.spriteName = "baguazhen bagua huitai";
					break;
			case 2:
					baguaIcon.spriteName = "baguazhen bagua dianjitai" ;
					break;
			default:
					break;
			}
			
			//init hero list once.
			if (!IsInitialized) {
					// need first clear the iconList
					foreach (GameObject heroIcon in iconList) {
							HeroSlotScript temp = heroIcon.GetComponent<HeroSlotScript> ();
							temp.heroInfo = new SubCitiesFriendInfo ();
							NGUITools.SetActive (temp.head, false);
					}
			
					// Up to four friends go into every second slot, matching the even slots left
					// visible at level 1: 3 friends fill slots 0, 2 and 4. Five or more fill slots
					// 0, 1, 2 and onward. iconList needs an entry at each computed index, so 4
					// friends need index 6.
					if (subCitiesInfo.friendsList.Count != 0) {
							int start_index=0;
							int increment=1;
							if(subCitiesInfo.friendsList.Count<=4){
									increment=2;
							}else{
									increment=1;
							}
							foreach(SubCitiesFriendInfo sf in subCitiesInfo.friendsList){
								HeroSlotScript hero_temp=iconList[start_index].GetComponent<HeroSlotScript>();
								hero_temp.heroInfo=sf;
								SetHeroSlot(sf,hero_temp.head);
								start_index+=increment;
							}
					}
					IsInitialized = true;
			}
		}
	}

	void SetHeroSlot (SubCitiesFriendInfo info, GameObject go)
	{
			// Sets the head sprite from info.icon, draws it grey for status 0 and white otherwise,
			// then activates the head.
			UISprite slot = go.GetComponent<UISprite>();
			slot.spriteName = PicManager.GetHeadPhotoName(info.icon);
			if (info.status == 0) {
					slot.color = Color.grey;
			} else {
					slot.color = Color.white;
			}
			NGUITools.SetActive (go, true);
	}
}
