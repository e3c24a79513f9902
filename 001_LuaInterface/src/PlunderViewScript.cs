/*
 * Runs the plunder window, which requests two lists by SendOP: players' cities sorted nearest
 * first, and the player's own marches sorted by end time. The replies reach the handlers bound in
 * LGAwake. Each list fills a pool of reusable item GameObjects, hiding any extras. The refresh
 * button has a 60-second cooldown, shared between RefreshBtnOnClick, Update and the list reply.
 * Clouds are spawned on a timer, moved by iTween and destroyed on arrival. A march speed-up runs
 * over four replies, keeping the march id and item key id in fields between them: info request,
 * confirm dialog, item use, troop reload.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniSWF;

public class PlunderViewScript : DNWindow
{
    public UIScrollBar go_CloundScroll;
    public UIScrollBar go_ViewScroll;
    public GameObject go_Clounds;
    int curCloundsCount = 0;
    /// <summary>
    /// Caps how many clouds are alive at once: GenerateClounds spawns only below it, and
    /// CloundMoveOnComplete frees a slot.
    /// </summary>
    int MaxCloundsCount = 6;
    public GameObject pre_Clound;
    List<GameObject> list_Clounds = new List<GameObject>();
    System.Random random = new System.Random();

    /// <summary>
    /// Pools of reusable city and troop item GameObjects; on each reply items are rebound, shown or
    /// hidden rather than destroyed.
    /// </summary>
    ArrayList _plunderList = new ArrayList();
    ArrayList _troopList = new ArrayList();
    /// <summary>
    /// Layout settings passed to PublicViewCreate.AddListView; a "num" key with the count of items
    /// to add is set just before each call.
    /// </summary>
    Dictionary<string, int> itemAddDic = new Dictionary<string, int>();
    Dictionary<string, int> troopData = new Dictionary<string, int>();
    /// <summary>
    /// Set by CityIconOnClick and read by RecvBattle to record which player and manor were
    /// attacked.
    /// </summary>
    PlunderItemData curPlunderData;

    public GameObject go_CityList;
    public GameObject pre_CityItem;

    void Start()
    {
        // City items are laid out with width 250 and troop items with height 70. CollapseOnClick
        // also uses the troopData height as its row step.
        itemAddDic["direction"] = 1;
        itemAddDic["row"] = 1;
        itemAddDic["cols"] = 0;
        itemAddDic["width"] = 250;
        itemAddDic["height"] = 0;
        troopData["direction"] = 0;
        troopData["row"] = 0;
        troopData["cols"] = 1;
        troopData["width"] = 0;
        troopData["height"] = 70;

        go_ViewScroll.onChange = ViewScrollValueChange;

        GenerateClounds();
    }

    //刷新时间
    System.DateTime dt = System.DateTime.MinValue;
    /// <summary>
    /// Ends the refresh cooldown: once 60 seconds have passed since RefreshBtnOnClick, refreshing
    /// is allowed again and the button background returns to white.
    /// </summary>
    void Update()
    {
        if (dt != System.DateTime.MinValue && hasRefresh)
        {
            if (System.DateTime.Now.Subtract(dt).TotalSeconds > 60)
            {
                dt = System.DateTime.MinValue;
                hasRefresh = false;
                spr_RefreshBg.color = Color.white;
            }
        }
    }

    public override void LGAwake()
    {
        // The reply handlers below only run for these bound codes; binding happens before
        // base.LGAwake.
        Bind(OpManager.OP_WAR_LIST, ListSerResultHandler);
        Bind(OpManager.OP_MANORS_PLAYER_MANORSID, RecvManorsID);
        Bind(OpManager.OP_FRIEND_ADD, AddSerResultHandler);
        Bind(OpManager.OP_BATTLEFIELD_INFO, RecvBattle);
         Bind(OpManager.OP_WAR_TROOP_QUERY_LIST, QueryTroopResultHandler);
        Bind(OpManager.OP_WAR_TROOP_QUERY, QueryTroopDetailResultHandler);
        Bind(OpManager.OP_WAR_MARCH_TIME, SpeedUpInfoResultHandler);
        Bind(OpManager.OP_ITEM_USE, UseSpeedUpResultHandler);
        UIEventListener.Get(go_Return).onClick = ReturnMethod;
        UIEventListener.Get(go_Terrain).onDrag = TerrainOnDrag;
        UIEventListener.Get(go_Terrain).onClick = TerrainOnClick;
        UIEventListener.Get(go_Refresh).onClick = RefreshBtnOnClick;
        UIEventListener.Get(spr_Collapse.gameObject).onClick = CollapseOnClick;
        base.LGAwake();
    }

    public override void Show(bool show)
    {
        base.Show(show);
    }

    public void init()
    {
        // The city list is requested only while no city items exist, so reopening keeps the
        // previous list; the troop list is always requested.
        if (_plunderList.Count == 0)
        {
            SendPlunderListOP();
        }
        //发送命令，发兵列表
        SendTroopListOP();
    }

    enum PlunderType
    {
        Plunder = 0,  //掠夺
        Conquer = 1,  //攻占
    }

    enum RequestType
    {
        Request = 0,  //请求列表
        Refresh = 1,  //刷新列表
    }

    void SendPlunderListOP()
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["type"] = (int)PlunderType.Plunder;
        // Sends the plain request type; RefreshBtnOnClick reuses this same message.
        msg["refresh"] = (int)RequestType.Request;
        msg["manorid"] = CommonData.CurrentManorId;
        SendOP(OpManager.OP_WAR_LIST, msg, true);
    }

    public UIDraggablePanel draggablePanel;
    bool hasRefresh = false;
    /// <summary>
    /// Allows one refresh per 60-second cooldown: dt stamps the click, Update clears the flag, and
    /// a failed list reply clears it at once. Extra clicks show a localized notice.
    /// </summary>
    void RefreshBtnOnClick(GameObject target)
    {
        if (!hasRefresh)
        {
            SendPlunderListOP();
            dt = System.DateTime.Now;
            hasRefresh = true;
            spr_RefreshBg.color = Color.grey;
        }
        else
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000405));
        }
    }

    void SendTroopListOP()
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = CommonData.CurrentManorId;
        SendOP(OpManager.OP_WAR_TROOP_QUERY_LIST, msg);
    }

    int curTroopCount;
    //发兵列表
    void QueryTroopResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        // ret 0 means success; any other value shows the server's errmsg.
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            List<object> list = GetSafeListValue(msg, "list");
            if (list != null)
            {
                curTroopCount = list.Count;
                //显示收放按钮
                NGUITools.SetActive(spr_Collapse.gameObject, true);

                //按照时间排序
                list.Sort(SortTroopByTime);
                //容量检测
                if (list.Count > _troopList.Count)
                {
                    // The pool only grows: 5 troops with 3 items adds 2, while 3 troops with 5
                    // items adds none, and the loop hides the last 2.
                    troopData["num"] = list.Count - _troopList.Count;
                    _troopList = PublicViewCreate.AddListView(troopData, go_TroopList, pre_MarchItem, _troopList);
                }
                //刷新数据列表
                for (int i = 0; i < _troopList.Count; i++)
                {
                    GameObject go = _troopList[i] as GameObject;
                    if (go != null)
                    {
                        if (i < list.Count)
                        {
                            //是否折叠显示
                            if (IsCollapse && i != 0)
                            {
                                // While collapsed, every item after the first is stacked on the
                                // first and hidden, matching the state CollapseOnClick leaves.
                                go.transform.localPosition = (_troopList[0] as GameObject).transform.localPosition;
                                NGUITools.SetActive(go, false);
                            }
                            else
                            {
                                NGUITools.SetActive(go, true);
                            }
                            Dictionary<string, object> dic = list[i] as Dictionary<string, object>;
                            MarchItem march = go.GetComponent<MarchItem>();
                            march.UpdateData(dic);
                            // The view callback is set only once per item, while the other
                            // callbacks are reassigned on every reply.
                            if (march.OnClickViewBtnHandler == null)
                            {
                                march.OnClickViewBtnHandler = ViewBtnOnClickHandler;
                            }
                            march.OnTimeOver = ViewTimeOverHandler;
                            march.OnZhufang = ViewZhufangHandler;
                            march.OnSpeedUp = ViewSpeedUpHandler;
                        }
                        else
                        {
                            NGUITools.SetActive(go, false);
                        }
                    }
                }
            }
            else  //无数据
            {
                //隐藏收放按钮
                NGUITools.SetActive(spr_Collapse.gameObject, false);
                //隐藏数据
                foreach (GameObject go in _troopList)
                {
                    NGUITools.SetActive(go, false);
                }
            }
        }
        else
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
        }
    }

    /// <summary>
    /// Orders marches by ascending endtime, so the soonest to finish comes first; entries that are
    /// not dictionaries compare as equal.
    /// </summary>
    int SortTroopByTime(object a, object b)
    {
        Dictionary<string, object> time1 = a as Dictionary<string, object>;
        Dictionary<string, object> time2 = b as Dictionary<string, object>;
        if (time1 != null && time2 != null)
        {
            int t1 = GetSafeIntValue(time1, "endtime");
            int t2 = GetSafeIntValue(time2, "endtime");
            if (t1 > t2)
            {
                return 1;
            }
            else if(t1 == t2)
            {
                return 0;
            }
            else
            {
                return -1;
            }
        }
        return 0;
    }

    //城市列表
    void ListSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        // Handles the city list reply: it closes the waiting view, springs the scroll panel back
        // to its start, sorts players nearest first and binds them to pooled items.
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            SpringPanel.Begin(draggablePanel.gameObject, new Vector3(0f, 0f, -1f), 11f);
            int type = GetSafeIntValue(msg, "type");
            if (msg.ContainsKey("players"))
            {
                List<object> playerList = msg["players"] as List<object>;
                playerList.Sort(CompareCityDistance);
                //容量检测
                itemAddDic["num"] = playerList.Count - _plunderList.Count;
                // num is the shortfall between players and pooled items, and is negative when the
                // pool is already larger.
                PublicViewCreate.AddListView(itemAddDic, go_CityList, pre_CityItem, _plunderList);
                //刷新数据
                int i = 0;
                foreach (Dictionary<string, object> item in playerList)
                {
                    PlunderItemData newItemData = new PlunderItemData(item);
                    if (i < _plunderList.Count)
                    {
                        GameObject go = _plunderList[i] as GameObject;
                        // Each reused item is moved to z -5 before it is shown.
                        go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -5f);
                        if (go != null)
                        {
                            NGUITools.SetActive(go, true);
                            CityItemScript script = go.GetComponent<CityItemScript>();
                            // Routes the icon's drag to the shared scroll panel, so dragging an
                            // icon scrolls the list.
                            script.spr_CityIcon.gameObject.GetComponent<UIDragPanelContents>().draggablePanel = draggablePanel;
                            script.BtnOnClickHandler = CityItemBtnOnClick;
                            script.IconOnClickHandler = CityIconOnClick;
                            script.UpdateData(newItemData);
                        }
                    }
                    // i counts every player, so after the loop it points at the first pooled item
                    // with no player; the loop below hides from there on.
                    i++;
                }
                
                //隐藏数据
                for (; i < _plunderList.Count; i++)
                {
                    NGUITools.SetActive(_plunderList[i] as GameObject, false);
                }
            }
            else  //无数据
            {
                //隐藏数据
                foreach (GameObject go in _plunderList)
                {                   
                    NGUITools.SetActive(go, false);
                }
            }
        }
        else
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
            // A failed reply ends the refresh cooldown at once and reactivates the refresh button,
            // so the player can retry.
            hasRefresh = false;
            dt = System.DateTime.MinValue;
            NGUITools.SetActive(go_Refresh, true);
        }
    }

    /// <summary>
    /// Orders players by ascending distance; entries that are not dictionaries compare as equal.
    /// </summary>
    int CompareCityDistance(object x, object y)
    {
        Dictionary<string, object> dic1 = x as Dictionary<string, object>;
        Dictionary<string, object> dic2 = y as Dictionary<string, object>;
        if (dic1 != null && dic2 != null)
        {
            int a = GetSafeIntValue(dic1, "distance");
            int b = GetSafeIntValue(dic2, "distance");
            if (a > b)
            {
                return 1;
            }
            else if (a < b)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
        return 0;
    }

    void AddSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        // ret is cast directly, so a reply without an int ret throws; only success shows a notice.
        if ((int)msg["ret"] == 0)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000374));
        }
    }

    //城市详情
    void CityIconOnClick(PlunderItemData data, GameObject go_ClickBtn)
    {
        //前一个按钮的效果取消
        if (go_PreviousClickBtn != null)
        {
            // Only one city highlight stays active: the previous one is hidden before this one is
            // remembered.
            NGUITools.SetActive(go_PreviousClickBtn, false);
        }
        curPlunderData = data;
        go_PreviousClickBtn = go_ClickBtn;
        NGUITools.SetActive(go_Sign, true);
        lab_UseName.text = data.name;
        // An empty context falls back to a localized default text.
        lab_UserContext.text = data.context == string.Empty ? LanguageManager.GetInstance().Get(1000609) : data.context;
        spr_HeadIcon.spriteName = PicManager.GetHeadPhotoName(data.pic);
    }

    public GameObject go_Terrain;

    void TerrainOnDrag(GameObject targer, Vector2 delta)
    {
        // Dragging or clicking the terrain hides the current highlight and the info sign.
        if (go_PreviousClickBtn != null)
        {
            NGUITools.SetActive(go_PreviousClickBtn, false);
            NGUITools.SetActive(go_Sign, false);
        }
    }

    void TerrainOnClick(GameObject targer)
    {
        if (go_PreviousClickBtn != null)
        {
            NGUITools.SetActive(go_PreviousClickBtn, false);
            NGUITools.SetActive(go_Sign, false);
        }
    }

    //生成动画云朵
    void GenerateClounds()
    {
        // Spawns at most one cloud per call while below the cap, then reschedules itself in every
        // case, so the loop runs for the life of the component.
        if (curCloundsCount < MaxCloundsCount)
        {
            GameObject go = NGUITools.AddChild(go_Clounds, pre_Clound);
            curCloundsCount++;

            UISprite spr = go.GetComponent<UISprite>();
            int num = random.Next(10000);
            // An even or odd draw picks the small or big cloud sprite with equal chance.
            switch (num % 2)
            {
                case 0:
                    spr.spriteName = "smallClound";
                    break;
                case 1:
                    spr.spriteName = "bigClound";
                    break;
            }
            spr.MakePixelPerfect();

            //缩放
            float scale = random.Next(8, 10) / 10.0f;
            float new_x = go.transform.localScale.x * scale;
            float new_y = go.transform.localScale.y * scale;
            go.transform.localScale = new Vector3(new_x, new_y, 1);
            //位置
            go.transform.localPosition = new Vector3(0, random.Next(-80, 54), 0);

            // The cloud drifts left to x -600 at a speed of 10 to 39; on arrival, this window's
            // CloundMoveOnComplete receives it.
            iTween.MoveTo(go, iTween.Hash("x", -600, "easetype", iTween.EaseType.linear, "speed", random.Next(10, 40), "onComplete", "CloundMoveOnComplete", "onCompleteTarget", gameObject, "oncompleteparams", go));
            list_Clounds.Add(go);
        }
        // The next attempt comes 3 to 14 seconds later.
        Invoke("GenerateClounds", random.Next(3, 15));
    }


    public GameObject go_Return;
    public GameObject go_PreviousClickBtn;

    void ReturnMethod(GameObject target)
    {
        // Expands the troop list before closing, so it reopens uncollapsed.
        if(IsCollapse)
        {
            CollapseOnClick(spr_Collapse.gameObject);
        }
        NGUITools.SetActive(go_Sign, false);
        Show(false);
    }

    public GameObject pre_MarchItem;
    public GameObject go_TroopList;

    public GameObject go_Refresh;
    public GameObject go_Sign;

    public UISprite spr_HeadIcon;
    public UILabel lab_UseName;
    public UILabel lab_UserContext;

    public UISprite spr_RefreshBg;

    void CloundMoveOnComplete(GameObject go)
    {
        // Frees the cloud's slot so GenerateClounds may spawn another.
        list_Clounds.Remove(go);
        Destroy(go);
        curCloundsCount--;
    }

    

    void ViewScrollValueChange(UIScrollBar sb)
    {
        // The cloud layer follows the main view at 40% of its scroll value, so the clouds move
        // slower than the map.
        go_CloundScroll.scrollValue = sb.scrollValue * 0.4f;
    }


    void CityItemBtnOnClick(PlunderItemData itemData, CityItemScript.BtnType type, GameObject go_Btn)
    {
        switch (type)
        {
            case CityItemScript.BtnType.Plunder:
                btnPlunderOnClick(itemData);
                break;
            case CityItemScript.BtnType.Visit:
                btnViewOnClick(itemData);
                break;
            case CityItemScript.BtnType.Msg:
                btnMsgOnClick(itemData);
                break;
            case CityItemScript.BtnType.Friend:
                btnFriendOnClick(itemData);
                break;
            default:
                break;
        }

        // The clicked action button is hidden after any action.
        NGUITools.SetActive(go_Btn, false);
    }

    void btnPlunderOnClick(PlunderItemData data)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = data.id; //攻击账号ID
        msg["troopsid"] = 0;   //部队ID
        msg["type"] = 3;
        msg["manorid"] = CommonData.CurrentManorId;
        msg["oppmanorid"] = data.manorid;
        // RecvBattle reads curPlunderData, which CityIconOnClick sets, not the data sent here.
        SendOP(OpManager.OP_BATTLEFIELD_INFO, msg);
    }

    void btnFriendOnClick(PlunderItemData data)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["type"] = 0;
        msg["name"] = data.name;
        msg["id"] = data.id;
        SendOP(OpManager.OP_FRIEND_ADD, msg);
    }

    void btnMsgOnClick(PlunderItemData data)
    {
        WriteMailWindowScript.Show(data.name, data.id);
    }

    int m_FriendID;
    string m_FriendName;
    int m_FriendHeadID;
    /// <summary>
    /// Keeps the target's id, name and picture, because RecvManorsID needs them after the server
    /// returns only the manor id.
    /// </summary>
    void btnViewOnClick(PlunderItemData data)
    {
        m_FriendID = data.id;
        m_FriendName = data.name;
        m_FriendHeadID = data.pic;

        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = data.id;//玩家账号id
        SendOP(OpManager.OP_MANORS_PLAYER_MANORSID, msg, true);
    }

    //查看城市ID
    void RecvManorsID(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            // Switches the scene to the returned manor and marks the player as outside their own
            // city. It then sets the main menu to that player, shows the return button and hides
            // this window.
            int manorId = GetSafeIntValue(msg, "manorid");//城市ID
            SceneGameController.GetInstance().GetManorsMessage(manorId);
            SceneGameController.isInOwnCity = false;

            GameObject WindowObj = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
            MainMenuViewScript MainMenu = WindowObj.GetComponent<MainMenuViewScript>();
            
            MainMenu.ChangeToOtherCityMenu(m_FriendID, m_FriendName, m_FriendHeadID);
            MainControll.GetInstance().ShowReturnButton();
            this.Show(false);
        }
    }

    //掠夺，攻城
    void RecvBattle(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            // Records the attacked player and manor, then starts the plunder battle. When the
            // battle data has no standby heroes, only a notice appears.
            CommonData.lveDuoInfo.attackedUserid = curPlunderData.id;
            CommonData.lveDuoInfo.defdendcity = curPlunderData.manorid;
            CommonData.CurrentBattleData = BattleData.LoadFromJson(msg);

            if (CommonData.CurrentBattleData.HeroStandby.Count <= 0)
            {
                string str = LanguageManager.GetInstance().Get(3000019);
                ErrorMsgManager.AddErrmsg(str);
            }
            else
            {
                // BattleCallBack reloads the troop list when the battle ends, so new marches show.
                SceneGameController.GetInstance().ShowBattleWitBackFunction(CommonData.CurrentBattleData, 0, WarType.WATTYPE_LUEDUO,BattleCallBack);
            }
        }
    }

    void BattleCallBack()
    {
        SendTroopListOP();
    }

    //部队查看
    public void ViewBtnOnClickHandler(MarchItem go)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["marchid"] = go.marchId;
        // QueryTroopDetailResultHandler shows the reply as a battle-troop view.
        SendOP(OpManager.OP_WAR_TROOP_QUERY, msg);
    }

    void QueryTroopDetailResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        int ret = GetSafeIntValue(msg, "ret");
        if (ret == 0)
        {
            BattleData battleData = BattleData.LoadFromJson(msg);
            SceneGameController.GetInstance().ShowBattleTroop(battleData);
        }
        else
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000032));
        }
    }

    //探索完毕
    public void ViewTimeOverHandler(MarchItem go)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        // Sends the same request as SendTroopListOP: a finished march timer reloads the troop
        // list.
        msg["manorid"] = CommonData.CurrentManorId;
        SendOP(OpManager.OP_WAR_TROOP_QUERY_LIST, msg);
    }

    //驻防
    public void ViewZhufangHandler(MarchItem go)
    {
        MainControll.GetInstance().LineUp();
    }

    //加速
    public void ViewSpeedUpHandler(MarchItem go)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["targetid"] = go.marchId;
        SendOP(OpManager.OP_WAR_MARCH_TIME, msg, true);
        // Kept for SpeedUpSelectHandler, which names this march as the item's target.
        m_CurrentMarchID = go.marchId;
    }

    //加速道具
    int m_MarchItemKeyID;
    int m_CurrentMarchID;
    void SpeedUpInfoResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            // The item key id is kept for SpeedUpSelectHandler.
            m_MarchItemKeyID = GetSafeIntValue(msg, "id");
            int needTime = GetSafeIntValue(msg, "speeduptime");
            int itemid = GetSafeIntValue(msg, "itemid");
            //格式化字符串
            System.TimeSpan timeSpan = new System.TimeSpan(0, 0, needTime);
            // Parts are not zero-padded and whole days are dropped: 3725 seconds shows 1:2:5, and
            // 90000 seconds shows 1:0:0.
            string strSpeedUpTime = string.Empty + timeSpan.Hours + ":" + timeSpan.Minutes + ":" + timeSpan.Seconds;
            string str = LanguageManager.GetInstance().Get(2000561);
            str = string.Format(str, PackageItem.GetNameByItemID(itemid), strSpeedUpTime);
            // Only confirmation continues the flow; SpeedUpSelectHandler receives the choice.
            ConfigWindow.Show(null, str, SpeedUpSelectHandler);
        }
    }

    void SpeedUpSelectHandler(bool select)
    {
        if (select)
        {
            // Uses one speed-up item on the stored march; UseSpeedUpResultHandler then reloads the
            // troop list.
            Dictionary<string, object> msg = new Dictionary<string, object>();
            msg["id"] = m_MarchItemKeyID;
            msg["num"] = 1;
            msg["heroid"] = 0;
            msg["manorid"] = CommonData.CurrentManorId;
            msg["buildingid"] = 0;
            msg["targetid"] = m_CurrentMarchID;
            SendOP(OpManager.OP_ITEM_USE, msg, true);
        }
    }

    void UseSpeedUpResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            SendTroopListOP();
            string str = LanguageManager.GetInstance().Get(1100804);
            ErrorMsgManager.AddErrmsg(str);
        }
    }

    bool IsCollapse = false;
    public UISprite spr_Collapse; //收起展开按钮
    /// <summary>
    /// Toggles between stacking the troop items on the first and spreading them one troopData
    /// height apart.
    /// </summary>
    void CollapseOnClick(GameObject targer)
    {
        if (IsCollapse)
        {
            int index = 0;
            foreach (GameObject go in _troopList)
            {
                // Expanding reactivates the first curTroopCount items and moves item n down by n
                // times the height from the stacked spot: with height 70, item 2 drops 140.
                if (index < curTroopCount)
                {
                    NGUITools.SetActive(go, true);
                    if (index != 0)
                    {
                        iTween.MoveTo(go, iTween.Hash("y", go.transform.localPosition.y - index * troopData["height"], "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "islocal", true));                        
                    }
                    index++;
                }
            }
            IsCollapse = false;
            spr_Collapse.spriteName = SpriteName.Plunder_MoveUp;
        }
        else
        {
            int index = 0;
            foreach (GameObject go in _troopList)
            {
                // index stops advancing once it reaches curTroopCount, so only the first
                // curTroopCount items move.
                if (index != curTroopCount)
                {
                    if (index != 0)
                    {
                        // Item n rises by n times the height onto the first item, and
                        // MarchItemMoveUpFunc hides it when the move ends; the first item stays
                        // visible.
                        iTween.MoveTo(go, iTween.Hash("y", go.transform.localPosition.y + index * troopData["height"], "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "islocal", true, "oncompletetarget", gameObject, "oncomplete", "MarchItemMoveUpFunc", "oncompleteparams", go));
                    }
                    index++;
                }
            }
            IsCollapse = true;
            spr_Collapse.spriteName = SpriteName.Plunder_MoveDown;
        }
    }

    void MarchItemMoveUpFunc(object go)
    {
        // Hides an item once its collapse move finishes.
        NGUITools.SetActive(go as GameObject, false);
    }
}
