/*
 * Runs a single popup for choosing a friend to invite. ShowWindow finds the window object, stores
 * the instance and the two button callbacks, shows it, and calls Init. Init sends OP_FRIEND_LIST,
 * and ListSerRecvHandler fills the rows from the reply. Clicking a row moves selectFrame onto it
 * and records it in currentSelectItem. Show resets that choice on open and hides the frame on
 * close. The static m_Show flag refuses a second open while the window is up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using DNHelper;

public class InviteFriendListScript : DNWindow {

	
	public delegate void btn_OnClick_Del(GameObject go);
	
	public btn_OnClick_Del inviteBtn_OnClick_Handler;
	public btn_OnClick_Del moneyBtn_OnClick_Handler;
	
	public static InviteFriendListScript instance = null;
	
	public GameObject closeBtn;
	public GameObject moneyBtn;
	public GameObject inviteBtn;
	
	public GameObject scrollList;
	public GameObject selectFrame;
	public GameObject inviteListItem;

	public GameObject currentSelectItem;
	
	public InviteListItemScript NPCItem;
	
	public static bool m_Show = false;
	
	Dictionary<string, int> _listData = new Dictionary<string, int>();

	ArrayList _myFriendList = new ArrayList();

	public override void LGAwake ()
	{
		// These layout settings go to PublicViewCreate.AddListView. "num" is set on each reply to
		// the number of rows to add.
		_listData["row"] = 1;
		_listData["cols"] = 0;
		_listData["width"] = 120;
		_listData["height"] = 80;
		_listData["direction"] = 1;
		
		UIEventListener.Get( closeBtn ).onClick	=	new UIEventListener.VoidDelegate( closeBtn_OnClick );
		UIEventListener.Get( inviteBtn ).onClick	=	new UIEventListener.VoidDelegate( inviteBtn_OnClick );
		UIEventListener.Get( moneyBtn ).onClick	=	new UIEventListener.VoidDelegate( moneyBtn_OnClick );

		this.Bind(OpManager.OP_FRIEND_LIST , new SocketEventManager.RecvMsgEventHandler(ListSerRecvHandler));
	}
	
	void Start () {
	}
	
	private void closeBtn_OnClick(GameObject go)
	{
		this.Show(false);
	}
	private void inviteItem_OnClick(GameObject go)
	{
		NGUITools.SetActive(selectFrame, true);
		// The frame takes the row's x and y but keeps its z at -2.
		selectFrame.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -2);
		currentSelectItem = go;
	}
	private void inviteBtn_OnClick(GameObject go)
	{
		// The callback gets this window's own gameObject, not the row, so it has to read the
		// choice from currentSelectItem. It does not run at all until a row is chosen.
		if(inviteBtn_OnClick_Handler != null && currentSelectItem != null)
			inviteBtn_OnClick_Handler(gameObject);
	}
	
	private void moneyBtn_OnClick(GameObject go)
	{
		if(moneyBtn_OnClick_Handler != null)
			moneyBtn_OnClick_Handler(this.gameObject);
	}
	public static void ShowWindow(btn_OnClick_Del inviteBtnClickDel, btn_OnClick_Del moneyBtnClickDel)
	{
		// m_Show is static and is only cleared by Show(false), so one open window blocks every
		// other ShowWindow call.
		if(m_Show == false)
		{
			if(instance == null)
			{
				GameObject go_Window = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_InviteFriendList);
				if(go_Window == null)
				{
					Debug.LogError("InviteFriendList could not found");
					return;
				}
				
				go_Window.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
				instance = go_Window.GetComponent<InviteFriendListScript>();
				instance.inviteBtn_OnClick_Handler = inviteBtnClickDel;
				instance.moneyBtn_OnClick_Handler = moneyBtnClickDel;
				
				if(instance == null)
				{
					Debug.LogError("no instance");
				}
			}
			instance.Show(true);
			// Init runs on every open, so the friend list is requested again each time.
			instance.Init();
		}
		else
		{
			Debug.Log("can not show two at one time");
		}
	}
	public override void Show(bool bOpen)
	{
		if(bOpen){
			// A new opening starts with no row chosen; the invite handler still reads the choice
			// after closing the window.
			currentSelectItem = null;
			base.Show(true);
			m_Show = true;
		}else{
			// The selection frame is hidden on close.
			NGUITools.SetActive(selectFrame, false);
			base.Show(false);
			m_Show = false;
		}
		
	}
	void Init()
	{
		Dictionary<string, System.Object>	dic	 	=	new  Dictionary<string, System.Object>();
		dic["type"]		=	3;
		SendOP( OpManager.OP_FRIEND_LIST , dic );
	}
	
	void ListSerRecvHandler(int receiveOP,Dictionary<string, System.Object>	msg)
	{
		int ret = (int)msg["ret"];
		
		// A reply with a nonzero ret, or without a "friends" entry, leaves the rows as they were.
		if(ret == 0 && msg.ContainsKey("friends"))
		{
			List<object> friend = msg["friends"] as List<object>;
			int friendCount = friend.Count;
			// Rows are only ever added, never removed. With 3 rows and 5 friends, num is 2 and two
			// rows are appended. With fewer friends, the extra rows are just hidden.
			if(friendCount > _myFriendList.Count)
			{
				_listData["num"] = friendCount - _myFriendList.Count;
				_myFriendList = PublicViewCreate.AddListView(_listData, scrollList, inviteListItem, _myFriendList);
				
			}
			
			for(int i=0; i<_myFriendList.Count; i++)
			{
				GameObject itemObj = _myFriendList[i] as GameObject;
				if(i < friendCount)//show
				{
					Dictionary<string, System.Object> itemData = friend[i] as Dictionary<string, System.Object>;
					InviteListItemScript itemScript = itemObj.GetComponent<InviteListItemScript>();
					
					// The handler is set only once per row, because the rows are reused on every
					// reply.
					if(itemScript.item_OnClick_Handler == null)
					{
						itemScript.item_OnClick_Handler = new InviteListItemScript.item_OnClick_Del(inviteItem_OnClick);
					}
					itemScript.UpdateData(itemData);
					// Rows of type 2 stay hidden and are stored in NPCItem. If several rows have
					// type 2, the last one wins.
					if(itemScript.Type == 2)//NPC
					{
						NGUITools.SetActive(itemObj, false);
						NPCItem = itemScript;
					}
					else
					{
						NGUITools.SetActive(itemObj, true);
					}
				}
				else//hide
				{
					NGUITools.SetActive(itemObj,false);
				}
			}
		}
	}
}
