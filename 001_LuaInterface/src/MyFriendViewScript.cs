/*
 * Friends window with two tab menus. Pms switches between the recommended-friends view and the
 * my-friends view; MFPms switches the my-friends view between the friend list, the request list
 * and the add-friend panel. Tab changes and buttons send OP_FRIEND_LIST, OP_FRIEND_ADD or
 * OP_FRIEND_DEL requests, and the replies bound in LGAwake fill or refresh the row lists. init
 * wires both menus and opens a starting tab, so it must be called before the tabs respond.
 * Choosing a player opens FriendWindow, whose buttons route back here to add or delete a friend,
 * write mail, or visit that player's city through OP_MANORS_PLAYER_MANORSID.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyFriendViewScript : DNWindow
{
    #region add variables

    //add friend window Close key
    public GameObject Cancel;
	
	//add friend key
	public GameObject Add;
	
	//friend list
	public GameObject SurrFriendView;
	
	//my friend
	public GameObject MyFriendView;
	
	//my friend list
	public GameObject FriendList;
	
	//friend request list
	public GameObject RequestList;

    //recommended friend list
    public GameObject go_SurrFriendList;

    //update the list of recommended friends
    public GameObject go_UpdataSurFriendButton;

	//add friend
	public GameObject AddFriend;
	
	//friend's basic information
	public GameObject SurrFriendItem;
	
	//friend digest information
	public GameObject MyFriendItem;
	
	//friend request digest information
	public GameObject RequestItem;

    //menu bar
    public GameObject go_Pms;
    private PublicMenu1Script m_Pms;

    //friend menu bar
    public GameObject go_MFPms;
    private PublicMenu1Script m_MFPms;

	//add friend nickname input box
	public UILabel m_addname;

    /// <summary>
    /// Pooled friend rows. They grow when a reply has more entries than there are rows; surplus
    /// rows are hidden, not removed.
    /// </summary>
    ArrayList _myFriendList = new ArrayList();

	ArrayList _requestList = new ArrayList();

    /// <summary>
    /// Layout settings passed to PublicViewCreate; the num key is set on each reply to the number
    /// of rows to add.
    /// </summary>
    Dictionary<string, int> _friendData = new Dictionary<string, int>();

	Dictionary<string, int> _requestData = new Dictionary<string, int>();

    /// <summary>
    /// Grid layout of 3 rows by 2 columns, used each time the recommended list is recreated.
    /// </summary>
    Dictionary<string, int> _surFriendData = new Dictionary<string, int>();

    /// <summary>
    /// Null until the first type 4 reply; after that, its presence means old rows exist and must be
    /// destroyed first.
    /// </summary>
    ArrayList _surrFriendList;

    /// <summary>
    /// Saved by btnViewOnClick and read when the city id reply arrives, because that reply carries
    /// only the city.
    /// </summary>
    private int m_FriendID;
    private string m_FriendName;
    private int m_FriendHeadID;

    /// <summary>
    /// Friend chosen for deletion, kept while the confirm dialog is open.
    /// </summary>
    private int curSelFriendID;
    
    /// <summary>
    /// Limits the automatic recommended-list request to the first time that tab opens; the refresh
    /// button requests again regardless.
    /// </summary>
    private bool b_hasGetSurFriendData = false;

    /// <summary>
    /// Only its numeric values are used, as indexes into MFPms.m_items; index 0 is the friend-list
    /// tab.
    /// </summary>
    private enum AddFriendType
    {
        Add = 0,
        Ignore = 1,
    }

    /// <summary>
    /// Fetches the menu component from go_Pms on first use and caches it; MFPms below works the
    /// same way.
    /// </summary>
    public PublicMenu1Script Pms 
    {
        get
        {
            if (m_Pms == null)
            {
                m_Pms = go_Pms.GetComponent<PublicMenu1Script>();
            }
            return m_Pms;
        }
    }

    public PublicMenu1Script MFPms
    {
        get
        {
            if (m_MFPms == null)
            {
                m_MFPms = go_MFPms.GetComponent<PublicMenu1Script>();
            }
            return m_MFPms;
        }
    }
    #endregion

	public override void LGAwake ()
    {
    #region awake
		UIEventListener.Get (Cancel).onClick = CancelOnClickHandler;
		UIEventListener.Get (Add).onClick = AddOnClickHandler;
		
		// Friend rows are laid out two to a row at 440 by 125; request rows use one column.
		_friendData["row"] = 0;
		_friendData["cols"] = 2;
		_friendData["width"] = 440;
		_friendData["height"] = 125;
		_friendData["direction"] = 0;
		
		_requestData["row"] = 0;
		_requestData["cols"] = 1;
		_requestData["width"] = 0;
		_requestData["height"] = 125;
		_requestData["direction"] = 0;

        _surFriendData["row"] = 3;
        _surFriendData["cols"] = 2;
        _surFriendData["width"] = 440;
        _surFriendData["height"] = 150;

        UIEventListener.Get(go_UpdataSurFriendButton).onClick = UpdataSurFriendBtnOnClickHandler;

		// Replies to these op codes arrive in the handlers below, which read the reply type to
		// choose the list.
		Bind(OpManager.OP_FRIEND_LIST, ListSerResultHandler);
		
		Bind(OpManager.OP_FRIEND_ADD, AddSerResultHandler);
		
		Bind(OpManager.OP_FRIEND_DEL, DelSerResultHandler);

        Bind(OpManager.OP_MANORS_PLAYER_MANORSID, RecvManorsID);
    #endregion
	}
	
	void AddOnClickHandler (GameObject target)
    {
		// An empty nickname sends nothing. Otherwise this sends the same type 0 add request the
		// rows use, but with the typed name and id 0.
		if (m_addname.text != string.Empty)
        {
			Dictionary<string, object> dic = new Dictionary<string, object> ();
			dic ["type"] = 0;
			dic ["name"] = m_addname.text;
			dic ["id"] = 0;
			SendOP (OpManager.OP_FRIEND_ADD, dic, true);
		}
    }

	/// <summary>
	/// Add and Ignore on a request row both send OP_FRIEND_ADD with the row's name and id as
	/// strings; they differ only in type 0 or 1.
	/// </summary>
	void AddItemOnClickHandler (Dictionary<string, object> dic)
    {
		Dictionary<string, object> send = new Dictionary<string, object> ();
		send ["type"] = 0;
		send ["name"] = dic["name"].ToString();
		send ["id"] = dic["id"].ToString();		
		SendOP (OpManager.OP_FRIEND_ADD, send, true);
    }

	void IgnoreItemOnClickHandler (Dictionary<string, object> dic)
    {
		Dictionary<string, object> send = new Dictionary<string, object> ();
		send ["type"] = 1;
		send ["name"] = dic["name"].ToString();
		send ["id"] = dic["id"].ToString();
		SendOP (OpManager.OP_FRIEND_ADD, send, true);
    }
	
	void ListSerResultHandler (int receiveOP, Dictionary<string, object> msg)
    {
		// The waiting indicator is closed before the reply is read, whatever it contains.
		WaitingView.Close ();
		
		// A reply without type is ignored; one with type but no friends key hides every friend and
		// request row.
		if(msg.ContainsKey("type"))
        {
			if(msg.ContainsKey("friends"))
            {
				List<object> friends = (List<object>)msg["friends"];
				int friendNum = friends.Count;

                // type echoes the request: 0 is the friend list, 1 the request list and 4 the
                // recommended list, as sent by the tab handlers.
                int type =  (int)msg["type"];
                
                switch (type)
                {
					case 0:
						// Rows are added only for the shortfall; for example, 5 friends with 3
						// existing rows adds 2. Rows beyond the friend count are hidden below.
						if(friendNum > _myFriendList.Count){
							_friendData ["num"] = friendNum - _myFriendList.Count;
							_myFriendList = PublicViewCreate.AddListView (_friendData, FriendList, MyFriendItem, _myFriendList);
						}
						
						for (int i = 0; i < _myFriendList.Count; ++i) {
							GameObject item = (GameObject)_myFriendList [i];
							if (i < friendNum) {
								NGUITools.SetActive(item, true);
								
                                Dictionary<string, object> friend = friends[i] as Dictionary<string, object>;

								FriendItemScript script = item.GetComponent<FriendItemScript>();
								// The handler is assigned only when empty, so a reused row keeps a
								// single handler.
								if (script.ItemClickHandler == null) {
									script.ItemClickHandler = FriendItemOnClick;
								}
								FriendData fd = new FriendData(friend);
								script.UpdateData(fd);
							} else {
								NGUITools.SetActive(item, false);
							}
						}
						break;
					case 1:
						if(friendNum > _requestList.Count){
							_requestData ["num"] = friendNum - _requestList.Count;
							_requestList = PublicViewCreate.AddListView (_requestData, RequestList, RequestItem, _requestList);
						}
						
						for (int i = 0; i < _requestList.Count; ++i) {
							GameObject item = (GameObject)_requestList [i];
							if (i < friendNum) {
								NGUITools.SetActive (item, true);
								
                                Dictionary<string, object> friend = friends[i] as Dictionary<string, object>;
								RequestItemScript script = item.GetComponent<RequestItemScript> ();
								// The earlier subscription is removed first so a reused row keeps
								// one Add handler, while Ignore is replaced.
								script.AddItemClickHandler -= AddItemOnClickHandler;
								script.AddItemClickHandler += AddItemOnClickHandler;
								script.IgnoreItemClickHandler = IgnoreItemOnClickHandler;
								script.UpdateData(friend);
							} else {
								NGUITools.SetActive (item, false);
							}
						}
						break;
                    case 4:
                        {
                            // Recommended rows are rebuilt on every reply: existing
                            // FriendItemScript children are destroyed, then a fresh grid is
                            // created.
                            if (_surrFriendList != null)
                            {
                                FriendItemScript[] childs = go_SurrFriendList.GetComponentsInChildren<FriendItemScript>();
                                if (childs != null)
                                {
                                    foreach (FriendItemScript child in childs)
                                    {
                                        Destroy(child.gameObject); 
                                    }
                                }
                            }

                            _surrFriendList = PublicViewCreate.CreateListView(_surFriendData, go_SurrFriendList, SurrFriendItem);

                            for (int i = 0; i < _surrFriendList.Count; i++)
                            {
                                GameObject item = _surrFriendList[i] as GameObject;
                                // Entries beyond the grid's row count are not shown, and rows
                                // beyond friendNum are hidden.
                                if (i < friendNum)
                                {
                                    Dictionary<string, object> friend = friends[i] as Dictionary<string, object>;
                                    FriendItemScript script = item.GetComponent<FriendItemScript>();
                                    if (script != null)
                                    {
                                        if (script.ItemClickHandler == null)
                                        {
                                            script.ItemClickHandler = SubItemOnClick;
                                        }
                                        FriendData fd = new FriendData(friend);
                                        Debug.Log(fd.LBS);
                                        script.UpdateData(fd);
                                        // Clears the row's IsFriend label for recommended players.
                                        script.IsFriend.text = string.Empty;
                                    }
                                }
                                else
                                {
                                    NGUITools.SetActive(item, false);
                                }
                            }
                        }
                        break;
					}
			} else {
				foreach (GameObject item in _myFriendList) {
					NGUITools.SetActive (item, false);
				}
				foreach (GameObject item in _requestList) {
					NGUITools.SetActive (item, false);
				}
			}
		}
	}
	
	void AddSerResultHandler (int receiveOP, Dictionary<string, object> msg)
    {
		WaitingView.Close ();
		
		// ret is read by direct cast, so the reply must carry an int under that key.
		int ret = (int)msg["ret"];
		if(ret == 0)
        {
			// On the request tab, success re-requests the request list to refresh it; on other
			// tabs it clears the nickname box.
			if(MFPms.nowIndex == 1){
				Dictionary<string, object> send = new Dictionary<string, object> ();
				send["type"] = 1;
				SendOP (OpManager.OP_FRIEND_LIST, send, true);
			}else{
				m_addname.text = string.Empty;
			}
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1100804));
		}
	}
	
	void DelSerResultHandler (int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();

		int ret = (int)msg["ret"];
		if(ret == 0)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1100804));
            // Re-selecting tab 0 sends a fresh friend-list request, so the deleted friend is gone
            // from the list.
            MFPms.ItemOnClickHandler(MFPms.m_items[(int)AddFriendType.Add]);
		}
	}

   

    public void Switch(int index)
	{
	switch (index)
    {
        case 0:
            {
                NGUITools.SetActive(SurrFriendView, false);
                NGUITools.SetActive(MyFriendView, true);
                // Entering the my-friends view always selects its friend-list tab, which requests
                // the list again.
                MFPms.ItemOnClickHandler(MFPms.m_items[(int)AddFriendType.Add]);
            }
            break;
        case 1:
            {
                // Switching to this view does not change the MFPms tab or its lists.
                NGUITools.SetActive(SurrFriendView, true);
                NGUITools.SetActive(MyFriendView, false);
                //send request
                if (!b_hasGetSurFriendData)
                {
                    Dictionary<string, object> dic = new Dictionary<string, object>();
                    dic["type"] = 4;
                    SendOP(OpManager.OP_FRIEND_LIST, dic, true);
                    b_hasGetSurFriendData = true;
                }
            }
            break;
        }
	}
	
	public void MyFriendSwitch(int index)
    {
        // Tabs 0 and 1 request their list each time they are picked; tab 2 only shows the add
        // panel and sends nothing.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        switch (index)
        {
            case 0:
                dic["type"] = 0;
                SendOP(OpManager.OP_FRIEND_LIST, dic, true);
                NGUITools.SetActive(FriendList, true);
                NGUITools.SetActive(RequestList, false);
                NGUITools.SetActive(AddFriend, false);
                break;
            case 1:
                dic["type"] = 1;
                SendOP(OpManager.OP_FRIEND_LIST, dic, true);
                NGUITools.SetActive(FriendList, false);
                NGUITools.SetActive(RequestList, true);
                NGUITools.SetActive(AddFriend, false);
                break;
            case 2:
                NGUITools.SetActive(FriendList, false);
                NGUITools.SetActive(RequestList, false);
                NGUITools.SetActive(AddFriend, true);
                break;
        }
	}

    public void init(int index)
    {
        // Handlers are assigned with =, so repeated init calls replace them instead of stacking.
        // Pms opens at tab 0, and MFPms opens at the given index; for example, 1 opens the request
        // list.
        Pms.ItemClickHandler = Switch;
        MFPms.ItemClickHandler = MyFriendSwitch;
        
        Pms.ItemOnClickHandler(Pms.m_items[0]);
        MFPms.ItemOnClickHandler(MFPms.m_items[index]);

        // Clears the pending friend-request count once the window has opened.
        CommonData.FriendRequestNum = 0;
    }
    #region event
    void CancelOnClickHandler(GameObject target)
	{
        Show(false);
	}

    public override void Show(bool show)
    {
        base.Show(show);
    }

    void FriendItemOnClick(FriendData data)
    {
        // Friend and stranger clicks differ only in window type, which btnFriendOnClick later
        // reads to choose delete or add.
        FriendWindow.Show(data.name, string.Empty, null, FriendWindow.FriendWindowType.Friend, data.id,data.picid);
        FriendWindow.instance.btnFriendOnClickHandler = btnFriendOnClick;
        FriendWindow.instance.btnMsgOnClickHandler = btnMsgOnClick;
        FriendWindow.instance.btnViewOnClickHandler = btnViewOnClick;
    }

    void SubItemOnClick(FriendData data)
    {
        FriendWindow.Show(data.name, string.Empty, null, FriendWindow.FriendWindowType.Stranger, data.id, data.picid);
        FriendWindow.instance.btnFriendOnClickHandler = btnFriendOnClick;
        FriendWindow.instance.btnMsgOnClickHandler = btnMsgOnClick;
        FriendWindow.instance.btnViewOnClickHandler = btnViewOnClick;
    }

    //Add, Delete Friends
    void btnFriendOnClick(int friendID, string friendName)
    {
        FriendWindow.instance.Show(false);
        Dictionary<string, object> data = new Dictionary<string, object>();

        // The window type is still read after the window has been hidden above.
        switch (FriendWindow.instance.currentWindowType)
        {
            //object is my friend
            case FriendWindow.FriendWindowType.Friend:
                curSelFriendID = friendID; 
                ConfigWindow.Show(string.Format(LanguageManager.GetInstance().Get(1000360),friendName),
                   string.Empty, IdentifyDelFriend);
                break;
            //object is not my friend
            case FriendWindow.FriendWindowType.Stranger:
                data["type"] = 0;
                data["name"] = friendName;
                data["id"] = friendID;
                // Sent without the third argument, unlike the other requests in this window.
                SendOP(OpManager.OP_FRIEND_ADD, data);
                break;
            default:
                break;
        }
    }

    //confirm to delete friends
    void IdentifyDelFriend(bool bselect)
    {
       // Deletion happens only on confirm; the chosen id is sent as a one-element ids list.
       if (bselect)
       {
            Dictionary<string, object> data = new Dictionary<string, object>();
            List<int> idList = new List<int>();
            idList.Add(curSelFriendID);
            data["ids"] = idList;
            SendOP(OpManager.OP_FRIEND_DEL, data, true);
       }
    }

    //Write a letter
    void btnMsgOnClick(int friendID, string friendName)
    {
        FriendWindow.instance.Show(false);
        WriteMailWindowScript.Show(friendName, friendID);
    }

    //see detail
    void btnViewOnClick(int friendID, string friendName, int picID)
    {
        // Saved for RecvManorsID; both windows close at once without waiting for the reply.
        m_FriendID = friendID;
        m_FriendName = friendName;
        m_FriendHeadID = picID;
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["id"] = friendID;
        SendOP(OpManager.OP_MANORS_PLAYER_MANORSID, dic, true);

        FriendWindow.instance.Show(false);
        Show(false);
    }

    //refrsh the list of recommeded friends
    void UpdataSurFriendBtnOnClickHandler(GameObject target)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["type"] = 4;
        SendOP(OpManager.OP_FRIEND_LIST, dic, true);
    }

    //receive notification of city id
    void RecvManorsID(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();

        // On success, loads the player's city, marks that the user is not in their own city,
        // switches the main menu to that player's info and shows the return button.
        if ((int)msg["ret"] == 0)
        {
            int cityid = GetSafeIntValue(msg, "manorid");
            SceneGameController.GetInstance().GetManorsMessage(cityid);
            SceneGameController.isInOwnCity = false;
            GameObject menuObj = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
            MainMenuViewScript mms = menuObj.GetComponent<MainMenuViewScript>();
            mms.ChangeToOtherCityMenu(m_FriendID, m_FriendName, m_FriendHeadID);
            MainControll.GetInstance().ShowReturnButton();
        }
    }
    #endregion
}
