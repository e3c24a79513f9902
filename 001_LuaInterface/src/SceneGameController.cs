/*
 * Runs the main city scene. LGAwake registers the socket handlers and resets shared managers, and
 * Start loads the current manor's buildings and resubmits any unfinished store purchase. Outgoing
 * requests go through SendOP, and replies come back to the handlers bound in
 * AddMsgRecveiveRequests. Those handlers keep CommonData's manor records, DataManager.Buildings
 * and GridStorage's occupancy list in step, then refresh the main menu. Received messages first
 * pass a preliminary handler, which shows errors and requests a basic-info refresh after listed
 * operations succeed. Finger taps become focus, harvest, box-opening or visit-another-city
 * actions, and battle views hide the scene until their end callback restores it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SceneGameController : GameController
{
    // scene obj.
    public GridStorage storage;
    /// <summary>
    /// PickObject casts its ray through CameraManager's camera, which LGAwake sets to this one.
    /// Taps therefore hit whatever this camera sees. The camera is switched off while a battle view
    /// is shown.
    /// </summary>
    public Camera camera;
    public GameObject mainSceneObject;
	public GameObject buildings;
	public GameObject SceneTerrain;
    public Camera UIcamera;
    /// <summary>
    /// Cached by GetInstance on first use; nothing here clears it, so it keeps pointing at the
    /// scene's controller once found.
    /// </summary>
    static SceneGameController instance;
    /// <summary>
    /// Created lazily the first time a purchase has to be submitted, and released and nulled in
    /// OnDestroy.
    /// </summary>
    private AppStoreHelper m_appStoreHelper;

    /// <summary>
    /// Set only by DealOtherLogin. Once true, OnNetChange(false) no longer disconnects and
    /// reconnects, because the scene is already being replaced by the login scene.
    /// </summary>
    private bool m_beOtherLogin = false;
    /// <summary>
    /// Stays false until BeCareConnect runs three seconds after Start. Until then, sends made
    /// without a connection do not trigger the disconnect-and-reconnect path in OnNetChange.
    /// </summary>
    private bool m_beAbleToListionTheConnectInfo = false;
    /// <summary>
    /// 从新进入登录界面之后就不做任何网络连接操作了
    /// </summary>
    private bool m_beLoginOut = false;

    /// <summary>
    /// Static flags that other scripts read. isBuilding is changed only through ChangeBuildState.
    /// isInOwnCity is set true in Start and false when a tap opens another player's city.
    /// OnFingerTap picks its branch from both flags.
    /// </summary>
    public static bool isBuilding;
    public static bool isInOwnCity;
    /// <summary>
    /// A random yaw-only rotation chosen once per LGAwake; see the worked range there.
    /// </summary>
    public static Quaternion WindDirection;
    /// <summary>
    /// Captured in OnFingerTap when a harvest button is tapped. DealBuildingHarvestPackager reads
    /// it later, when the reply arrives, to place the harvest effect.
    /// </summary>
    private Vector3 m_HarvestBtnPos;
    /// <summary>
    /// Operation codes whose failure replies should not reach ErrorMsgManager. Only the keys
    /// matter: AddBeDealErrorMsgOp always stores true, and the preliminary handler only calls
    /// ContainsKey.
    /// </summary>
    public Dictionary<int, bool> m_DealErrorMsgOwnDic = new Dictionary<int, bool>();
    /// <summary>
    /// Pending store purchases, mirrored to a local file by WriteNotPayedMoney. Only the head entry
    /// is submitted at a time, and AppstroeChargResult removes it when a result arrives.
    /// </summary>
    private List<AppChargeItem> m_appChargeItemList = new List<AppChargeItem>();
    /// <summary>
    /// Copied from CommonData.CurrentManorId in LGAwake. Position updates, creation requests and
    /// ResetBuildingsPosition use this snapshot, not the live CommonData value.
    /// </summary>
    public int manorID = 1;

    /// <summary>
    /// Run through Invoke from Start, after a three-second delay. From then on,
    /// OnSendWithoutConnected may start a reconnect.
    /// </summary>
    private void BeCareConnect(){
        m_beAbleToListionTheConnectInfo = true;
    }
    // Use this for initialization  
    private void Start()
    {
        // Loading must come first, because CheckNotPayedApp only submits something if the list
        // already holds entries read from the file.
        LoadNotPayedData();
        CheckNotPayedApp();

        // Invoke finds the method by its string name, so renaming BeCareConnect without changing
        // this string would silently stop it from running.
        Invoke("BeCareConnect", 3);
        isBuilding = false;
        isInOwnCity = true;
        // The buildings list is emptied before the coroutine, which clears again and then creates
        // a DragObject for each house of the current manor through AddModel.
        DataManager.Buildings.Clear();
        StartCoroutine(ShowAllBuildings(CommonData.CurrentManorId));
        // Takes a snapshot of the NGUI cameras that exist at this moment; cameras created later
        // are not added.
        foreach (UICamera ca in UICamera.mList)
        {
            m_caremras.Add(ca);
        }
        GameObject uiMianChat = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ChatView);
        if(uiMianChat!=null){
            NGUITools.SetActive(uiMianChat, false);
        }
        // Centers the view on the middle of the manor border rectangle, whose y components are
        // used as world z. For MinBorder (0,10) and MaxBorder (40,30), the camera looks at (20, 0,
        // 20).
        CameraManager.ChangeCameraPositionByLookAtPos(new Vector3((DataManager.MaxBorder.x + DataManager.MinBorder.x) / 2, 0, (DataManager.MaxBorder.y + DataManager.MinBorder.y) / 2));
        MusicPlayer.GetInstance().PlayMain();
        
        // Sends an empty request dictionary through ChatManager, so the request carries no fields
        // from this side.
        Dictionary<string, object> msg = new Dictionary<string, object>();
        ChatManager.GetInstance().SendRequestMsg(msg);
        Debug.Log("CommonData.Login.bGravitySensorOn   "+CommonData.Login.bGravitySensorOn);
        // The toolbar visibility follows the login's gravity-sensor setting, which is also logged
        // on the line above.
        SDK.ShowToolBar(CommonData.Login.bGravitySensorOn);
    }
    /// <summary>
    /// Time.time of the latest click reported through UIEventListener.onCommonDelegate. OnFingerTap
    /// compares it with the current time to ignore a scene tap that immediately follows a UI click.
    /// </summary>
    public float clickTimeOffset = 0;
     public delegate void BattleCallBackDelegate();

     /// <summary>
     /// The battle methods assign this event with "=", never "+=", so it holds at most the latest
     /// callback. RePlayBattle clears it, so replays fire no extra callback.
     /// </summary>
     private event BattleCallBackDelegate BattleCallBackEventHander;
    /// <summary>
    /// Finds the scene's controller with FindObjectOfType on the first call and caches it. It
    /// returns null, with a warning, while no such object exists, and it searches again on the next
    /// call.
    /// </summary>
    public static SceneGameController GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(SceneGameController)) as SceneGameController;

            if (instance == null)
            {
                Debug.LogWarning("can not find SceneGameControler");
            }
        }
        return instance;
    }
    /// <summary>
    /// Prepares shared state before the scene starts. It clears the error, talk-label and pool
    /// managers, points CameraManager at this scene's cameras, and routes network-state changes to
    /// OnNetChange. It then binds message handlers, extends the shared receive list and marks which
    /// error replies stay silent.
    /// </summary>
    public override void LGAwake()
    {       
        // In builds where this version flag is set, the plugin's logout notice calls LoginOut,
        // which quits through the same path as a confirmed quit dialog.
        if (VersionDefine.BeND91)
        {           
            PluginsHelper.GetInstance().OnLoginOut = LoginOut;
        }

        ErrorMsgManager.ClearAll();
        TalkLabelManager.ClearAll();
        MyPoolManager.GetInstance().Clear();

        CameraManager.GetInstance().camera = camera;
        CameraManager.GetInstance().Storage = storage;
        CameraManager.GetInstance().MyUICamera = UIcamera;
        TouchControler.isTouchAble = true;

        // manorID is fixed here, so a later change of CommonData.CurrentManorId does not affect
        // requests built from manorID.
        manorID = CommonData.CurrentManorId;
        SocketController.GetInstance().OnNetStateChange = OnNetChange;


        AddMsgRecveiveRequests();
        // These extra ops are also passed to the shared receive handling.
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_CHAT);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_OtherLogin);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_TASK_INFO);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_MANORS_UP);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_RECHARGE_FINISHED);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_MANOR_BASIC_INFO);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_WAR_MARCH_END);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_MANORS_SLAVE_FREE);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_MANORS_SLAVE_BECATCH);
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_SYSTEMMESSAGE);
        // Each incoming message first goes through the preliminary handler for error display and
        // refresh triggering, before its bound handler runs.
        SocketController.GetInstance().OnPreliminaryDealReceiveMsg = SceneGameController_OnPreliminaryDealReceiveMsg;
		
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_TASK_GET);
        // A task-notice message only raises CommonData.GetDayTaskReward; nothing in this
        // controller clears it again.
        Bind(OpManager.OP_TASK_GET, DayTaskNoticeRecvHandler);
        // Every common UI click goes through ClickCommonDelegate, which records the time used to
        // tell UI clicks apart from scene taps.
        UIEventListener.onCommonDelegate = ClickCommonDelegate;
        DNMonoBehaviour.OnSendWithoutConnected = OnSendWithoutConnected;

        // Failures of these operations are not passed to ErrorMsgManager by the preliminary
        // handler.
        AddBeDealErrorMsgOp(OpManager.OP_HEARTBEAT);
        AddBeDealErrorMsgOp(OpManager.OP_MANOR_TREASURE);
        AddBeDealErrorMsgOp(OpManager.OP_DAYREWARD_SIGN);
        AddBeDealErrorMsgOp(OpManager.OP_LOTTERY_LIST);
        AddBeDealErrorMsgOp(OpManager.OP_RANK_USER);

  
        // Random.Range with int arguments excludes its maximum, so the yaw is a whole degree from
        // -180 to 179; for example, a draw of 45 gives a 45-degree rotation around the up axis.
        WindDirection = Quaternion.Euler(new Vector3(0, Random.Range(-180, 180), 0));
		
    }
	
    private void DayTaskNoticeRecvHandler(int receiveOP, Dictionary<string, object> msg)
	{
		CommonData.GetDayTaskReward = true;
	}
 
    /// <summary>
    /// Called when a send is attempted without a connection. For the first three seconds after
    /// Start it is ignored; after that it is treated as a lost connection.
    /// </summary>
    private void OnSendWithoutConnected() {
        if (m_beAbleToListionTheConnectInfo) {
            OnNetChange(false);
        }
    }
    /// <summary>
    /// true only updates the menu's network indicator and resubmits a pending purchase through
    /// SetNetState. false disconnects and starts ReConnect, unless another login has already taken
    /// over this account.
    /// </summary>
    public void OnNetChange(bool beNetOn) {
        if (beNetOn)
        {
            SetNetState(true);
        }
        else {
            if (m_beOtherLogin) {
                return;
            }
            SocketManager.GetInstance().DisConnect();
            ReConnect();
        }
    }

    /// <summary>
    /// Passes true to ConfigQuiteSeletDelegate, as a confirmed quit dialog would, and unhooks
    /// itself from the plugin so it is not called twice.
    /// </summary>
    void LoginOut()
    {
        ConfigQuiteSeletDelegate(true);
        PluginsHelper.GetInstance().OnLoginOut = null;
    }
    
    /// <summary>
    /// Resets the socket and detaches the static and socket delegates that point at this instance.
    /// It flags the building, expansion and task caches for update, so the next scene that checks
    /// them reloads them. It then releases the store helper and forces a garbage collection before
    /// the base teardown.
    /// </summary>
    protected override void OnDestroy()
    {

	
        SocketManager.GetInstance().ResetAll();
        DNMonoBehaviour.OnSendWithoutConnected = null;
        SocketController.GetInstance().OnPreliminaryDealReceiveMsg = null;
        SocketController.GetInstance().OnError -= SceneGameController_OnError;
        CommonData.CacheData.bNeedbuildArchitetureUpdate = true;
        CommonData.CacheData.bNeedKuoDiUpdate = true;
		CommonData.CacheData.bNeedTaskUpdate = true;
		if (m_appStoreHelper != null) {
            m_appStoreHelper.Release();
            m_appStoreHelper = null;
        }
        System.GC.Collect();

        base.OnDestroy();
    }
    /// <summary>
    /// Records a UI click: sets the ButtonClick state and timestamps clickTimeOffset. OnFingerTap
    /// uses both to swallow the scene tap that the same touch may produce.
    /// </summary>
    private void ClickCommonDelegate() {
        if (StateManager.GetInstance() != null && SceneGameController.GetInstance() != null)
        {
            StateManager.GetInstance().setState(StateType.ButtonClick, true);
            SceneGameController.GetInstance().clickTimeOffset = Time.time;
        }
    }

    /// <summary>
    /// 读取本地保存的未到账充值记录
    /// </summary>
    private void LoadNotPayedData()
    {
        string path = TxtHelper.GetPersistentDataPath() + "HHHH";
        if (!System.IO.File.Exists(path))
        {
            return;
        }
        string content = TxtHelper.ReadFileString(path);
        Dictionary<string, object> data = Json.Deserialize(content) as Dictionary<string, object>;
        if (data != null)
        {
            List<System.Object> items = data["HHHH"] as List<System.Object>;
            foreach (System.Object item in items)
            {
                Dictionary<string, object> itemDic = item as Dictionary<string, object>;
                if (itemDic != null)
                {
                    AppChargeItem chargeItem = new AppChargeItem();
                    chargeItem.productString = itemDic["productString"].ToString();
                    // WriteNotPayedMoney stores id as a string, so it is parsed back to int here.
                    chargeItem.id = int.Parse(itemDic["id"].ToString());
                    m_appChargeItemList.Add(chargeItem);
                }
            }
        }
    }

    /// <summary>
    /// Submits only the head of the queue. The next entry goes out from AppstroeChargResult once
    /// this one's result arrives. An empty queue does nothing.
    /// </summary>
    public void CheckNotPayedApp()
    {
        if (m_appChargeItemList.Count > 0)
        {
            if (m_appStoreHelper == null)
            {
                m_appStoreHelper = new AppStoreHelper();
            }
            m_appStoreHelper.ChargeToServer(m_appChargeItemList[0].productString, m_appChargeItemList[0].id);
        }
    }

    /// <summary>
    /// Queues a new purchase for server confirmation and submits it directly. The record is kept in
    /// memory and on disk until its result arrives.
    /// </summary>
    public void AppChargeToServer(string productString, int pId)
    {
        AppChargeItem chargeItem = new AppChargeItem();
        chargeItem.productString = productString;
        chargeItem.id = pId;
        m_appChargeItemList.Add(chargeItem);
        if (m_appStoreHelper == null)
        {
            m_appStoreHelper = new AppStoreHelper();
        }
        // The queue is written to disk before the submit starts, so the purchase survives a
        // restart and is resubmitted from Start.
        WriteNotPayedMoney();
        m_appStoreHelper.ChargeToServer(productString, pId);
    }

    /// <summary>
    /// 保存未到账充值记录到本地
    /// </summary>
    private void WriteNotPayedMoney()
    {
        string path = TxtHelper.GetPersistentDataPath() + "HHHH";
        Dictionary<string, object> data = new Dictionary<string, object>();
        List<System.Object> items = new List<System.Object>();
        foreach (AppChargeItem chargeItem in m_appChargeItemList)
        {
            Dictionary<string, object> itemDic = new Dictionary<string, object>();
            itemDic["productString"] = chargeItem.productString;
            itemDic["id"] = chargeItem.id.ToString();
            items.Add(itemDic);
        }
        data["HHHH"] = items;
        string content = Json.Serialize(data);
        TxtHelper.WriteToFile(path, content);
    }

    /// <summary>
    /// Handles a purchase result. The head entry is dropped whether the result is success or
    /// failure. In the store build, success shows the SDK success screen and re-requests the
    /// manor's basic info, so a currency change reaches the menu.
    /// </summary>
    public void AppstroeChargResult(int receiveOP, Dictionary<string, object> msg)
    {
        if (m_appChargeItemList.Count > 0)
        {
            m_appChargeItemList.RemoveAt(0);
        }
        int ret = DictionaryUnity.GetSafeIntValue(msg, "ret");
        if (ret == 0)
        {
            if (VersionDefine.BeAPPStoreVersion)
            {
                SDK.ShowSuccessResult();
                SceneGameController.GetInstance().GetBaseManiorInfo();
            }
        }
        else if (VersionDefine.BeAPPStoreVersion)
        {
            SDK.ShowFailedResult();
        }
        // While entries remain, the next head is submitted at once. The file is rewritten only
        // when the queue has emptied, so it keeps listing entries until then.
        if (m_appChargeItemList.Count > 0)
        {
            m_appStoreHelper.ChargeToServer(m_appChargeItemList[0].productString, m_appChargeItemList[0].id);
        }
        else
        {
            WriteNotPayedMoney();
        }
    }

    /// <summary>
    /// Casts the operation to its int code so it matches the "op" value read from incoming
    /// messages.
    /// </summary>
    public void AddBeDealErrorMsgOp(OpManager op)
    {
        int opValue = (int)op;
        m_DealErrorMsgOwnDic[opValue] = true;
    }

    /// <summary>
    /// Runs before the bound handler for each message delivered through SocketController. It clears
    /// CommonData.lastSendData and logs the operation order when the op log is open. Success may
    /// trigger a basic-info refresh; a failure's errmsg is queued for display unless its op was
    /// registered as silent.
    /// </summary>
    private void SceneGameController_OnPreliminaryDealReceiveMsg(Dictionary<string, object> msg)
    {
        CommonData.lastSendData = null;
        if (CommonData.opLog.IsOpen && msg.ContainsKey("_oporder"))
        {
            CommonData.opLog.ShowLog("Get:" + GetSafeStringValue(msg, "_oporder"));
        }
        int ret = GetSafeIntValue(msg, "ret");
        if (ret == 0)
        {
            OpManager op = (OpManager)DictionaryUnity.GetSafeIntValue(msg, "op");
            RePreminaryDealInfos(op);
        }
        else
        {
            int op = GetSafeIntValue(msg, "op");
            if (!m_DealErrorMsgOwnDic.ContainsKey(op))
            {
                string errmsg = GetSafeStringValue(msg, "errmsg");
                ErrorMsgManager.AddErrmsg(errmsg);
            }
        }
    }

    /// <summary>
    /// 这些操作成功后刷新城池基本信息
    /// </summary>
    private void RePreminaryDealInfos(OpManager op)
    {
        switch (op)
        {
            case OpManager.OP_MANORS_CREATE_BUILDING:
            case OpManager.OP_MANORS_BUILDING_UPGRADE:
            case OpManager.OP_MANORS_BUILDING_HARVEST:
            case OpManager.OP_MANORS_BUILDING_SELL:
            case OpManager.OP_MANORS_WORK:
            case OpManager.OP_MANORS_TECHNOLOGY_UP:
            case OpManager.OP_MANORS_BUILDING_SPEEDUP:
            case OpManager.OP_GENERAL_UPDATE:
            case OpManager.OP_GENERAL_RECRUI:
            case OpManager.OP_WAR_ARENA_CHALLENGE:
            case OpManager.OP_WAR_TROOP_SET:
            case OpManager.OP_HERO_WASH:
            case OpManager.OP_BATTLEFIELD_INFO:
            case OpManager.OP_SHOP_BUY:
            case OpManager.OP_ITEM_USE:
            case OpManager.OP_EQUIPMENT_SELL:
            case OpManager.OP_TASK_INFO:
            case OpManager.OP_DAYREWARD_GET:
                GetBaseManiorInfo();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Sends with no payload; the reply is handled by DealUserInfoPackager.
    /// </summary>
    public void GetUserInfo()
    {
        SendOP(OpManager.OP_USER_INFO, null);
    }

    /// <summary>
    /// On success, loads the user record and redraws the main menu. msg["ret"] is unboxed with an
    /// int cast here, as in the other handlers that index ret directly.
    /// </summary>
    public void DealUserInfoPackager(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            CommonData.User.LoadFromJson(msg);
            GameObject uiMainMenu = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
            MainMenuViewScript mainScript = uiMainMenu.GetComponent<MainMenuViewScript>();
            mainScript.UpdateData();
        }
    }

    /// <summary>
    /// Both socket errors react the same way: the reconnect dialog, built from language entry
    /// 3000002, is shown and the menu shows the network as down. The dialog's answer goes to
    /// ConfigResConnect.
    /// </summary>
    private void SceneGameController_OnError(SocketManager.SocketError result)
    {
        if (result == SocketManager.SocketError.SocketSendWithNoConnected)
        {
            Debug.Log("ResConnect");
            ConfigWindow.Show(LanguageManager.GetInstance().Get(3000002), null, ConfigResConnect);
            SetNetState(false);
        }
        else if (result == SocketManager.SocketError.SocketDisConnect)
        {
            Debug.Log("ResConnect");
            ConfigWindow.Show(LanguageManager.GetInstance().Get(3000002), null, ConfigResConnect);
            SetNetState(false);
        }
    }

    /// <summary>
    /// Reconnects only when the dialog is confirmed; declining leaves the menu showing the network
    /// as down.
    /// </summary>
    private void ConfigResConnect(bool bselect)
    {
        if (bselect)
        {
            ReConnect();
        }
    }

    /// <summary>
    /// Base-class hook for a failed reconnect. It shows the same dialog again, so the player can
    /// retry as often as needed.
    /// </summary>
    protected override void ReConnectError()
    {
        ConfigWindow.Show(LanguageManager.GetInstance().Get(3000002), null, ConfigResConnect);
        SetNetState(false);
    }

    /// <summary>
    /// Base-class hook for a successful reconnect. It flags the building and expansion caches for
    /// update, reloads the user info and shows the network as up, which also resubmits any pending
    /// purchase.
    /// </summary>
    protected override void ReConnectSuccess()
    {
        CommonData.CacheData.bNeedbuildArchitetureUpdate = true;
        CommonData.CacheData.bNeedKuoDiUpdate = true;
        GetUserInfo();
        SetNetState(true);
    }

    /// <summary>
    /// Both branches look up the main menu window and its script. Only the online branch resubmits
    /// the purchase queue head, so unconfirmed purchases are retried after each reconnect.
    /// </summary>
    private void SetNetState(bool bOk)
    {
        GameObject uiMainMenu = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
        MainMenuViewScript mainScript = uiMainMenu.GetComponent<MainMenuViewScript>();
        if (bOk)
        {
            mainScript.ChangeNetState(true);
            CheckNotPayedApp();
        }
        else
        {
            mainScript.ChangeNetState(false);
        }
    }

    /// <summary>
    /// Leaves the city for the login scene in switch-account mode. It resets the socket, clears the
    /// resource caches and stops the music before loading the scene.
    /// </summary>
    protected void OnSwitchToLogin()
    {
        LoginMainViewScript.CurrentLoginState = LoginState.LoginState_SwitchAccountLogin;
        WaitingView.Show();
        SocketManager.GetInstance().ResetAll();
        ResourcesManager.ClearAll();
        MusicPlayer.GetInstance().StopMusic();
        Application.LoadLevel("LoginXuy");
    }

    // Update is called once per frame
    public override void Update()
    {
        base.Update();        
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (VersionDefine.BeND91)
            {               
                    SDK.LoginOut();                     
            }
            else {
                ConfigWindow.Show("", LanguageManager.GetInstance().Get(3000034), ConfigQuiteSeletDelegate);
            }
        }
        if (!SDK.Be91Logined()){
            if (!m_beLoginOut)
            {
                m_beLoginOut = true;
                OnSwitchToLogin();
            }
        }
    }
    /// <summary>
    /// Shows the waiting view, exits the SDK and quits the application, but only when the dialog
    /// was confirmed.
    /// </summary>
    private void ConfigQuiteSeletDelegate(bool bselect)
    {
        if (bselect)
        {
            WaitingView.Show();
            SDK.UCSDK.exitSDK();   
            Application.Quit();
        }
    }

    /// <summary>
    /// Flips build mode. Entering it turns on the grid display and raises the camera; leaving it
    /// does the reverse.
    /// </summary>
    public void ChangeBuildState()
    {       
        if (isBuilding)
        {
            isBuilding = false;
            GridStorage.GetInstance().ChangeGirdStorageState(false);
            MoveCarema.GetInstance().cameraDown();
        }
        else
        {
            isBuilding = true;
            GridStorage.GetInstance().ChangeGirdStorageState(true);
            MoveCarema.GetInstance().cameraUp();
        }
    }

    /// <summary>
    /// 这样只有改变到建筑状态的时候会回调一次
    /// </summary>
    public void ChangeBuildState(bool isbuilding)
    {
        if (isbuilding)
        {
			isBuilding = true;
			GridStorage.GetInstance().ChangeGirdStorageState(true);
			MoveCarema.GetInstance().cameraUp();
        }
        else
        {
            isBuilding = false;
            GridStorage.GetInstance().ChangeGirdStorageState(false);
            MoveCarema.GetInstance().cameraDown();
        }
    }

    void OnApplicationQuit()
    {

    }

    /// <summary>
    /// Binds each response operation to its handler. All of them run after the preliminary handler
    /// has processed the same message.
    /// </summary>
    private void AddMsgRecveiveRequests()
    {
        Bind(OpManager.OP_OtherLogin, DealOtherLogin);
        Bind(OpManager.OP_MANORS_CREATE_BUILDING, DealManorCreateBuildingPackager);
        Bind(OpManager.OP_MANORS_BUILDING_HARVEST, DealBuildingHarvestPackager);
        Bind(OpManager.OP_MANORS_BUILDING_ALLHAEVEST, DealBuildingAllHarvestPackager);
        Bind(OpManager.OP_MANORS_BUILDING_SELL, DealBuildingSellPackage);
        Bind(OpManager.OP_MANORS_BUILDINGS, DealManorsMessagePackage);
        Bind(OpManager.OP_USER_INFO, DealUserInfoPackager);
        Bind(OpManager.OP_MANORS_UPDATE_BUILDINGSPOSITION, DealBuildingResetPosPackage);
        Bind(OpManager.OP_MANOR_BASIC_INFO, DealManorsBase);
        Bind(OpManager.OP_MANORS_BUILDING_INFO, DealBuildingInfoPackage);
        Bind(OpManager.OP_MAIL_NEW_NUM, DealMailNumPackager);
        Bind(OpManager.OP_FRIEND_REQUEST_NOTICE, DealFriendRequestNum);
        Bind(OpManager.OP_MANORS_UPDATE_BUILDING, DealUpdateBuildingPackage);
        Bind(OpManager.OP_RECHARGE_FINISHED, ChargeFinishPackager);
        Bind(OpManager.OP_WAR_MARCH_END, DealCatchSlavePackage);
        Bind(OpManager.OP_MANORS_SLAVE_FREE, DealReleaseSlavePackage);
        Bind(OpManager.OP_MANORS_SLAVE_BECATCH, DealBeCatchSlavePackage);
    }

    private void DealFriendRequestNum(int receiveOP, Dictionary<string, object> msg)
    {
        CommonData.FriendRequestNum = GetSafeIntValue(msg, "num");
    }
    /// <summary>
    /// Basic info is re-requested whatever the result, and the confirmation window, text 3000037,
    /// appears only when ret is 0.
    /// </summary>
    private void ChargeFinishPackager(int receiveOP, Dictionary<string, object> msg)
    {
        GetBaseManiorInfo();
        int num = GetSafeIntValue(msg, "ret");
        if (num == 0)
        {
            ConfigWindow.Show(string.Empty, LanguageManager.GetInstance().Get(3000037), null);
        }
    }
    /// <summary>
    /// Reads the first five entries of newmailnums into the unread counters in order, starting with
    /// the total. int.TryParse writes 0 when parsing fails, so an entry "x" becomes 0 and "7"
    /// becomes 7.
    /// </summary>
    private void DealMailNumPackager(int receiveOP, Dictionary<string, object> msg)
    {
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            List<System.Object> safeListValue = GetSafeListValue(msg, "newmailnums");
            if (safeListValue != null)
            {
                int totalNum = 0;
                int.TryParse(safeListValue[0].ToString(), out totalNum);
                CommonData.uReadMail.UReadTolMailNum = totalNum;
                int.TryParse(safeListValue[1].ToString(), out CommonData.uReadMail.uReadSysMailNum);
                int.TryParse(safeListValue[2].ToString(), out CommonData.uReadMail.uReadNorMailNum);
                int.TryParse(safeListValue[3].ToString(), out CommonData.uReadMail.uReadAtkMailNum);
                int.TryParse(safeListValue[4].ToString(), out CommonData.uReadMail.uReadDefMailNum);
            }
        }

    }
    /// <summary>
    /// Copies player currency, buffs and the current manor's resource, experience, level and
    /// population fields from the reply, then redraws the main menu.
    /// </summary>
    private void DealManorsBase(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            CommonData.User.emoney = GetSafeIntValue(msg, "emoney");
            CommonData.User.prosurplus = GetSafeIntValue(msg, "prosurplus");
            CommonData.User.SaveBuffs( GetSafeListValue(msg,"buffs"));
            Manors mor = CommonData.GetManorsByID(CommonData.CurrentManorId);
            mor.food = GetSafeIntValue(msg, "food");
            mor.gold = GetSafeIntValue(msg, "gold");
            mor.levexp = GetSafeIntValue(msg, "castleexp");
            mor.nextlevexp = GetSafeIntValue(msg, "nextlevexp");
            mor.lastlevexp = GetSafeIntValue(msg, "lastlevexp");
            mor.lev = GetSafeIntValue(msg, "lev");
            mor.pop = GetSafeIntValue(msg, "popnow");
            mor.popmax = GetSafeIntValue(msg, "popmax");

            GameObject uiMainMenu = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
            MainMenuViewScript mainScript = uiMainMenu.GetComponent<MainMenuViewScript>();
            mainScript.UpdateData();
			
        }
    }
    /// <summary>
    /// Another login took this account. The flag stops OnNetChange from reconnecting, and the scene
    /// tears down into the login scene in other-login mode.
    /// </summary>
    private void DealOtherLogin(int receiveOP, Dictionary<string, object> msg) {
        m_beOtherLogin = true;
        LoginMainViewScript.CurrentLoginState = LoginState.LoginState_OtherLogin;
        WaitingView.Show();
        SocketManager.GetInstance().ResetAll();
        ResourcesManager.ClearAll();
        MusicPlayer.GetInstance().StopMusic();
        Application.LoadLevel("LoginXuy");
    }

    private void DealBuildingInfoPackage(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        { 
            
        }
    }
    /// <summary>
    /// 接受建造返回消息
    /// </summary>
    private void DealManorCreateBuildingPackager(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            CommonData.CacheData.bNeedbuildArchitetureUpdate = true;
            createdBuinding.houseInfo.id = (int)msg["id"];
            if (DataManager.Buildings == null)
            {
                DataManager.Buildings = new List<DragObject>();
            }
            createdBuinding.origPos = createdBuinding.transform.position;
            DataManager.Buildings.Add(createdBuinding);
            // Whether the manor data is reloaded depends on BReceivedOP for OP_MANORS_BUILDINGS.
            if (BReceivedOP(OpManager.OP_MANORS_BUILDINGS))
            {
                UpdateManorsMessage();
            }
            Destroy(createdBuinding.gameObject.GetComponent<RotationObject>());
            Destroy(createdBuinding.GetComponent<HighlightableObject>());
            // When the beginner guide is running, a successful build moves it on to its next step.
            if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
            {
                BeginnersGuideController.GetInstance().NextStep();
            }
        }
        else
        {
            AddModel.GetInstance().RemoveNewBuilding();
            Debug.LogError("Create building failed.");
        }
    }

    /// <summary>
    /// 显示某个城池的建筑物
    /// </summary>
    /// <param name="manors">城池</param>
    public void ShowAllBuildings(Manors manors)
    {
        if (manors != null)
        {
            if (manors.id != CommonData.CurrentManorId)
            {
                foreach (Manors m in CommonData.ManorsList)
                {
                    if (m.id == manors.id)
                    {
                        // break is needed because removing from a list during foreach would make
                        // the next iteration throw.
                        CommonData.ManorsList.Remove(m);
                        break;
                    }
                }
                CommonData.ManorsList.Add(manors);
            }
			
			TerrainController.GetInstance().ChangeTerrainByManors(manors);
            CommonData.CurrentVisibleManorId = manors.id;
            ClearAllBuildingInfo();
            for (int i = 0; i < manors.buildings.Count; i++)
            {
                AddModel.GetInstance().AddBuilding(manors.buildings[i]);
            }
        }
    }


    /// <summary>
    /// 显示某个城池的建筑物
    /// </summary>
    /// <param name="manorsID">manors的ID</param>
    public IEnumerator ShowAllBuildings(int manorsID)
    {
        try
        {
            Manors manor = new Manors();

            ClearAllBuildingInfo();
            manor = CommonData.GetManorsByID(manorsID);
            
            for (int i = 0; i < manor.buildings.Count;i++ )
            {
                AddModel.GetInstance().AddBuilding(manor.buildings[i]);
            }
            TerrainController.GetInstance().CreateBox();
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }
        // C# does not allow yield return inside a try block that has a catch clause, so the single
        // yield comes after it.
        yield return true;
    }

    /// <summary>
    /// 发送建筑物变动信息给服务器
    /// </summary>
    public void SendMessageUpdateBuildingsPosition()
    {
        createdBuinding = AddModel.GetInstance().currentOperationObject;

        Manors manors = new Manors();
        Dictionary<string, object> msg = new Dictionary<string, object>();

        int num = 0;

		for (int i = 0; i < CommonData.ManorsList.Count;i++ )
		{
            if(CommonData.ManorsList[i].id == manorID){
                manors = CommonData.ManorsList[i];
                break;
            }
		}

        List<List<int>> builings = new List<List<int>>();

        for (int i = 0; i < manors.buildings.Count;i++ )
        {
            foreach (DragObject db in DataManager.Buildings)
            {
                if (db.houseInfo.id == manors.buildings[i].id)
                {
                    // position is not change and angle is not change
                    if (!(db.transform.position != manors.buildings[i].pos || Mathf.Round(db.transform.rotation.eulerAngles.y) != manors.buildings[i].angle))
                        continue;

                    List<int> temp = new List<int>();
                    temp.Add(manors.buildings[i].id);
                    // Turns the world position into border-relative cells; scaled by 10 and
                    // rounded below. For a relative x of 3.46, the sent value is 35.
                    Vector2 relative = CalculatePosition(db.transform.position);
                    temp.Add((int)Mathf.Round(relative.x * 10));
                    temp.Add((int)Mathf.Round(relative.y * 10));
                    temp.Add((int)Mathf.Round(db.transform.rotation.eulerAngles.y));
                    builings.Add(temp);
                    num++;
                }
            }
        }

        if (num > 0)
        {
            msg["manor"] = manorID;
            msg["pos"] = builings;
            SendOP(OpManager.OP_MANORS_UPDATE_BUILDINGSPOSITION, msg);
        }
    }

    /// <summary>
    /// 位置转换
    /// </summary>
    private Vector2 CalculatePosition(Vector3 pos)
    {
        // Offsets from the manor's minimum border and divides by the cell width. With MinBorder.x
        // 5, Width 2 and pos.x 25: (25-5)/2 = 10 cells, sent as 100 after the x10 scaling.
        return new Vector2((pos.x - DataManager.MinBorder.x) / DragObjectParameter.Width, (pos.z - DataManager.MinBorder.y) / DragObjectParameter.Width);
    }


    /// <summary>
    /// Set by both send methods from AddModel's current object and read by
    /// DealManorCreateBuildingPackager when the create reply arrives.
    /// </summary>
    private DragObject createdBuinding;

    /// <summary>
    /// 发送创建建筑物信息到服务器
    /// </summary>
    public bool SendMessageCreateBuilding()
    {
        ChangeBuildState(false);
        createdBuinding = AddModel.GetInstance().currentOperationObject;
        // wrong information
        if (AddModel.GetInstance().currentOperationObject == null)
        {
            Debug.LogError("There is no object.");
            return false;
        }
        if (AddModel.GetInstance().currentOperationObject.transform.position.y>3)
        {
            Debug.LogError("Position is error.");
            AddModel.GetInstance().RemoveNewBuilding();
            if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
            {
                BeginnersGuideController.GetInstance().NextStep();
            }
            return false;
        }
        // package data
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = manorID;
        Vector2 relative = CalculatePosition(AddModel.GetInstance().currentOperationObject.transform.position);
        // Same encoding as position updates; a relative cell of 12.04 is sent as 120.
        msg["x"] = (int)Mathf.Round(relative.x * 10);
        msg["y"] = (int)Mathf.Round(relative.y * 10);
        msg["housetype"] = createdBuinding.houseInfo.housetype;
        msg["angle"] = (int)Mathf.Round(createdBuinding.transform.rotation.eulerAngles.y);

        // Send create building request to server.
        SendOP(OpManager.OP_MANORS_CREATE_BUILDING, msg);
        return true;
    }

    /// <summary>
    /// 回到建筑物位置
    /// </summary>
    public void ResetBuildingsPosition()
    {
        Manors manors = new Manors();

		for (int i = 0; i < CommonData.ManorsList.Count;i++ )
		{
            if(CommonData.ManorsList[i].id == manorID){
                manors = CommonData.ManorsList[i];
                break;
            }
		}			
		
        // set position
				
        for (int i = 0; i < manors.buildings.Count;i++ )
        {
            foreach (DragObject db in DataManager.Buildings)
            {
                if (db.houseInfo.id == manors.buildings[i].id)
                {
                    if (db.transform.position != manors.buildings[i].pos)
                    {
                        db.transform.position = manors.buildings[i].pos;
                        Vector3 ta = db.transform.rotation.eulerAngles;
                        ta.y = manors.buildings[i].angle;
                        db.transform.rotation = Quaternion.Euler(ta);
                    }
                }
            }
        }
    }

    /// <summary>
    /// 把字符串转化为日期格式
    /// </summary>
    public System.DateTime ConvertTimestampToDateTime(string timestamp)
    {
        System.DateTime startTime = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));

        long longDateTime = long.Parse(timestamp + "0000000");
        System.TimeSpan toNow = new System.TimeSpan(longDateTime);
        return startTime.Add(toNow);
    }

    /// <summary>
    /// Tap handling follows the component's enabled state; HideAllMainCarema and ShowAllMainCarema
    /// also call these two methods directly.
    /// </summary>
    void OnEnable()
    {
        FingerGestures.OnFingerTap += OnFingerTap;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerTap -= OnFingerTap;
    }


    /// <summary>
    /// Filled once in Start from NGUI's camera list.
    /// </summary>
    List<UICamera> m_caremras = new List<UICamera>();
    /// <summary>
    /// Chooses one of three branches. First: normal play in the own city, where buildings focus,
    /// boxes open, harvest buttons harvest and slave icons open another city. Second: a locked
    /// tutorial, where only the guide's named building, harvest buttons or slave icons act and the
    /// guide advances. Third: outside the own city, where boxes open, housetype-310 buildings with
    /// a prison focus and slave icons still navigate.
    /// </summary>
    void OnFingerTap(int fingerIndex, Vector2 fingerPos, int tapCount)
    {

        if (isBuilding == false && isInOwnCity == true && TouchControler.isTouchAble == true)
        {
            // Taps are ignored while the OptionOpen state is set.
            if (!StateManager.GetInstance().getState(StateType.OptionOpen))
            {
                GameObject go = PickObject(fingerPos);
                if (go != null)
                {
                    DragObject db = go.GetComponent<DragObject>();
                    if (db != null && !db.isGain)// 进入城市
                    {
                        // Swallows the tap when a UI click came less than 0.2 seconds earlier. A
                        // click at 10.00 and a tap at 10.15 give 0.15 < 0.2, so only the flag is
                        // reset. At 10.30 the building is focused.
                        if (StateManager.GetInstance().getState(StateType.ButtonClick) && (Time.time - clickTimeOffset)<0.2f)
                        {
                            StateManager.GetInstance().setState(StateType.ButtonClick, false);
                        }
                        else
                        {
                            // On phones the building is focused only for single-finger touches, so
                            // a multi-finger touch produces no focus; other platforms focus
                            // unconditionally.
                            if (UnityEngine.Application.platform == RuntimePlatform.Android || UnityEngine.Application.platform == RuntimePlatform.IPhonePlayer)
                            {
                                if (Input.touchCount == 1)
                                {
                                    ClickControler.FocusAtBuilding(db.houseInfo.houseid, db.houseInfo.id);
                                }
                            }
                            else
                            {
                                ClickControler.FocusAtBuilding(db.houseInfo.houseid, db.houseInfo.id);
                            }
                            StateManager.GetInstance().setState(StateType.ButtonClick, false);
                        }

                    }
                    else if (TerrainController.GetInstance().IsBox(go))
                    {
                        TerrainController.GetInstance().OpenBox();
                    }
                    else
                    {
                        SceneGainButtonScript button = go.GetComponent<SceneGainButtonScript>();
                        if (button != null)//收获
                        {
                            // The button position is saved so the harvest effect appears there
                            // once the reply arrives.
                            m_HarvestBtnPos = button.transform.position;
                            SendBuildingHarvestMessage(button.BuildingID);
                        }
                        else
                        {
                            SlaveIconScript ss = go.GetComponent<SlaveIconScript>();
                            if (ss != null)//其他城市的
                            {
                                // Requests the other manor's buildings and leaves own-city mode.
                                // The menu switches to that owner's name and picture, and a return
                                // button appears. DealManorsMessagePackage shows the city when its
                                // reply arrives.
                                GetManorsMessage(ss.n_MasterFarmId);
                                isInOwnCity = false;
                                GameObject uiMainMenuView = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
                                MainMenuViewScript mainScript = uiMainMenuView.GetComponent<MainMenuViewScript>();
                                mainScript.ChangeToOtherCityMenu(ss.n_MasterId, ss.lab_Name.text, ss.n_MasterPicId);
                                MainControll.GetInstance().ShowReturnButton();
                            }
                        }
                    }
                }
            }
        }else if (TouchControler.isTouchAble == false && BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide ==true && isInOwnCity ==true)
        {
            GameObject go = PickObject(fingerPos);
            if (go != null)
            {
                DragObject db = go.GetComponent<DragObject>();
                if (db != null)///进入城市
                {
                    if (BeginnersGuideController.GetInstance().str_optionBuilding != null && db.name == BeginnersGuideController.GetInstance().str_optionBuilding)
                    {
                        ClickControler.FocusAtBuilding(db.houseInfo.houseid, db.houseInfo.id);
                        BeginnersGuideController.GetInstance().NextStep();
                    }
                }
                else
                {
                    SceneGainButtonScript button = go.GetComponent<SceneGainButtonScript>();
                    if (button != null)///收获
                    {
                        m_HarvestBtnPos = button.transform.position;
                        SendBuildingHarvestMessage(button.BuildingID);
                        BeginnersGuideController.GetInstance().NextStep();
                    }
                    else
                    {
                        SlaveIconScript ss = go.GetComponent<SlaveIconScript>();
                        if (ss != null)//其他城市的
                        {
                            GetManorsMessage(ss.n_MasterFarmId);
                            isInOwnCity = false;
                            GameObject uiMainMenuView = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
                            MainMenuViewScript mainScript = uiMainMenuView.GetComponent<MainMenuViewScript>();
                            mainScript.ChangeToOtherCityMenu(ss.n_MasterId, ss.lab_Name.text, ss.n_MasterPicId);
                            MainControll.GetInstance().ShowReturnButton();
                        }
                    }
                }
            }
        }
        else if(isBuilding == false && TouchControler.isTouchAble ==true)
        {
            GameObject go = PickObject(fingerPos);
            if (go != null)
            {
                if (TerrainController.GetInstance().IsBox(go))
                {
                    TerrainController.GetInstance().OpenBox();
                }
                if (!isInOwnCity)
                {

                    DragObject db = go.GetComponent<DragObject>();
                    if (db != null)
                    {
                        // Only buildings with housetype 310 that hold a prison record can be
                        // focused in another player's city.
                        if (db.houseInfo.housetype == 310 && db.houseInfo.prison != null)
                        {
                            ClickControler.FocusAtBuilding(db.houseInfo.houseid, db.houseInfo.id);
                        }
                    }
                    else
                    {
                        SlaveIconScript ss = go.GetComponent<SlaveIconScript>();
                        if (ss != null)//其他城市的
                        {
                            GetManorsMessage(ss.n_MasterFarmId);
                            isInOwnCity = false;
                            GameObject uiMainMenuView = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
                            MainMenuViewScript mainScript = uiMainMenuView.GetComponent<MainMenuViewScript>();
                            mainScript.ChangeToOtherCityMenu(ss.n_MasterId, ss.lab_Name.text, ss.n_MasterPicId);
                            MainControll.GetInstance().ShowReturnButton();
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 摄像机射线
    /// </summary>
    /// <param name="screenPos">屏幕上的位置</param>
    /// <returns>返回GameObject</returns>
    public static GameObject PickObject(Vector2 screenPos)
    {
        Ray ray = CameraManager.GetInstance().camera.ScreenPointToRay(screenPos);
        RaycastHit hitinfo;
        if (Physics.Raycast(ray, out hitinfo))
        {
            return hitinfo.collider.gameObject;

        }
        return null;
    }

    /// <summary>
    /// 隐藏所有的摄像机
    /// </summary>
    public void HideAllMainCarema()
    {
        NGUITools.SetActive(buildings, false);
        NGUITools.SetActive(SceneTerrain, false);
        NGUITools.SetActive(camera.gameObject, false);
        NGUITools.SetActive(UIcamera.gameObject, false);
        OnDisable();
    }

    /// <summary>
    /// 显示所有的摄像机
    /// </summary>
    public void ShowAllMainCarema()
    {
        // Reverses HideAllMainCarema, resubscribing the tap handler. OnEnable has no guard, so
        // each call adds one more subscription.
        NGUITools.SetActive(camera.gameObject, true);
        NGUITools.SetActive(UIcamera.gameObject, true);
        NGUITools.SetActive(buildings, true);
        NGUITools.SetActive(SceneTerrain, true);
        OnEnable();
    }
    /// <summary>
    /// 播放战斗内容之后重新播放
    /// </summary>
    /// <param name="data"></param>
    public void RePlayBattle(BattleData data)
    {
        BattleCallBackEventHander = null;
        BattleGameController battleControler = BattleGameController.GetInstance();
        battleControler.SetBattleEndCall(BattleEndCall);
        battleControler.Battleid = 0;
        battleControler.Type = WarType.WATTYPE_Replay;
        battleControler.RePlayBattle(data);
        MusicPlayer.GetInstance().PlayBattle();
        HideAllMainCarema();
        NGUITools.SetActive(buildings, false);
    }
    /// <summary>
    /// 显示部队移动转换
    /// </summary>
    /// <param name="data"></param>
    public void ShowBattleTroop(BattleData data)
    {
        GameObject obj = ResourcesManager.GetWindowObject(WindowType.WindowType_BattleTroop);
        NGUITools.SetActive(obj.gameObject, true);
        obj.transform.parent = null;
        obj.transform.localPosition = new Vector3(0, 0, 1000);
        BattleTroop ss = obj.GetComponent<BattleTroop>();
        ss.OnTroopEnd = BattleTroopEnd;
        ss.SetTroopWalk(data);
        HideAllMainCarema();
        NGUITools.SetActive(buildings, false);
    }
    private void BattleTroopEnd()
    {
        NGUITools.SetActive(buildings, true);
        ShowAllMainCarema();
    }

    /// <summary>
    /// Starts a battle view with the given id and type. The optional callback is stored so
    /// BattleEndCall can run it after the city has been shown again; passing null clears any
    /// earlier callback.
    /// </summary>
    public void ShowBattleWitBackFunction(BattleData data, int battleId, WarType type, BattleCallBackDelegate call = null)
    {
        if (call != null)
        {
            BattleCallBackEventHander = call;
        }
        else
        {
            BattleCallBackEventHander = null;
        }
        BattleGameController battleControler = BattleGameController.GetInstance();
        NGUITools.SetActive(battleControler.gameObject, true);
        battleControler.SetBattleEndCall(BattleEndCall);
        battleControler.Battleid = battleId;
        battleControler.Type = type;
        battleControler.ShowBattle(data);
        MusicPlayer.GetInstance().PlayBattle();
        HideAllMainCarema();
        NGUITools.SetActive(buildings, false);
    }
    /// <summary>
    /// Restores the scene before running the stored callback, so the callback finds the cameras and
    /// buildings active. Main music resumes last.
    /// </summary>
    private void BattleEndCall()
    {
        NGUITools.SetActive(buildings, true);
        ShowAllMainCarema();
        if (BattleCallBackEventHander != null)
        {
            BattleCallBackEventHander();
        }
        MusicPlayer.GetInstance().PlayMain();
    }
    /// <summary>
    /// Sets the end time on every building with this id, using MathCal to convert the timestamp.
    /// </summary>
    public void SetBuildingTimes(string timeStamp,int objectID)
    {
        foreach (DragObject bd in DataManager.Buildings)
        {
            if (bd.houseInfo.id == objectID)
            {
                bd.endTime = MathCal.ConvertTimestampToDateTime<string>(timeStamp);
            }
        }
    }
    /// <summary>
    /// 发送收获消息
    /// </summary>
    /// <param name="id">建筑ID</param>
    public void SendBuildingHarvestMessage(int id)
    {
        if (DataManager.GetBuildingByID(id) != null)
        {
            if (DataManager.GetBuildingByID(id).isGain == true)
            {
                Dictionary<string, object> msg = new Dictionary<string, object>();
                msg["id"] = id;
                SendOP(OpManager.OP_MANORS_BUILDING_HARVEST, msg, true);
            }
        }
    }
    /// <summary>
    /// 处理收获消息
    /// </summary>
    private void DealBuildingHarvestPackager(int receiveOP, Dictionary<string, object> msg)
    {
		WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
			int type = DictionaryUnity.GetSafeIntValue(msg, "type");//资源类型
            MusicPlayer.GetInstance().ShowHarvestMusic();
            int id = (int)DictionaryUnity.GetSafeKeyValue(msg, "id");
            DragObject db = DataManager.GetBuildingByID(id);
			db.isGain = false;
            db.houseInfo.status = 0;
            // Type 200 reads two numbers from the resourse list for a dedicated effect; if the
            // list is missing, no effect is shown.
            if(type == 200){
                List<System.Object> temp = DictionaryUnity.GetSafeListValue(msg, "resourse");
                if(temp != null){
                int num = (int)temp[0];
                int num2 = (int)temp[1];
                HarvestEffectScript.GetInstance().ShowSlaveWorkEffect(m_HarvestBtnPos, num,num2);
                }
            }
			else if(db.houseInfo.harvest!=null && db.houseInfo.harvest.Count > 0)
			{
				HarvestEffectScript.GetInstance().ShowEffect(m_HarvestBtnPos, type, int.Parse(db.houseInfo.harvest[2]), GetSafeIntValue(msg, "num"));
			}else{
				HarvestEffectScript.GetInstance().ShowEffect(m_HarvestBtnPos, type, 0, 0);
			}

            // The DragObject's houseInfo may be a separate object from the manor's house record,
            // so the manor's copy gets status 0 as well.
            foreach (Manors mors in CommonData.ManorsList)
            {
                if (mors.id == CommonData.CurrentManorId)
                {
                    Houses hh = mors.GetBuildingByID(id);
                    if (hh != null)
                        hh.status = 0;
                    break;
                }
            }


            // Type 5 swaps the model for the prefab with houseid+1 at the same parent, position
            // and rotation. The house data moves over with its upgrade list emptied. The old
            // object leaves both DataManager.Buildings and the grid occupancy list, and the new
            // one joins them. Nothing is swapped if there is no such prefab or it has no
            // DragObject.
            if(type == 5)
            {
                Houses houseInfo = db.houseInfo;
                houseInfo.upgrade = new List<string>();
                GameObject go = BuildingManager.GetInstance().getBuildingByID(db.houseInfo.houseid+1);
                if(go!=null)
                {
                    go = NGUITools.AddChild(db.transform.parent.gameObject, go);
                    go.transform.localRotation = db.transform.localRotation;
                    go.transform.localPosition = db.transform.localPosition;
                    DragObject temp = go.GetComponent<DragObject>();
                    if (temp != null)
                    {
                        Destroy(db.gameObject);
                        temp.houseInfo = houseInfo;
                        temp.InitData();
                        DataManager.Buildings.Remove(db);
                        DataManager.Buildings.Add(temp);
                        GridStorage.GetInstance().mOccupancyObject.Remove(db);
                        GridStorage.GetInstance().mOccupancyObject.Add(temp);
                    }
                }
            }

            // Re-requests this building, so DealUpdateBuildingPackage replaces its house data with
            // the server's.
            UpdateBuildingInfo(id);
        }
    }

    /// <summary>
    /// 发送出售建筑请求
    /// </summary>
    /// <param name="id"></param>
    public void SendSellBuildingMessage(int id)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = id;
        SendOP(OpManager.OP_MANORS_BUILDING_SELL, msg);
    }

    /// <summary>
    /// 处理出售建筑
    /// </summary>
    /// <param name="receiveOP"></param>
    /// <param name="msg"></param>
    private void DealBuildingSellPackage(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            int id = (int)DictionaryUnity.GetSafeKeyValue(msg, "id");
            DragObject db = DataManager.GetBuildingByID(id);
            if(db!=null)
            {
                GridStorage.GetInstance().mOccupancyObject.Remove(db);
                DataManager.Buildings.Remove(db);
                Destroy(db.gameObject);
                Manors mac = CommonData.GetManorsByID( CommonData.CurrentManorId);
                if(mac!=null)
                {
                    Houses house = mac.GetBuildingByID(id);
                    if(house!=null)
                    {
                        mac.buildings.Remove(house);
                    }
                }
            }
        }
    }
	//get base manior info 
    public void GetBaseManiorInfo()
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = CommonData.CurrentManorId;
        SendOP(OpManager.OP_MANOR_BASIC_INFO, msg); 
    }
    /// <summary>
    /// 发送获取城池信息的请求
    /// </summary>
    public void UpdateManorsMessage()
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = CommonData.CurrentManorId;
        SendOP(OpManager.OP_MANORS_BUILDINGS, msg);        
    }

    /// <summary>
    /// 发送获取城池信息的请求
    /// </summary>
    public void GetManorsMessage(int manorId)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = manorId;
        SendOP(OpManager.OP_MANORS_BUILDINGS, msg);
    }

    /// <summary>
    /// 发送请求得到指定建筑信息
    /// </summary>
    /// <param name="manorId"></param>
    /// <param name="buildingId"></param>
    public void GetBuildingMessage(int manorId, int buildingId)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = manorId;
        msg["houseid"] = buildingId;
        SendOP(OpManager.OP_MANORS_BUILDING_INFO, msg);
    }

    /// <summary>
    /// 处理城池信息
    /// </summary>
    private void DealManorsMessagePackage(int receiveOP, Dictionary<string, object> msg)
    {
		WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            Manors mani = CommonData.GetManorsByID((int)msg["id"]);
            //判断城池是否为自己城池
            if (CommonData.OwnManorsIDs.Contains((int)msg["id"]))
            {
                mani.LoadFromJson(msg);

                GameObject uiMainMenu = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
                MainMenuViewScript mainScript = uiMainMenu.GetComponent<MainMenuViewScript>();
                mainScript.UpdateData();
                ScenePeopleController.GetInstance().UpdatePeopleNumber();

                // 修改建筑状况
                foreach (DragObject db in DataManager.Buildings)
                {
                    Houses houseTemp = mani.GetBuildingByID(db.houseInfo.id);

                    if (houseTemp != null)
                    {
                        // The scene object takes the manor's house record directly, so later
                        // changes to that record are seen by both.
                        db.houseInfo = houseTemp;
                        db.InitData();
                    }
                }
            }
            else
            {
                mani = new Manors();
                mani.LoadFromJson(msg);
				GridStorage.GetInstance().UpdateSize(GetSafeIntValue(msg, "currentcross"));
                MainControll.GetInstance().ClearSceneTimeLabel();
                ShowAllBuildings(mani);
            }

            if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
            {
                BeginnersGuideController.GetInstance().HideMarsk(false);
            }
        }
    }

    /// <summary>
    /// A confirmed position update may reload the manor, again depending on BReceivedOP for
    /// OP_MANORS_BUILDINGS.
    /// </summary>
    private void DealBuildingResetPosPackage(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            if (BReceivedOP(OpManager.OP_MANORS_BUILDINGS))
            {
                UpdateManorsMessage();
            }
        }
    }


    /// <summary>
    /// 清除所有建筑物信息
    /// </summary>
    public void ClearAllBuildingInfo()
    {
        if (DataManager.Buildings == null)
        {
            DataManager.Buildings = new List<DragObject>();
        }

        foreach (DragObject db in DataManager.Buildings)
        {
            // Unity's Destroy takes effect at the end of the frame, and the list is only cleared
            // after the loop, so this iteration does not change the list.
            Destroy(db.gameObject);
        }

        DataManager.Buildings.Clear();
        GridStorage.GetInstance().mOccupancyObject.Clear();
    }
    public void SetHelpShow(bool bShow)
    {
        GameObject uiMainMenu = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
        MainMenuViewScript mainScript = uiMainMenu.GetComponent<MainMenuViewScript>();
    }

    /// <summary>
    /// Asks for one building by its id; DealUpdateBuildingPackage applies the reply.
    /// </summary>
    public void UpdateBuildingInfo(int buildingID)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["houseid"] = buildingID;
        SendOP(OpManager.OP_MANORS_UPDATE_BUILDING, msg);
    }
    private void DealUpdateBuildingPackage(int receiveOP, Dictionary<string, object> msg)
    {
		WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            List<System.Object> updateHouses = GetSafeListValue(msg, "houses");
            if (updateHouses != null)
            {
                // Only the first house in the reply is used. It replaces the matching record in
                // the current manor's list and is bound to the scene object with the same id.
                Houses temp = Manors.ReadHouseFromJson(updateHouses[0] as Dictionary<string, object>);
                Houses updateHousesInfo = CommonData.GetCurrentManor().GetBuildingByID(temp.id);
                CommonData.GetCurrentManor().buildings.Remove(updateHousesInfo);
                CommonData.GetCurrentManor().buildings.Add(temp);
                DragObject dbObject = DataManager.GetBuildingByID(temp.id);
                dbObject.houseInfo = temp;
                dbObject.InitData();
            }
            if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
            {
                BeginnersGuideController.GetInstance().HideMarsk(false);
            }
        }
    }

    /// <summary>
    /// Applies the harvest-all reply entry by entry. Type 5 swaps the model as single harvest does.
    /// Other types with harvest data show an effect at the building's gain button and reset its
    /// status. A manor reload follows if the reply listed any houses.
    /// </summary>
    private void DealBuildingAllHarvestPackager(int receiveOP, Dictionary<string, object> msg)
    {
		WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            List<System.Object> safeListValue = GetSafeListValue(msg, "houses");
            if (safeListValue != null)
            {
                for (int i = 0; i < safeListValue.Count; i++)
                {
                    Dictionary<string, object> temI = safeListValue[i] as Dictionary<string, object>;
                    if (temI != null)
                    {
                        int safehouseId = GetSafeIntValue(temI, "id");
                        int type = GetSafeIntValue(temI, "type");
                        int num = GetSafeIntValue(temI, "num");
                        DragObject db = DataManager.GetBuildingByID(safehouseId);
                        if (db != null)
                        {
                            if (type == 5)
                            {
                                Houses houseInfo = db.houseInfo;
                                houseInfo.upgrade = new List<string>();
                                GameObject go = BuildingManager.GetInstance().getBuildingByID(db.houseInfo.houseid + 1);
                                if (go != null)
                                {
                                    go = NGUITools.AddChild(db.transform.parent.gameObject, go);
                                    go.transform.localRotation = db.transform.localRotation;
                                    go.transform.localPosition = db.transform.localPosition;
                                    DragObject temp = go.GetComponent<DragObject>();
                                    if (temp != null)
                                    {
                                        Destroy(db.gameObject);
                                        temp.houseInfo = houseInfo;
                                        temp.isGain = false;
                                        temp.InitData();
                                        DataManager.Buildings.Remove(db);
                                        DataManager.Buildings.Add(temp);
                                        GridStorage.GetInstance().mOccupancyObject.Remove(db);
                                        GridStorage.GetInstance().mOccupancyObject.Add(temp);

                                    }
                                }
                                // The effect position comes from the gain button of the original
                                // object db; this line runs after that object has been passed to
                                // Destroy, which Unity defers until the end of the frame.
                                HarvestEffectScript.GetInstance().ShowEffect(db.go_gainButton.transform.position, type, 0, 0);
                            }
                            else
                                if(db.houseInfo.harvest!=null && db.houseInfo.harvest.Count > 0)
                                {
									HarvestEffectScript.GetInstance().ShowEffect(db.go_gainButton.transform.position, type,int.Parse(db.houseInfo.harvest[2]), num);
                                    db.houseInfo.status = 0;
                                    db.InitData();
                                }
                        }
                    }
                }

                if (safeListValue.Count > 0)
                {
                    UpdateManorsMessage();
                }
			}
			
        }
    }
    /// <summary>
    /// 发送消息一键收获
    /// </summary>
    public void SendHarvestAllMessage()
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manor"] = CommonData.CurrentManorId;
        SendOP(OpManager.OP_MANORS_BUILDING_ALLHAEVEST,msg, true);
    }

    

    /// <summary>
    /// 返回俘虏成功
    /// </summary>
    /// <param name="receiveOP"></param>
    /// <param name="msg"></param>
    private void DealCatchSlavePackage(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            int buildId = GetSafeIntValue(msg, "buildid");
            Houses temp = CommonData.GetCurrentManor().GetBuildingByID(buildId);
            if (temp != null)
            {
                temp.prison = new Prison();
                temp.prison.conqueredfarmid = GetSafeIntValue(msg, "conqueredfarmid");
                temp.prison.conqueredname = GetSafeStringValue(msg, "conqueredname");
                temp.prison.conqueredpic = GetSafeIntValue(msg, "conqueredpic");
                temp.prison.conqueredid = GetSafeIntValue(msg, "conqueredid");
                temp.prison.conqueredreleasetime = MathCal.ConvertTimestampToDateTime<int>(GetSafeIntValue(msg, "conqueredreleasetime"));
                temp.prison.endTime = GetSafeIntValue(msg, "endtime");
                temp.prison.nextcollecttime = MathCal.ConvertTimestampToDateTime<int>(GetSafeIntValue(msg, "nextcollecttime"));
                // Status 0 becomes 9; any other status is kept as it is.
                if (temp.status == 0)
                {
                    temp.status = 9;
                }
                DragObject db = DataManager.GetBuildingByID(buildId);
                if (db != null)
                {
                    db.houseInfo = temp;
                    db.InitData();
                }
            }
        }
    }

    /// <summary>
    /// 释放战俘成功
    /// </summary>
    /// <param name="receiveOP"></param>
    /// <param name="msg"></param>
    private void DealReleaseSlavePackage(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            GetBaseManiorInfo(); 
            int type = GetSafeIntValue(msg, "type");
            int id = GetSafeIntValue(msg, "ioppid");

            if (type == 0)//释放主人
            {
                CommonData.User.master = null;

                DragObject d = DataManager.GetBuildingByType(BuildingType.MainCity);

                if (d != null)
                    d.HideMasterIcon();
            }
            else if (type == 1)//释放战俘
            {
                foreach (Houses item in CommonData.GetCurrentManor().buildings)
                {
                    if (item.prison != null && item.prison.conqueredid == id)
                    {                        
                        DragObject db = DataManager.GetBuildingByID(item.id);
                        if (db != null)
                        {
                            db.houseInfo.prison = null;
                            db.houseInfo.status = 0;
                            db.InitData();
                            db.HideMasterIcon();
                            // Returns after the first building that matches and has a scene
                            // object; a match without a scene object is skipped and the search
                            // goes on.
                            return;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 被俘虏返回消息
    /// </summary>
    private void DealBeCatchSlavePackage(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            Master mm = new Master();            
            mm.masterID = GetSafeIntValue(msg, "masterid");
            mm.masterFarmID = GetSafeIntValue(msg, "masterfarmid");
            mm.masterName = GetSafeStringValue(msg, "mastername");
            mm.masterPic = GetSafeIntValue(msg, "masterpic");
            mm.masterReleaseTime = MathCal.ConvertTimestampToDateTime<int>(GetSafeIntValue(msg, "masterreleasetime"));

            DragObject d = DataManager.GetBuildingByType(BuildingType.MainCity);
            if (d != null)
                d.ShowMasterIcon(mm);
            
            CommonData.User.master = mm;
        }
    }
}
