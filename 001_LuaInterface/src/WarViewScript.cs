/*
 * Runs the war window, with a plunder tab and a march (troop) tab. LGAwake builds a fixed plunder
 * grid, stores the layout for march rows and binds the server reply handlers. Tab clicks call
 * Switch, which sends OP_WAR_LIST or OP_WAR_TROOP_QUERY_LIST for the current manor and shows the
 * matching list; the replies fill or hide pooled rows. Clicking a plunder entry opens FriendWindow
 * with raid, mail and view callbacks. A raid sends OP_BATTLEFIELD_INFO, and RecvBattle enters the
 * battle. A view sends OP_MANORS_PLAYER_MANORSID, and RecvManorsID moves the scene to that
 * player's city using names saved on the click.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// War view script.
/// </summary>
public class WarViewScript : DNWindow {

    /// <summary>
    /// Sent as the "refresh" field of OP_WAR_LIST requests.
    /// </summary>
    private enum RequestType
    {
        Request = 0,//普通
        Refresh = 1,//刷新
    }

    /// <summary>
    /// Sent as the "type" field; the reply's "type" is switched on in ListSerResultHandler.
    /// </summary>
    private enum PlunderType
    {
        Plunder = 0,//掠夺
        Conquer = 1,//征服
    }

    public GameObject Cancel;
    public GameObject CaptureList;
    public GameObject CaptureItem;

    public GameObject PlunderList;
    public GameObject PlunderItem;
    //进军列表
    public GameObject go_MarchList;
    public GameObject go_MarchItem;

    public GameObject PlunderRefreshBtn;

    public GameObject goPms;
    private PublicMenu1Script m_Pms;
    /// <summary>
    /// Looked up lazily and cached; goPms must carry a PublicMenu1Script.
    /// </summary>
    public PublicMenu1Script Pms
    {
        get
        {
            if (m_Pms == null)
            {
                m_Pms = goPms.GetComponent<PublicMenu1Script>();
            }
            return m_Pms;
        }
    }

    /// <summary>
    /// Layout dictionaries handed to PublicViewCreate; troopData gains its "num" key per reply.
    /// </summary>
    Dictionary<string, int> listData = new Dictionary<string, int>();
    Dictionary<string, int> conquerData = new Dictionary<string, int>();
    Dictionary<string, int> troopData = new Dictionary<string, int>();

    ArrayList _plunderList;
    ArrayList _troopList = new ArrayList();
    /// <summary>
    /// Saved by btnViewOnClick and read by RecvManorsID when the manor reply arrives.
    /// </summary>
    private int m_FriendID;
    private string m_FriendName;
    private int m_FriendHeadID;
    /// <summary>
    /// Selection kept by PlunderItemOnClick for the raid request and for RecvBattle.
    /// </summary>
    PlunderItemData m_CurrentSelectPlunderDate;
    GameObject m_CurSelPlunder;
    public override void LGAwake()
    {
       

        UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;

        listData["row"] = 3;
        listData["cols"] = 2;
        listData["width"] = 440;
        listData["height"] = 140;
        // The plunder grid is created once here; replies never add cells, so players beyond its
        // size are not shown.
        _plunderList = PublicViewCreate.CreateListView(listData, PlunderList, PlunderItem);

        //Troop列表
        troopData["row"] = 0;
        troopData["cols"] = 1;
        troopData["width"] = 0;
        troopData["height"] = 100;
        troopData["direction"] = 0;
        foreach (GameObject go in _plunderList)
        {
            // Each pooled cell routes its clicks to PlunderItemOnClick.
            go.GetComponent<PlunderItemScript>().ItemOnClickHandler = PlunderItemOnClick;

        }
        
        // Each op code's reply is routed to its handler for the window's lifetime.
        Bind(OpManager.OP_WAR_LIST, ListSerResultHandler);
        Bind(OpManager.OP_FRIEND_ADD, AddSerResultHandler);
        Bind(OpManager.OP_BATTLEFIELD_INFO,RecvBattle);
        Bind(OpManager.OP_MANORS_PLAYER_MANORSID, RecvManorsID);
        Bind(OpManager.OP_WAR_TROOP_QUERY_LIST, QueryTroopResultHandler);
        Bind(OpManager.OP_WAR_TROOP_QUERY, QueryTroopDetailResultHandler);
        SceneGameController.GetInstance().AddBeDealErrorMsgOp(OpManager.OP_WAR_TROOP_QUERY);
    }


    //接受友军
    private void AddSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        // The waiting view closes and FriendWindow is hidden whatever the result; only success
        // shows the confirmation.
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            
            ConfigWindow.Show(LanguageManager.GetInstance().Get(1100804), string.Empty, null);
            
        
        }
        NGUITools.SetActive(FriendWindow.instance.gameObject, false);
        FriendWindow.m_bopen = false;
        
    }

    //receiveOP = OpCode.OP_WAR_LIST
    private void ListSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            // Only type 0 fills the grid; a type 1 reply is ignored.
            int index = GetSafeIntValue(msg, "type");//0=掠夺，1=征服
            switch (index)
            {
                case 0://掠夺
                    if (msg.ContainsKey("players"))
                    {
                        List<object> templist = msg["players"] as List<object>;

                        // Fills min(cells, players): with 6 cells and 4 players, 4 are filled and
                        // 2 hidden; with 9 players, only the first 6 show.
                        int count = _plunderList.Count >= templist.Count ? templist.Count : _plunderList.Count;
                        for (int i = 0; i < count; i++)
                        {

                            GameObject go = _plunderList[i] as GameObject;
                            PlunderItemScript script = go.GetComponent<PlunderItemScript>();
                            PlunderItemData data = new PlunderItemData(templist[i] as Dictionary<string, object>);
                            script.UpdateData(data, true);
                            NGUITools.SetActive(go, true);
                        
                        }
                        for (int i = count; i < _plunderList.Count; i++)
                        {

                            GameObject go = _plunderList[i] as GameObject;
                            NGUITools.SetActive(go, false);

                        }
                    }
                    else
                    {                        
                        // A reply without "players" hides the whole grid.
                        foreach (GameObject gos in _plunderList)
                        {
                            NGUITools.SetActive(gos, false); 
                        }
                    }
                    break;
                case 1://征服
                    break;
                default:
                    break;

            }

        }
        else
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
        }
    }

    //请求Troops列表
    private void QueryTroopResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            List<object> troopList = GetSafeListValue(msg, "list");
            if (troopList != null)
            {
                // The march pool only grows, by the shortfall, as in the level-up list; extra rows
                // are hidden.
                if (troopList.Count > _troopList.Count)
                {
                    troopData["num"] = troopList.Count - _troopList.Count;
                    _troopList = PublicViewCreate.AddListView(troopData, go_MarchList, go_MarchItem, _troopList);
                }
                for (int i = 0; i < _troopList.Count; ++i)
                {
                    GameObject item = _troopList[i] as GameObject;
                    if (item != null)
                    {
                        if (i < troopList.Count)
                        {
                            NGUITools.SetActive(item, true);
                            Dictionary<string, object> dictTemp = troopList[i] as Dictionary<string, object>;
                            MarchItem script = item.GetComponent<MarchItem>();
                            script.UpdateData(dictTemp);
                            // The view handler is attached once per row, while the time-over and
                            // garrison handlers are reassigned on every refresh.
                            if (script.OnClickViewBtnHandler == null)
                            {
                                script.OnClickViewBtnHandler = new MarchItem.OnClickViewBtnDel(ViewBtnOnClickHandler);
                            }
                            script.OnTimeOver = new MarchItem.OnClickViewBtnDel(ViewTimeOverHandler);
                            script.OnZhufang = new MarchItem.OnClickViewBtnDel(ViewZhufangHandler);
                        }
                        else
                        {
                            NGUITools.SetActive(item, false);
                        }
                    }
                }
            }
            else
            {                
                foreach(GameObject gos in _troopList)
                {
                    NGUITools.SetActive(gos, false);
                }
            }
        }
        else
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
        }
    }

    /// <summary>
    /// 查看详细的troop信息。
    /// </summary>
    /// <param name="go"></param>
    public void ViewBtnOnClickHandler(MarchItem go)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["marchid"] = go.marchId;
        // The reply arrives in QueryTroopDetailResultHandler.
        SendOP(OpManager.OP_WAR_TROOP_QUERY, data);
    }

    /// <summary>
    /// 倒计时结束时发送请求
    /// </summary>
    /// <param name="go"></param>
    public void ViewTimeOverHandler(MarchItem go)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["manorid"] = CommonData.CurrentManorId;
        // Re-requests the troop list, so QueryTroopResultHandler refreshes every row when a
        // countdown ends.
        SendOP(OpManager.OP_WAR_TROOP_QUERY_LIST, data);
    }

    public void ViewZhufangHandler(MarchItem go)
    {
        // The garrison button hands off to the main controller's line-up screen.
        MainControll.GetInstance().LineUp();
    }
    /// <summary>
    /// 查看详细的troop信息。
    /// </summary>
    private void QueryTroopDetailResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        int ret = GetSafeIntValue(msg, "ret");
        if (ret == 0)
        {
            // On success the reply itself is parsed as battle data and shown as the troop view.
            BattleData data = BattleData.LoadFromJson(msg);
            SceneGameController.GetInstance().ShowBattleTroop(data);
        }
        else
        {
            // Failures show a fixed localized message rather than the server's errmsg.
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000032));
        }
    }

    //请求掠夺和征服列表 type=0掠夺 type=1征服
    public void Switch(int index)
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Index 0 requests the plunder list; index 1 sends no OP_WAR_LIST and requests the march
        // list instead. CaptureList is hidden either way.
        switch (index)
        {
            case 0://掠夺
                data["type"] = (int)PlunderType.Plunder;
                data["refresh"] = (int)RequestType.Request;
                data["manorid"] = CommonData.CurrentManorId;
                SendOP(OpManager.OP_WAR_LIST, data);
                NGUITools.SetActive(CaptureList, false);
                NGUITools.SetActive(PlunderList, true);
                NGUITools.SetActive(go_MarchList, false);
                break;
            case 1://征服
                data["manorid"] = CommonData.CurrentManorId;
                SendOP(OpManager.OP_WAR_TROOP_QUERY_LIST, data);
                NGUITools.SetActive(CaptureList, false);
                NGUITools.SetActive(PlunderList, false);
                NGUITools.SetActive(go_MarchList, true);
                break;
            default:
                break;
        }
    }
    void Start()
    {
        // Start and init both assign Switch, so tab clicks work whichever runs first.
        Pms.ItemClickHandler = Switch;
        PlunderRefreshBtn.GetComponent<PublicButton1Script>().OnClickHandler = PlunderRefreshBtnOnClick;
    }
    public void init()
    {
        Pms.ItemClickHandler = Switch;
        // Fires the menu's click handler for its first item.
        Pms.ItemOnClickHandler(Pms.m_items[0]);
    }
    /// <summary>
    /// Cancel button click.
    /// </summary>
    void CancelOnClickHandler(GameObject target)
    {
        Show(false);
    }

    void Show(bool show)
    {
        base.Show(show);
    }

    private void PlunderItemOnClick(GameObject go,PlunderItemData data)
    {
        // Stored before FriendWindow opens, because its callbacks carry only the friend's id and
        // name.
        m_CurSelPlunder = go;
        m_CurrentSelectPlunderDate = data;
        FriendWindow.Show(data.name,string.Empty,null,FriendWindow.FriendWindowType.Plunder,data.id,data.pic);
        // The raid button is wired only for entries whose type is 0; otherwise its handler is
        // cleared.
        if (data.type == 0)
            FriendWindow.instance.btnFriendOnClickHandler = new FriendWindow.btnOnClickDelegate(btnFriendOnClick);
        else
            FriendWindow.instance.btnFriendOnClickHandler = null;
        FriendWindow.instance.btnMsgOnClickHandler = new FriendWindow.btnOnClickDelegate(btnMsgOnClick);
        FriendWindow.instance.btnViewOnClickHandler = new FriendWindow.btnOnClickWithPicIDDelegate(btnViewOnClick);
        
    }
    //劫掠城市
    private void btnFriendOnClick(int friendID,string friendName)
    {
        FriendWindow.instance.Show(false);
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Built from the stored selection, so a plunder entry must have been clicked first.
        data["id"] = m_CurrentSelectPlunderDate.id;
        data["troopsid"] = 0;
        data["type"] = 3;
        data["manorid"] = CommonData.CurrentManorId;
        data["oppmanorid"] = m_CurrentSelectPlunderDate.manorid;
        SendOP(OpManager.OP_BATTLEFIELD_INFO, data);
    }

    private void btnMsgOnClick(int friendID,string friendName)
    {
        FriendWindow.instance.Show(false);

        // Opens a mail window addressed to the chosen player.
        WriteMailWindowScript.Show(friendName,friendID);
       
    }

    void btnViewOnClick(int friendID,string friendName,int picID)
    {
        m_FriendID = friendID;
        m_FriendName = friendName;
        m_FriendHeadID = picID;

        Dictionary<string, object> data = new Dictionary<string, object>();
        data["id"] = friendID;
        // Both windows are hidden right away; the reply is handled by RecvManorsID.
        SendOP(OpManager.OP_MANORS_PLAYER_MANORSID, data, true);
        FriendWindow.instance.Show(false);
        Show(false);

         
    }
    //接收到战斗信息以后才进入战斗场景
    private void RecvBattle(int receiveOP, Dictionary<string, object> msg)
    {
        // A non-zero ret is ignored. On success the target is recorded, and a battle with no
        // standby heroes is refused with an error before the scene changes.
        if ((int)msg["ret"] == 0)
        {
            CommonData.lveDuoInfo.attackedUserid = m_CurrentSelectPlunderDate.id;
            CommonData.lveDuoInfo.defdendcity = m_CurrentSelectPlunderDate.manorid;
           

            CommonData.CurrentBattleData = BattleData.LoadFromJson(msg);
            if(CommonData.CurrentBattleData.HeroStandby.Count <= 0)
            {
                string str = LanguageManager.GetInstance().Get(3000019);
                ErrorMsgManager.AddErrmsg(str);
                return;
            }
            // BattleCallBack runs when the battle ends and re-clicks the second menu item.
            SceneGameController.GetInstance().ShowBattleWitBackFunction(CommonData.CurrentBattleData, 0, WarType.WATTYPE_LUEDUO, BattleCallBack);
        }
    }

    //战斗结束的回调
    private void BattleCallBack()
    {
        //调返回刷新函数
        Pms.ItemOnClickHandler(Pms.m_items[1]);
    }

    void PlunderRefreshBtnOnClick()
    {
        Dictionary<string, object> data = new Dictionary<string, object>();
        data["type"] = (int)PlunderType.Plunder;
        data["refresh"] = (int)RequestType.Refresh;
        data["manorid"] = CommonData.CurrentManorId;
        // Sends two list requests on the same dictionary: first with the refresh flag, then as a
        // normal request.
        SendOP(OpManager.OP_WAR_LIST, data);
        data["refresh"] = (int)RequestType.Request;
        SendOP(OpManager.OP_WAR_LIST, data);
    }
    private void RecvManorsID(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            // Loads the other player's manor, marks the player as outside their own city, and
            // switches the main menu using the id, name and head saved in btnViewOnClick.
            int manorid = GetSafeIntValue(msg, "manorid");
            SceneGameController.GetInstance().GetManorsMessage(manorid);
            SceneGameController.isInOwnCity = false;

            GameObject mainMenu = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
            MainMenuViewScript mainMenuScript = mainMenu.GetComponent<MainMenuViewScript>();
            mainMenuScript.ChangeToOtherCityMenu(m_FriendID, m_FriendName, m_FriendHeadID);
            MainControll.GetInstance().ShowReturnButton();
        }
    }
}
