/*
 * Runs the chat window. It wires the NGUI buttons and server op callbacks, builds outgoing
 * messages and lays out incoming ones. Tab clicks reach Switch through the Pms controller. Switch
 * shows the public, team or private panel and keeps curType and IsPublic in step through
 * ChangeTab. Attachments from ItemShowFunc or HeroShowFunc are held in both payload dictionaries
 * until a send handler merges them with the typed text. The handler then serializes everything as
 * JSON for ChatManager and clears both payloads. Clicking a name opens FriendWindow, whose buttons
 * add or delete friends, jump to private chat or visit that player's manor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 聊天界面相关MonoBehaviour脚本控制类
/// </summary>
public class ChatViewScript: DNWindow
{
   
    public GameObject Send;/*发送按钮*/
    public GameObject PrivateSend;/*私聊发送按钮*/
    public GameObject Cancel;/*取消按钮*/

    public GameObject PublicView;/*公聊界面*/
    public GameObject TeamView;/*战队界面*/
    public GameObject PrivateView;/*私聊界面*/
  
    public GameObject FriendList;/*好友列表*/
    public GameObject ChatFriendItem;/*好友列表条目*/

    public UILabel PrivateMsgText;/*私聊内容text*/
    public UILabel PrivateMsgTarget;/*私聊目标对象text*/

    public GameObject go_PublicScroll;
    public GameObject go_PrivateScroll;

    public GameObject go_PublicText;
    public GameObject go_PrivateText;

    /// <summary>
    /// These three fields are set together by btnViewOnClick and read by RecvManorsID when the
    /// manor reply arrives, so they carry the chosen player across the server round trip.
    /// </summary>
    int m_FriendID; // 最新的频道内玩家的ID
    string m_FriendName; // 最新的频道内某个玩家的名字
    int m_FriendHeadID; // 最新的频道内某个玩家的头像ID
    /// <summary>
    /// LGAwake names the sprites in list order starting at 1. That sprite name is the text that
    /// ExpressSelOnClickHandler inserts into the input.
    /// </summary>
    public List<GameObject> list_Express = new List<GameObject>();//表情
    /// <summary>
    /// Both send handlers destroy every object in this list and then clear it.
    /// </summary>
    List<GameObject> list_InputExpress = new List<GameObject>();//表情

   
    /// <summary>
    /// 当前公共聊天内容显示字典
    /// </summary>
    public Dictionary<string, object> _publicShowInfoDic = new Dictionary<string, object>();
    /// <summary>
    /// 当前私聊聊天内容显示字典
    /// </summary>
    public Dictionary<string, object> _privateShowInfoDic = new Dictionary<string, object>();

  
    /// <summary>
    /// These are the layout parameters passed to PublicViewCreate.AddListView. LGAwake sets the
    /// fixed keys, and ListSerResultHandler adds "num", the number of rows to append.
    /// </summary>
    Dictionary<string, int> _friendListDic = new Dictionary<string, int>();//好友列表数据字典
    /// <summary>
    /// This is the pool of friend row objects returned by AddListView. When the list gets shorter,
    /// extra rows are hidden and reused rather than destroyed.
    /// </summary>
    System.Collections.ArrayList _myFriendList = new System.Collections.ArrayList();//好友列表集合
    /// <summary>
    /// Applies to the public panel only. True sends to the public channel. False sends the public
    /// input privately to the name in lab_ToLab. ChangeTab flips it.
    /// </summary>
    private bool IsPublic = true;

    /// <summary>
    /// This is the vertical slot counter for List. Each item is placed at y = sum * -40, then sum
    /// grows by 1.5 for system messages and by 1 otherwise.
    /// </summary>
    public float sum;
    /// <summary>
    /// This is the same kind of counter for PrivateList, but it grows by whatever
    /// ChatItemScript.UpdateData returns.
    /// </summary>
    public int psum;

    TapButtonsController m_Pms;
    /// <summary>
    /// 聊天频道——公聊/私聊
    /// </summary>
    public GameObject go_Pms;
    /// <summary>
    /// Fetches the tab controller on first use and hooks Switch as its click callback. Code that
    /// reaches tabs through Pms (init, btnMsgOnClick) therefore always has Switch attached.
    /// </summary>
    public TapButtonsController Pms
    {
        get
        {
            if (m_Pms == null)
            {
                m_Pms = go_Pms.GetComponent<TapButtonsController>();
                m_Pms.TapButtonsOnClick = Switch;
            }
            return m_Pms;
        }
    }

    public UILabel PublicMsgText;
    public GameObject publicInput;
    public UIInput toInput;
    public UIInput contentInput;
    public UILabel lab_Content;
    public GameObject pre_Express;
    public GameObject go_ContentPar;
    public GameObject go_TabLab;
    public UILabel lab_ToLab;
    public UILabel lab_PrivateToLab;
    /// <summary>
    /// This is the selected private chat target: either a friend row or the bare object built by
    /// btnMsgOnClick. PrivateSendOnClickHandler reads the receiver name from its
    /// ChatFriendItemScript.
    /// </summary>
    GameObject NowSedObj;
    /// <summary>
    /// Records which panel is active. It decides which input gets an emoticon and whether ChangeTab
    /// does anything.
    /// </summary>
    ContentType curType;

    /// <summary>
    /// Sets the fixed layout keys for the friend list and hooks the emoticon open, close and select
    /// buttons.
    /// </summary>
    public override void LGAwake()
    {
        _friendListDic["row"] = 0;//如果调用DragListView包，这是必须输入的参数
        _friendListDic["cols"] = 1;//如果调用DragListView包，这是必须输入的参数
        _friendListDic["width"] = 440;//如果调用DragListView包，这是必须输入的参数
        _friendListDic["height"] = 40;//如果调用DragListView包，这是必须输入的参数
        _friendListDic["direction"] = 0;//如果调用DragListView包，这是必须输入的参数
        UIEventListener.Get(go_ExpressIcon).onClick = ExpressIconOnClickHandler;
        UIEventListener.Get(go_ExpressClose).onClick = ExpressCloseOnClickHandelr;

        // With three emoticon objects, they get the sprite names "1", "2" and "3" in list order.
        int i = 1;
        foreach (GameObject go in this.list_Express)
        {
            UIEventListener.Get(go).onClick = ExpressSelOnClickHandler;
            go.GetComponent<UISprite>().spriteName = i.ToString();
            i++;
        }
    }
    // Use this for initialization
    void Start()
    {
        // The two send buttons use the custom button script's callback rather than
        // UIEventListener.
        Send.GetComponent<PublicButton1Script>().OnClickHandler = SendOnClickHandler;
        PrivateSend.GetComponent<PublicButton1Script>().OnClickHandler = PrivateSendOnClickHandler;

        UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
        UIEventListener.Get(go_TabLab).onClick = ChangeTab;

        // Server replies are routed by op code: friend list, add, delete and manor lookup each
        // have a handler below.
        Bind(OpManager.OP_FRIEND_LIST, ListSerResultHandler);
        Bind(OpManager.OP_FRIEND_ADD, AddSerResultHandler);
        Bind(OpManager.OP_FRIEND_DEL, DelSerResultHandler);
        Bind(OpManager.OP_MANORS_PLAYER_MANORSID, RecvManorsID);
    }

    #region 创建好友列表
    /// <summary>
    /// 从服务器获取到玩家信息后的回调函数：创建好友列表
    /// </summary>
    private void ListSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        // A reply missing either key is ignored completely.
        if (msg.ContainsKey("type") && msg.ContainsKey("friends"))
        {
            List<object> friendsList = msg["friends"] as List<object>;
            int FriendNum = friendsList.Count;

            int type = (int)msg["type"];
            // Only Friend type lists update the rows. Other list types fall through with no
            // effect.
            if (type == (int)FriendWindow.FriendWindowType.Friend)
            {
                // The pool only grows, and only by the shortfall. With 3 pooled rows and 5
                // friends, num = 2 new rows are appended.
                if (FriendNum > _myFriendList.Count)
                {
                    _friendListDic["num"] = FriendNum - _myFriendList.Count;
                    _myFriendList = PublicViewCreate.AddListView(_friendListDic, FriendList, ChatFriendItem, _myFriendList);
                }

                Dictionary<string, object> friendInfo;
                for (int i = 0; i < _myFriendList.Count; i++)
                {
                    GameObject FriendItem = _myFriendList[i] as GameObject;
                    // Rows beyond the friend count stay in the pool, hidden and without a click
                    // handler, so hidden rows cannot be selected.
                    if (i < FriendNum)
                    {
                        NGUITools.SetActive(FriendItem, true);

                        friendInfo = friendsList[i] as Dictionary<string, object>;

                        ChatFriendItemScript scr = FriendItem.GetComponent<ChatFriendItemScript>();
                        scr.UpdateData(friendInfo["name"].ToString(), false);

                        UIEventListener.Get(FriendItem).onClick = FriendListItemOnClickHandler;
                    }
                    else
                    {
                        UIEventListener.Get(FriendItem).onClick = null;
                        NGUITools.SetActive(FriendItem, false);
                    }
                }

                // btnMsgOnClick sets this flag. Once the list arrives, the row whose name matches
                // JumpName is selected as if clicked. The flag is then cleared so later refreshes
                // do not select it again.
                if (JumpToPrivateText)
                {
                    foreach (GameObject go in _myFriendList)
                    {
                        ChatFriendItemScript chatItemScript = go.GetComponent<ChatFriendItemScript>();
                        if (chatItemScript != null)
                        {
                            if (chatItemScript.PlayerName == JumpName)
                            {
                                FriendListItemOnClickHandler(go);
                                JumpToPrivateText = false;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Index 0 is public, 1 is team and 2 is private. Any other index changes nothing.
    /// </summary>
    public void Switch(int index)
    {
        switch (index)
        {
            case 0:
                NGUITools.SetActive(PublicView, true);
                NGUITools.SetActive(TeamView, false);
                NGUITools.SetActive(PrivateView, false);

                NGUITools.SetActive(go_PublicScroll, true);
                NGUITools.SetActive(go_PrivateScroll, false);

                NGUITools.SetActive(go_PublicText, true);
                NGUITools.SetActive(go_PrivateText, false);

                //滚动条回滚到初始化位置
                UIDraggablePanel dragPanel = List.GetComponent<UIDraggablePanel>();
                dragPanel.UpdateScrollbars(true);
                dragPanel.SetDragAmount(0, 1, false);

                // curType is set before ChangeTab because ChangeTab only acts in publicContent.
                // Coming back to this tab therefore always returns the public input to public
                // mode.
                curType = ContentType.publicContent;
                
                if (!IsPublic)
                {
                   
                    ChangeTab(go_TabLab);
                }

                break;
            case 1:
                NGUITools.SetActive(PublicView, false);
                NGUITools.SetActive(TeamView, true);
                NGUITools.SetActive(PrivateView, false);
                break;
            case 2:
                // 更换新的聊天对象之前，先取消上一个聊天对象的选中状态
                if (NowSedObj != null)
                {
                    // 取消上一个聊天对象的选中状态
                    ChatFriendItemScript scr1 = NowSedObj.GetComponent<ChatFriendItemScript>();
                    scr1.UpdateData(string.Empty, false);

                    // 将上一个聊天对象置为空
                    NowSedObj = null;
                }
             
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic["type"] = (int)FriendWindow.FriendWindowType.Friend;
                // Requests a fresh friend list. The rows are rebuilt in ListSerResultHandler when
                // the reply arrives.
                SendOP(OpManager.OP_FRIEND_LIST, dic);

                PrivateMsgTarget.text = string.Empty;

                NGUITools.SetActive(PublicView, false);
                NGUITools.SetActive(TeamView, false);
                NGUITools.SetActive(PrivateView, true);

                NGUITools.SetActive(go_PublicScroll, false);
                NGUITools.SetActive(go_PrivateScroll, true);

                NGUITools.SetActive(go_PublicText, false);
                NGUITools.SetActive(go_PrivateText, true);

                // curType still holds the previous panel here, so ChangeTab only runs when the
                // user came from the public panel, and it sets IsPublic to false.
                if (IsPublic)
                {
                    ChangeTab(go_TabLab);
                }

                UIDraggablePanel priDragPanel = PrivateList.GetComponent<UIDraggablePanel>();
                priDragPanel.UpdateScrollbars(true);
                priDragPanel.SetDragAmount(0, 1, false);

                curType = ContentType.privateContent;
                break;
        }
    }
    /// <summary>
    /// Switches the public input between public and direct mode. Direct mode clears lab_ToLab so a
    /// receiver must be entered. Public mode shows a fixed localized label. Outside the public
    /// panel it does nothing.
    /// </summary>
    private void ChangeTab(GameObject go)
    {
        if (curType == ContentType.publicContent)
        {
            if (IsPublic)
            {
                go_TabLab.GetComponent<UILabel>().text = LanguageManager.GetInstance().Get(1000277);
                lab_ToLab.text = string.Empty;
                IsPublic = false;
            }
            else
            {
                go_TabLab.GetComponent<UILabel>().text = LanguageManager.GetInstance().Get(1000276);
                lab_ToLab.text = LanguageManager.GetInstance().Get(1000280);
                IsPublic = true;
            }
        }
    }

    /// <summary>
    /// An empty text is rejected with a message. Nothing is sent or cleared in that case, or when
    /// direct mode has no receiver.
    /// </summary>
    private void SendOnClickHandler()
    {
        #region 公共聊天发送
        if (PublicMsgText.text != string.Empty)
        {

            Dictionary<string, object> dic = new Dictionary<string, object>();
           

            dic["sender"] = CommonData.User.name;
            dic["id"] = CommonData.User.id;  //发送人的id
            if ( IsPublic)
            {
                dic["receiver"] = string.Empty;
                dic["channel"] = (int)ContentType.publicContent;
            }
            else
            {
                // The message is aborted here before anything is cleared, so the typed text and
                // any attachment remain for a retry.
                if (lab_ToLab.text == string.Empty)
                {
                    ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000302));
                    return;
                }
                dic["receiver"] = lab_ToLab.text;
                dic["channel"] = (int)ContentType.privateContent;
            }
            // The typed text joins any "infos" attachment already in the dictionary. The whole
            // dictionary goes out as one JSON string under "msg".
            _publicShowInfoDic["content"] = PublicMsgText.text;
            string publicShowInfo = Json.Serialize(_publicShowInfoDic);
            dic["msg"] = publicShowInfo;

            ChatManager.GetInstance().SendMsg(dic);

            contentInput.text = string.Empty;
            foreach (GameObject go in this.list_InputExpress)
            {
                Destroy(go);
            }
            list_InputExpress.Clear();
            // Both payloads are cleared because ItemShowFunc and HeroShowFunc write the same
            // attachment into each. Clearing only one would resend the attachment from the other
            // panel.
            _publicShowInfoDic.Clear();
            _privateShowInfoDic.Clear();
        }
        else
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000303));
        }
        #endregion
    }


    /// <summary>
    /// A send needs both text and a selected target. If both are missing, only the empty text
    /// message appears, because that branch is tested first.
    /// </summary>
    private void PrivateSendOnClickHandler()
    {
        #region 私聊发送

        if (PrivateMsgText.text != string.Empty && NowSedObj != null)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["sender"] = CommonData.User.name;
            dic["id"] = CommonData.User.id;
            dic["channel"] = (int)ContentType.privateContent;

            ChatFriendItemScript itemScript = NowSedObj.GetComponent<ChatFriendItemScript>();
            // The receiver is taken from the row script's PlayerName, not from the target label
            // text.
            dic["receiver"] = itemScript.PlayerName;

            _privateShowInfoDic["content"] = PrivateMsgText.text;
            string privateShowInfo = Json.Serialize(_privateShowInfoDic);
            dic["msg"] = privateShowInfo;

            ChatManager.GetInstance().SendMsg(dic);

            toInput.text = string.Empty;
            foreach (GameObject go in this.list_InputExpress)
            {
                Destroy(go);
            }
            list_InputExpress.Clear();
            _privateShowInfoDic.Clear();
            _publicShowInfoDic.Clear();
        }
        else if (PrivateMsgText.text == string.Empty)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000156));
        }
        else if (NowSedObj == null)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000157));
        }
        #endregion
    }
    public GameObject List;
    public GameObject ChatItem;
    public GameObject PrivateList;
    public GameObject Tips;
    /// <summary>
    /// Every message is added to List, so the public panel shows all channels. Private messages
    /// also get a second copy in PrivateList, positioned by its own counter.
    /// </summary>
    public void AddItem(ChatItemInfo info)
    {
        GameObject go;
        UIDraggablePanel priDragPanel = null;
        go = NGUITools.AddChild(List, ChatItem);
        ChatItemScript itemScript = go.GetComponent(typeof(ChatItemScript)) as ChatItemScript;
       
        int up = itemScript.UpdateData(info);
        itemScript.OnPressHandler = OnPressChatItem;
        itemScript.nameLabOnClickHandler = NameLabelOnClickHandelr;

        if (itemScript.itemInfo.channel == (int)ContentType.systemContent)
        {
            // For example, with sum at 2 a system item sits at y = -80 and sum becomes 3.5,
            // leaving more room below it than the 1 step used by other channels.
            go.transform.localPosition = new Vector3(-50, sum * -40f, 0);
            sum += 1.5f;
        }
        else
        {
            go.transform.localPosition = new Vector3(-50, sum * -40f, 0);
            sum += 1f;
        }

        priDragPanel = List.GetComponent<UIDraggablePanel>();
        priDragPanel.UpdateScrollbars(true);
        priDragPanel.SetDragAmount(0, 1, false);


        // The private copy is configured separately, with the same press and name callbacks as the
        // public copy.
        if (info.channel == (int)ContentType.privateContent)
        {
            go = NGUITools.AddChild(PrivateList, ChatItem);
            itemScript = go.GetComponent(typeof(ChatItemScript)) as ChatItemScript;
            up = itemScript.UpdateData(info);
            itemScript.OnPressHandler = OnPressChatItem;
            itemScript.nameLabOnClickHandler = NameLabelOnClickHandelr;

            // Example: an item whose UpdateData returns 2, added at psum 3, is placed at y = -120.
            // psum becomes 5, so the next item goes at y = -200.
            go.transform.localPosition = new Vector3(-50, psum * -40f, 0);
            psum += up;
           UIDraggablePanel dragPanel = PrivateList.GetComponent<UIDraggablePanel>();
           // Only the private panel is checked for a missing UIDraggablePanel. The List panel
           // above is used directly.
           if (dragPanel != null)
           {
               dragPanel.UpdateScrollbars(true);
               dragPanel.SetDragAmount(0, 1, false);
           }
        }

    }
    /// <summary>
    /// Stores the message whose sender name was last clicked. NameLabelOnClickHandelr sets it.
    /// </summary>
    ChatItemInfo curItemInfo;
    /// <summary>
    /// JumpToPrivateText and JumpName are set by btnMsgOnClick and consumed by ListSerResultHandler
    /// once the friend list arrives.
    /// </summary>
    bool JumpToPrivateText = false;
    string JumpName;
    #region 好友列表条目
    /// <summary>
    /// Makes target the private chat receiver. It replaces NowSedObj, including the bare object
    /// btnMsgOnClick may have created.
    /// </summary>
    private void FriendListItemOnClickHandler(GameObject target)
    {
        // 第一步：取消上一个聊天对象的选中状态
        ChatFriendItemScript scr1;  // 条目自定义脚本
        if (NowSedObj != null)
        {
            scr1 = NowSedObj.GetComponent<ChatFriendItemScript>();
            scr1.UpdateData(string.Empty, false);
        }

        // 第二步：设置选中条目的勾勾状态，隐藏所有的勾勾状态
        foreach (GameObject item in _myFriendList)
        {
            // Each row's first child UISprite is treated as its check mark. Rows without a
            // UISprite are skipped.
            UISprite chooseSprite = item.GetComponentInChildren<UISprite>();
            if (item != target && chooseSprite != null)
            {
                NGUITools.SetActive(chooseSprite.gameObject, false);    // 隐藏选中条目后可能存在的勾勾状态
            }
            else if (chooseSprite != null)
            {
                NGUITools.SetActive(chooseSprite.gameObject, true);     // 显示选中条目后可能存在的勾勾状态
            }
        }

        // 第三步：选中目标被选中（点击）条目
        NowSedObj = target;
        scr1 = target.GetComponent<ChatFriendItemScript>();
        scr1.UpdateData(string.Empty, true);

        // 第四步：设置当前聊天目标文本部分的显示内容
        PrivateMsgTarget.text = LanguageManager.GetInstance().Get(1100704) + "[4F92D8]" + scr1.PlayerName + "[-]" + LanguageManager.GetInstance().Get(1100705) + ":";
    }
	#endregion

    #region 取消
    /// <summary>
    /// 特殊情况下需要额外处理的单击响应：关闭聊天窗口
    /// </summary>
	private void CancelOnClickHandler(GameObject target)
    {
        Show(false);
        PrivateMsgTarget.text = string.Empty;
    }
	#endregion

    /// <summary>
    /// Clicks the public tab through Pms. Reading Pms first also guarantees Switch is hooked as the
    /// tab callback.
    /// </summary>
    public void init()
    {
        Pms.TapButtonOnClickHandler(Pms.TapButtons[(int)PrivateChatChannel.PublicChanel].gameObject);
    }

    /// <summary>
    /// 长按某个聊天条目reselt显示选中的些许变化
    /// </summary>
    private void OnPressChatItem(Dictionary<string, string> showInfo ,bool state,HeroInfo hero)
    {
        
        // On press, a hero opens GeneralTipScript and anything else opens TipViewScript with the
        // item info. On release, only the item tip is marked releasable; heroes get no release
        // handling here.
        if(state)
        {
            if (hero == null)
            {
                TipViewScript.GetInstance().isRelease = false;
                TipViewScript.GetInstance().ShowView(showInfo, true, new Vector3(0, 0, -180));
                TipViewScript.GetInstance().IsPressClosed = true;
            }
            else
            {
                GeneralTipScript.ShowView(hero, new Vector3(0, 0, -100));
            }
           
        }
        else
        {
            if (hero == null)
            {
                TipViewScript.GetInstance().isRelease = true;
            }
        }
        
    }

    #region 显示类型为0的物品详细信息的方法
    /// <summary>
    /// Attaches an item to the next message. The input shows the item name between two localized
    /// strings, and a tagged copy of the fields is stored for the send handlers.
    /// </summary>
    public void ItemShowFunc(Dictionary<string, string> itemInfo)
    {
        Dictionary<string, object> showItemInfo = new Dictionary<string, object>();

        //聊天栏里显示的文本
        string temp1 = LanguageManager.GetInstance().Get(1000112);
        string temp2 = LanguageManager.GetInstance().Get(1000113);
        string showItemText = temp1 + itemInfo["name"].ToString() + temp2;
        
        publicInput.GetComponent<UIInput>().text = showItemText;

        // Every key in itemInfo is copied into a fresh object dictionary, which is what the JSON
        // payload expects.
        foreach(string key in itemInfo.Keys)
        {
            showItemInfo[key] = itemInfo[key] as string;
        }

        // 给类型添加字段
        showItemInfo["type"] = (int)InfoShowing.Item;
        // The attachment is stored under "infos" in both payloads, so whichever send button is
        // used carries it.
        _publicShowInfoDic["infos"] = showItemInfo;
        _privateShowInfoDic["infos"] = showItemInfo;
    }
    #endregion

    #region 显示类型为2的武将详细信息的方法
    /// <summary>
    /// Works like ItemShowFunc for a hero: sets the input text and stores the converted hero under
    /// "infos" in both payloads.
    /// </summary>
    public void HeroShowFunc(HeroInfo hero)
    { 
        //聊天栏里显示的文本
        string temp1 = LanguageManager.GetInstance().Get(1000112);
        string temp2 = LanguageManager.GetInstance().Get(1000113);
        string targetText = temp1 + hero.name + temp2;
        publicInput.GetComponent<UIInput>().text = targetText;

        // The payload is built by ChangeHeroInfoToMsg, whose key layout ChangeMsgToHeroInfo reads
        // back on the receiving side.
        Dictionary<string,object> showHeroInfo = ChangeHeroInfoToMsg(hero);
             
        _publicShowInfoDic["infos"] = showHeroInfo;
        _privateShowInfoDic["infos"] = showHeroInfo;
    }
    #endregion

    /// <summary>
    /// Passes straight through to the base window.
    /// </summary>
    public override void Show(bool show)
    {
        
        base.Show(show);
    }

    #region 后台数据解析module

    /// <summary>
    /// 把武将本身的信息转换成对应发送协议的字典
    /// </summary>
    /// <param name="hero"></param>
    /// <returns> 返回发送协议字典</returns>
    public Dictionary<string, object> ChangeHeroInfoToMsg(HeroInfo hero)
    {
        // Keys must match ChangeMsgToHeroInfo. The star value travels under "start" on both sides.
        Dictionary<string, object> heroInfoDic = new Dictionary<string, object>();

        heroInfoDic["type"] = (int)InfoShowing.Hero;
        heroInfoDic["heroid"] = hero.heroid;
        heroInfoDic["lv"] = hero.lv;
        heroInfoDic["heroname"] = hero.name;
        heroInfoDic["start"] = hero.star;
        heroInfoDic["depict"] = hero.depict;
        heroInfoDic["icon"] = hero.icon;
        heroInfoDic["herotype"] = hero.type;

        List<int> baseinfo = new List<int>();
        baseinfo.Add(hero.force);
        baseinfo.Add(hero.intelligence);
        baseinfo.Add(hero.control);
        baseinfo.Add(hero.politics);
        // The order matters because the reader picks items by index: force, intelligence, control,
        // politics. attactinfo follows the same rule with hp, attack, defend, attackspeed.
        heroInfoDic["baseinfo"] = baseinfo;   // 四项基本属性

        List<int> attactinfo = new List<int>();   
        attactinfo.Add(hero.hp);
        attactinfo.Add(hero.attack);
        attactinfo.Add(hero.defend);
        attactinfo.Add(hero.attackspeed);
        heroInfoDic["attactinfo"] = attactinfo;   // 四项攻防血速属性

        List<object> uniqueSkillsList = new List<object>();
        // Each skill becomes its own dictionary, so the list serializes as an array of objects.
        foreach (Skill skill in hero.skills)
        {
            Dictionary<string, object> skillInfoDic = new Dictionary<string, object>();
            skillInfoDic["skillid"] = skill.skillid;
            skillInfoDic["type"] = skill.type;
            skillInfoDic["level"] = skill.level;
            skillInfoDic["status"] = skill.status;
            skillInfoDic["colddown"] = skill.colddown;
            skillInfoDic["skilldamage"] = skill.skilldamage;
            uniqueSkillsList.Add(skillInfoDic);
        }
        heroInfoDic["uniqueskill"] = uniqueSkillsList;  //要添加的技能数据集合

        // 将附加技能属性解析出来，添加到字典中发送

        List<object> geneSkillList = new List<object>();
        // The value list of each extra skill is stored as is under "mvalue".
        foreach (GenSkills skill in hero.genSkillList)
        {
            Dictionary<string, object> skillInfoDic = new Dictionary<string, object>();
            skillInfoDic["genskillid"] = skill.genSkillID;
            skillInfoDic["mvalue"] = skill.mValueList;
            geneSkillList.Add(skillInfoDic);
        }
        heroInfoDic["genskills"] = geneSkillList;

        return heroInfoDic;
    }
    
    /// <summary>
    /// 解析后台服务器端传来的武将数据字典
    /// </summary>
    /// <param name="msg">武将的数据字典</param>
    /// <returns>武将的数据类型</returns>
    public static HeroInfo ChangeMsgToHeroInfo(Dictionary<string, object> msg)
    {
        // The inverse of ChangeHeroInfoToMsg. Scalar fields use DictionaryUnity's safe getters.
        // The two stat lists are read by position 0 to 3 only when present.
        HeroInfo targetHero= new HeroInfo();
        targetHero.heroid = DictionaryUnity.GetSafeIntValue(msg, "heroid");
        targetHero.star = DictionaryUnity.GetSafeIntValue(msg, "start");
        targetHero.lv = DictionaryUnity.GetSafeIntValue(msg, "lv");
        targetHero.name = DictionaryUnity.GetSafeStringValue(msg, "heroname");
        targetHero.depict = DictionaryUnity.GetSafeStringValue(msg, "depict");
        targetHero.icon = DictionaryUnity.GetSafeIntValue(msg, "icon");
        targetHero.type = DictionaryUnity.GetSafeIntValue(msg, "herotype");

        List<object> baseinfo = DictionaryUnity.GetSafeListValue(msg, "baseinfo");
        if (baseinfo != null)
        {
            // The (int) casts unbox, so each element must be a boxed int in the order written by
            // ChangeHeroInfoToMsg.
            targetHero.force = (int)baseinfo[0];
            targetHero.intelligence = (int)baseinfo[1];
            targetHero.control = (int)baseinfo[2];
            targetHero.politics = (int)baseinfo[3];
        }

        List<object> attactinfo = DictionaryUnity.GetSafeListValue(msg, "attactinfo");
        if (attactinfo != null)
        {
            targetHero.hp = (int)attactinfo[0];
            targetHero.attack = (int)attactinfo[1];
            targetHero.defend = (int)attactinfo[2];
            targetHero.attackspeed = (int)attactinfo[3];
        }
        List<object> uniqueSkillsList = DictionaryUnity.GetSafeListValue(msg, "uniqueskill");
        if (uniqueSkillsList != null)
        {
            List<Skill> skills = new List<Skill>();
            foreach (object obj in uniqueSkillsList)
            {
                // Entries that are not dictionaries are skipped.
                if (obj is Dictionary<string, object>)
                {
                    Skill scl = new Skill(obj as Dictionary<string, object>);
                    skills.Add(scl);
                }
            }
            // If no skill parses, targetHero.skills keeps the value HeroInfo's constructor gave
            // it.
            if (skills.Count > 0)
            {
                targetHero.skills = skills;
            }
        }

        List<object> genSkillsList = DictionaryUnity.GetSafeListValue(msg, "genskills");
        if (genSkillsList != null)
        {
            List<GenSkills> genSkills = new List<GenSkills>();
            foreach (object obj in genSkillsList)
            {
                GenSkills gcl = new GenSkills(obj as Dictionary<string, object>);
                genSkills.Add(gcl);
            }

            // An empty list leaves genSkillList at its default, as with skills above.
            if (genSkills.Count > 0)
            {
                targetHero.genSkillList = genSkills;
            }
        }

        return targetHero;
    }


    #endregion

    /// <summary>
    /// Clicks on the user's own name are ignored. Otherwise FriendWindow opens in Chat mode for the
    /// sender, with its three buttons routed back to this class.
    /// </summary>
    private void NameLabelOnClickHandelr(ChatItemInfo itemInfo)
    {
        if (itemInfo.id != CommonData.User.id)
        {
            curItemInfo = itemInfo;
            FriendWindow.Show(itemInfo.sender, string.Empty, null, FriendWindow.FriendWindowType.Chat, itemInfo.id, 0);
            FriendWindow.instance.btnFriendOnClickHandler = btnFriendOnClick;
            FriendWindow.instance.btnMsgOnClickHandler = btnMsgOnClick;
            FriendWindow.instance.btnViewOnClickHandler = btnViewOnClick;
        }
    }

    #region 表情绑定
    public GameObject go_ExpressIcon;
    public GameObject go_ExpressSelect;
    public GameObject go_ExpressClose;
    private void ExpressIconOnClickHandler(GameObject target)
    {
        NGUITools.SetActive(go_ExpressSelect, true);
    }
    private void ExpressCloseOnClickHandelr(GameObject target)
    {
        NGUITools.SetActive(go_ExpressSelect, false);
    }

    /// <summary>
    /// Closes the picker and appends the chosen sprite name, between two localized delimiters, to
    /// the active panel's input. With maxChars 50, 46 typed characters pass (49 &lt; 50). At 47, 50
    /// is not less than 50, so nothing is added.
    /// </summary>
    private void ExpressSelOnClickHandler(GameObject target)
    {
        ExpressCloseOnClickHandelr(target);
        UIInput u = null;

        switch (curType)
        {
            case ContentType.publicContent:
                u = contentInput;
                break;
            case ContentType.privateContent:
                u = toInput;
                break;
            default:
                break;
        }

        // curType picks contentInput for public and toInput for private.
        if (u.text.Length + 3 < u.maxChars)
        {
            // The picker icon also changes to show the last chosen emoticon.
            go_ExpressIcon.GetComponent<UISprite>().spriteName = target.GetComponent<UISprite>().spriteName;
            string spriteName = target.GetComponent<UISprite>().spriteName;

            u.text = u.text + LanguageManager.GetInstance().Get(1000391) + spriteName + LanguageManager.GetInstance().Get(1000392);
        }
        // The input gets focus whether or not the emoticon fit.
        u.selected = true;
    }
    #endregion

    #region 绑定列表点击之后的响应
    /// <summary>
    /// The action depends on how FriendWindow was opened. Friend deletes this player. Stranger and
    /// Chat send a friend add. Results arrive in DelSerResultHandler and AddSerResultHandler.
    /// </summary>
    private void btnFriendOnClick(int friendID, string friendName)
    {
        FriendWindow.instance.Show(false);
        Dictionary<string, object> dic = new Dictionary<string, object>();
        switch (FriendWindow.instance.currentWindowType)
        {
            case FriendWindow.FriendWindowType.Friend:    // 从好友列表弹出
                List<int> deleteIds = new List<int>();
                deleteIds.Add(friendID);
                dic["ids"] = deleteIds;
                SendOP(OpManager.OP_FRIEND_DEL, dic, true);
                break;
            case FriendWindow.FriendWindowType.Stranger:     // 从附近的人列表弹出
            case FriendWindow.FriendWindowType.Chat:         // 从聊天界面弹出
                dic["type"] = (int)FriendWindow.FriendWindowType.Friend;
                dic["name"] = friendName;
                dic["id"] = friendID;
                SendOP(OpManager.OP_FRIEND_ADD, dic);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Switches to the private panel and sets the jump fields, so ListSerResultHandler selects the
    /// matching row once the list loads.
    /// </summary>
    private void btnMsgOnClick(int friendID, string friendName)
    {
        // 发送OP、切换到私人聊天界面、生成相应的页面元素
        Pms.TapButtonByIndex((int)PrivateChatChannel.PrivateChanel);  // 根据pms切换到私人聊天界面
        JumpToPrivateText = true;
        JumpName = friendName;
        PrivateMsgTarget.text = LanguageManager.GetInstance().Get(1100704) + "[4F92D8]"
           + friendName + "[-]" + LanguageManager.GetInstance().Get(1100705) + ":";
        // A bare object whose ChatFriendItemScript carries the name serves as the target. This
        // lets a message be sent even to someone not in the friend list. It is assigned after the
        // tab switch, since Switch case 2 nulls NowSedObj.
        NowSedObj = new GameObject();
        NowSedObj.AddComponent<ChatFriendItemScript>();
        NowSedObj.GetComponent<ChatFriendItemScript>().UpdateData(friendName, false);
        FriendWindow.instance.Show(false);
    }

    /// <summary>
    /// Saves the player's id, name and head picture for RecvManorsID, asks the server for the
    /// player's manor id, and hides both windows.
    /// </summary>
    private void btnViewOnClick(int friendID, string friendName, int picID)
    {
        m_FriendID = friendID;
        m_FriendName = friendName;
        m_FriendHeadID = picID;
        Dictionary<string, object> dicAsk = new Dictionary<string, object>();
        dicAsk["id"] = friendID;
        SendOP(OpManager.OP_MANORS_PLAYER_MANORSID, dicAsk, true);
        FriendWindow.instance.Show(false);
        this.Show(false);
    }

    /// <summary>
    /// Add and delete results both close the waiting view and show the same localized message on
    /// success. Other results show nothing.
    /// </summary>
    private void AddSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == (int)SROptResult.SEROPT_SUCCESS)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1100804));
        }
    }

    private void DelSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == (int)SROptResult.SEROPT_SUCCESS)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1100804));
        }
    }

    /// <summary>
    /// On success, loads the manor of the player saved by btnViewOnClick, marks that the user is
    /// outside their own city, and switches the main menu to show that player.
    /// </summary>
    private void RecvManorsID(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();

        if ((int)msg["ret"] == (int)SROptResult.SEROPT_SUCCESS)
        {
            int manorID = GetSafeIntValue(msg, "manorid");

            // 获取当前关卡封地消息
            SceneGameController.GetInstance().GetManorsMessage(manorID);
            SceneGameController.isInOwnCity = false;

            // 设置当前界面房主信息
            GameObject tmp = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
            MainMenuViewScript script = tmp.GetComponent<MainMenuViewScript>();
            script.ChangeToOtherCityMenu(m_FriendID, m_FriendName , m_FriendHeadID);
            MainControll.GetInstance().ShowReturnButton();
        }
    }
    #endregion
}
