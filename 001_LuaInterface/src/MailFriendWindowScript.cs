/*
 * A shared popup offers three actions on one mail contact: write mail to them, remove them as a
 * friend, or visit their manor. Show fetches the window object once and keeps its component in the
 * static instance. It then fills in the title, the contact's id and name, the parent window and
 * the head picture. The static m_bopen flag blocks a second open until a close path clears it.
 * Delete and view send server ops, and their replies come back to handlers bound in LGAwake. A
 * successful view reply switches the main menu to the other player's city using the stored id,
 * name and head id.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailFriendWindowScript: DNMonoBehaviour
{
	public UILabel Title;
	public GameObject ViewBtn;
	public GameObject MsgBtn;
	public GameObject DelBtn;
	public GameObject CloseBtn;
	private GameObject go_Parent;
	public string s_Name;
	public int id;
	/// <summary>
	/// Static and shared across calls to Show. It is set once from the fetched window's component
	/// and reused after that.
	/// </summary>
	private static MailFriendWindowScript instance;
	/// <summary>
	/// Set to true by Show and cleared by the close paths. While it is true, Show only logs a
	/// message and returns.
	/// </summary>
	private static bool m_bopen=false;
	/// <summary>
	/// Head picture id passed into Show. It is handed to the other-city menu when the view reply
	/// succeeds.
	/// </summary>
	private int m_HeadID;
	public override void LGAwake()
	{
		UIEventListener.Get(MsgBtn).onClick=OnSelectMsg;
		UIEventListener.Get(DelBtn).onClick=OnSelectDel;
		UIEventListener.Get(CloseBtn).onClick=OnSelectCancel;
		UIEventListener.Get(ViewBtn).onClick=OnSelectView;
		// Replies to the delete and view requests arrive through these bindings, not through the
		// button handlers.
		Bind(OpManager.OP_FRIEND_DEL, DelFriendResultHandler);
		Bind(OpManager.OP_MANORS_PLAYER_MANORSID, ViewFriendResultHandler);
	}
	/// <summary>
	/// title is the contact name; it fills the localized format string and is kept as s_Name.
	/// parent is the window that gets hidden when the view action is chosen.
	/// </summary>
	public static void Show(string title,int id,GameObject parent,int picID)
	{
		if(!m_bopen)
		{
			if(instance==null)
			{
				GameObject go=ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MailFriendWindow);
				
				if(go==null)
				{
					Debug.LogError("MailConfigWindow could not found");
					return;
				}
				go.transform.localPosition=new Vector3(0,0,-20);
				instance=go.GetComponent<MailFriendWindowScript>();
				
				if(instance==null)
				{
					Debug.LogError("no instance");
				}
			}
			string temp=LanguageManager.GetInstance().Get(1000146);
			// string.Format places title into the placeholder of localized text 1000146.
			string te=string.Format(temp,title);
			instance.Title.text=te;
			instance.s_Name=title;
			instance.id=id;
			instance.go_Parent=parent;
			instance.m_HeadID=picID;
			NGUITools.SetActive(instance.gameObject,true);
			m_bopen=true;
		}
		else
		{
			Debug.Log("can not show two at one time");
		}
	}
	/// <summary>
	/// Clearing m_bopen lets Show open the popup again, and touch input is switched back on.
	/// </summary>
	void OnSelectCancel(GameObject go)
	{
		NGUITools.SetActive(gameObject,false);
		m_bopen=false;
		
		TouchControler.isTouchAble=true;
	}
	void OnSelectMsg(GameObject go)
	{
		// The popup is closed first so m_bopen is cleared before the name and id are passed to the
		// write window.
		OnSelectCancel(gameObject);
		WriteMailWindowScript.Show(s_Name,id);
	}
	void OnSelectDel(GameObject go)
	{
		// The popup closes before the request goes out. The server takes a list of ids under
		// "ids", which here holds only this contact's id; the result appears later in
		// DelFriendResultHandler.
		OnSelectCancel(gameObject);
		Dictionary<string,object> msg = new Dictionary<string,object>();
		List<int> ids=new List<int>();
		ids.Add(id);
		msg["ids"]=ids;
		SendOP(OpManager.OP_FRIEND_DEL,msg);
	}
	void OnSelectView(GameObject go)
	{
		Dictionary<string,object> msg=new Dictionary<string,object>();
		msg["id"]=id;
		// Sent with the extra true argument. Its reply handler closes WaitingView.
		SendOP(OpManager.OP_MANORS_PLAYER_MANORSID,msg,true);
		GameObject parent=MainControll.GetInstance().go_MailView;
		if(parent!=null)
		{
			NGUITools.SetActive(parent,false);
		}
		// This path hides the mail view, this popup and the parent window and clears m_bopen, but
		// it does not change TouchControler.isTouchAble.
		NGUITools.SetActive(gameObject,false);
		NGUITools.SetActive(go_Parent,false);
		m_bopen=false;
	}
	private void DelFriendResultHandler(int receiveOP,Dictionary<string,object> msg)
	{
		// A ret of 0 shows localized text 1000196. Any other value shows the server's errmsg text.
		if(GetSafeIntValue(msg,"ret")==0)
		{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000196));
		}
		else
		{
			ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg,"errmsg"));
		}
	}
	
	private void ViewFriendResultHandler(int receiveOP,Dictionary<string,object> msg)
	{
		WaitingView.Close();
		// Only a ret of 0 changes the scene. Any other value just leaves the waiting view closed.
		if((int)msg["ret"]==0)
		{
			int manorID=GetSafeIntValue(msg,"manorid");
			SceneGameController.GetInstance().GetManorsMessage(manorID);
			// The player is marked as outside their own city before the main menu switches to the
			// other-city layout for this contact.
			SceneGameController.isInOwnCity=false;
			
			GameObject go=ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
			MainMenuViewScript script=go.GetComponent<MainMenuViewScript>();
			script.ChangeToOtherCityMenu(id,s_Name,m_HeadID);
			MainControll.GetInstance().ShowReturnButton();
		}
	}
	
}
