/*
 * Runs the login scene for several mobile SDK builds and the plain account login. LGAwake sets up
 * the SDK hooks, loads or creates the saved login record, and binds the server-message handlers.
 * Start wires the start-view and input-view buttons and loads the server list from the cached file
 * or the bundled resource. A login request goes through OnConnect and SendOP, and each reply
 * handler sends the next request: login, user info, manors, buildings, then the next scene. The
 * flags bLogining and bLoginIn and the timestamp m_lastSendNetTime are shared with Update, which
 * uses them to block duplicate sends and to time out a stalled login.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using System.IO;
using System;
/// <summary>
/// 控制三个界面是否显示等, 响应三个界面的UI事件
/// </summary>
public class LoginMainViewScript : DNMonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads. LGAwake initializes the 91 SDK only in the
    /// Normal state. Start shows a message and stops before loading the background when the state
    /// is LoginState_OtherLogin.
    /// </summary>
    public static LoginState CurrentLoginState = LoginState.LoginState_Normal;

	/// <summary>
	/// Login op code taken from GameInfo.CurrentLoginOp in LGAwake. Deal101Package is bound to it,
	/// and LoginIn and uI_PlayOnClick send it.
	/// </summary>
	private OpManager m_LoginOP;
    /// <summary>
    /// StartView 是进入界面
    /// </summary>
	public GameObject StartView;

    /// <summary>
    /// Loding view 是加载界面
    /// </summary>
	public GameObject LodingView;

    /// <summary>
    /// inputView 是输入界面界面
    /// </summary>
	public GameObject UserInputView;

    /// <summary>
    /// loading界面脚本
    /// </summary>
	public LoadingViewScript m_LoadingViewScript;

    /// <summary>
    /// input界面脚本 
    /// </summary>
	public UserInputViewScript m_inputViewScript;

    /// <summary>
    /// 是否为第一次登陆, true是第一次
    /// </summary>
	private bool m_beFirstLogin = false;

    /// <summary>
    /// 是否是第一次启动
    /// </summary>
	private bool m_beFirst;

    /// <summary>
    /// 是否debug模式
    /// </summary>
    public bool beDebug = false;

    /// <summary>
    /// 是否显示日志
    /// </summary>
    public bool beLogOpen = false;

    /// <summary>
    /// 是否记录OP日志
    /// </summary>
    public bool beOPLog = false;

    /// <summary>
    /// Set only when DealManorBuildingsPackager starts loading the next scene. After that,
    /// Deal101Package and GetManorsInfo return early, so late replies cannot restart the chain.
    /// </summary>
    private bool bLoginIn = false;

    /// <summary>
    /// True while a login request is outstanding, and blocks LoginIn and uI_PlayOnClick from
    /// sending again. It is cleared by Deal101Package, by the timeout in Update, and by
    /// RestLogingInfo two seconds after the SDK and saved-credential sends.
    /// </summary>
    private bool bLogining = false;

    private int m_versionCode;
    private string m_versionstring = string.Empty;
    private StartViewScript _startViewScript = null;
    private string m_connectError = string.Empty;
    private string m_currentuserId = string.Empty;
    private string m_currentPassword = string.Empty;
    private int m_serverState = 0;
    /// <summary>
    /// Seconds Update waits after m_lastSendNetTime before treating a login as stalled and
    /// returning to the start view.
    /// </summary>
    private float m_maxLoginTime = 35.0f;
    /// <summary>
    /// Time.realtimeSinceStartup of the last login send. Zero means no pending timeout, which is
    /// why Update checks for exactly 0.0f before comparing.
    /// </summary>
    private float m_lastSendNetTime = 0.0f;
    /// <summary>
    /// Latch for BeNetFirstAvailable, so Update starts the server-list download at most once.
    /// </summary>
    private bool beNetStartedAvailable = false;
    
    private bool m_beReadyLogin = false;

    private static bool m_be91Logined = false;
    Dictionary<string, string> m_lbsInfo = new Dictionary<string, string>();
    Dictionary<string, string> mDictionary = new Dictionary<string, string>();
    Dictionary<string, string> cDictionary = new Dictionary<string, string>();
    /// <summary>
    /// Set by the switch or register button. uI_PlayOnClick maps it to loginmode 0 or 1.
    /// </summary>
    private UserInputType userInputType = UserInputType.switchUser;

	private static LoginMainViewScript instance;

	private  int ucUserId;

	/// <summary>
	/// Returns the instance cached by LGAwake, or searches the scene for one. When none exists it
	/// logs a warning and returns null.
	/// </summary>
	public static LoginMainViewScript GetInstance ()
	{
		if (instance == null)
		{
			instance = FindObjectOfType (typeof(LoginMainViewScript)) as LoginMainViewScript;
			if (instance == null)
			{
				Debug.LogWarning ("can not find LoginMainViewScript");
			}
		}
		return instance;
	}

    /// <summary>
    ///  LGAwake 方法 相当于 Unity 的 Awake
    /// </summary>
	public override void LGAwake()
	{		 
		// Assigned first so GetInstance resolves without a scene search for callbacks that arrive
		// while the rest of setup runs.
		instance = this;
        if(Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // The Windows desktop player runs in a 960x640 window.
            Screen.SetResolution(960, 640, false);
        }
        // The SDK is initialized only in the Normal state. The callbacks below are assigned again
        // in every state, so a return from another state keeps them without re-initializing the
        // SDK.
        if (CurrentLoginState == LoginState.LoginState_Normal)
        {
            if (SDK.Be91Mobile())
            {
                PluginsHelper.GetInstance().OnLoginResult91 = LoginResult91;
                PluginsHelper.GetInstance().OnLoginOut = LoginOut;
                SDK.InitSDK(false);
            }
        }
        if (SDK.Be91Mobile())
        {
            PluginsHelper.GetInstance().OnLoginResult91 = LoginResult91;
            PluginsHelper.GetInstance().OnLoginOut = LoginOut;
        } 
        else if (SDK.BeUCMobile())
        {
            SDK.UCSDK.InItSDK();
			// Callback receiver kept across scene loads. On Android it is named "Main Camera" and
			// carries UCCallbackMessage; on other platforms it is named "UCMsgObj" and carries
			// UCMsgObjHandle.
			GameObject ucMsgObj = new GameObject();
			if (Application.platform == RuntimePlatform.Android)
			{
				ucMsgObj.name = "Main Camera";
				ucMsgObj.AddComponent<UCCallbackMessage>();
			}
			else
			{
				ucMsgObj.name = "UCMsgObj";
				ucMsgObj.AddComponent<UCMsgObjHandle>();
			}
			DontDestroyOnLoad(ucMsgObj);
        }
        else if (SDK.BeDKMobile())
        {
            AndroidSDK.InitDKSDK();
        }

        // GameInfo must be initialized before CurrentLoginOp is read and before OnVersionChanged
        // is subscribed.
        GameInfo.Init();
        GameInfo.OnVersionChanged = new GameInfo.VersionChanged(OnVersionChanged);
		m_LoginOP = GameInfo.CurrentLoginOp;
        
		//是否显示日志窗口
        MyDebug.bShowLog = beLogOpen;
        CommonData.opLog.IsOpen = beOPLog;
		
		// Cleared so the timeout check in Update stays idle until a login is actually sent.
		m_lastSendNetTime = 0.0f;
        
		ResourcesManager.currentMainPanelTransform = gameObject.transform.parent; 

        ErrorMsgManager.ClearAll();
        //是否是debug类型, 显示dubug信息
		SocketManager.GetInstance().EventManager.BeDebugType  = beDebug;
		SocketController.GetInstance().OnNetStateChange = OnNetChange;
        
        //1.初始化数据
        string filePath = LoginInfo.WholeFilePath;
        //文件不存在, 则说明为初次登陆
		if (!File.Exists(filePath))
		{
			CommonData.Login = LoginInfo.LoadFromResource();
			CommonData.Login.WriteToFile();
            m_beFirstLogin = true;
		}
		else
		{
			CommonData.Login = LoginInfo.LoadFromFile();
            LoginInfo tmpInfo = LoginInfo.LoadFromResource();

            // On mobile, a saved txtVersion older than GameInfo.versionString, or an empty saved
            // address, is replaced by the bundled address. beChanage is then set, which makes
            // DeserializeServers select the first server.
            if (VersionDefine.BeMobile)
            {
                if (SDK.CompareVersion(CommonData.Login.txtVersion, GameInfo.versionString) < 0)
                {
                    CommonData.Login.webAdress = tmpInfo.webAdress;
                    CommonData.Login.beChanage = true;
                }
                if (CommonData.Login.webAdress == string.Empty)
                {
                    CommonData.Login.webAdress = tmpInfo.webAdress;
                    CommonData.Login.beChanage = true;
                }
            }
            
            m_beFirstLogin = false;
		}
        // Applies the saved click and background music switches before any view is shown.
        MusicPlayer.ShowClickMusic(CommonData.Login.bMuisicClickOn);
        MusicPlayer.ShowbgMusic(CommonData.Login.bMuisicBgOn);

        //绑定事件
		Bind(m_LoginOP,new SocketEventManager.RecvMsgEventHandler(Deal101Package));
		//绑定城市信息
		Bind (OpManager.OP_MANORS_INFO, new SocketEventManager.RecvMsgEventHandler (DealManorsPackager));
		Bind (OpManager.OP_MANORS_BUILDINGS, new SocketEventManager.RecvMsgEventHandler (DealManorBuildingsPackager));
		Bind(OpManager.OP_USER_INFO, new SocketEventManager.RecvMsgEventHandler(DealUserInfoPackager));
        // AddAllReceiveMsg is called for the friend-request, mail-count and task ops, each just
        // before its handler is bound.
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_FRIEND_REQUEST_NOTICE);
		Bind (OpManager.OP_FRIEND_REQUEST_NOTICE, new SocketEventManager.RecvMsgEventHandler (DealFriendRequestNum));
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_MAIL_NEW_NUM);
        //绑定未读邮件推送数量
        Bind(OpManager.OP_MAIL_NEW_NUM, new SocketEventManager.RecvMsgEventHandler(DealMailNumPackager));
        SocketManager.GetInstance().EventManager.AddAllReceiveMsg((int)OpManager.OP_TASK_GET);

        Bind(OpManager.OP_TASK_GET, DayTaskNoticeRecvHandler);

		WWWLoader.ConfigCollection = ResConfigCollection.LoadFromAssetsFile(); 
    }

    /// <summary>
    /// GameInfo callback. It reloads the bundled login info and adopts its web address when the
    /// saved version is older or the saved address differs or is empty, marking beChanage. It then
    /// downloads the server list from that address.
    /// </summary>
    void OnVersionChanged()
    {
        LoginInfo tmpInfo = LoginInfo.LoadFromResource();
        if (SDK.CompareVersion(CommonData.Login.txtVersion, GameInfo.versionString) < 0)
        {
            CommonData.Login.webAdress = tmpInfo.webAdress;
            CommonData.Login.beChanage = true;
        }
        if (CommonData.Login.webAdress != tmpInfo.webAdress)
        {
            CommonData.Login.webAdress = tmpInfo.webAdress;
            CommonData.Login.beChanage = true;
        }
        if (CommonData.Login.webAdress == string.Empty)
        {
            CommonData.Login.webAdress = tmpInfo.webAdress;
            CommonData.Login.beChanage = true;
        }
        StartCoroutine(GetServerList());
    }

    /// <summary>
    /// Push handler. It only raises the flag; the message body is ignored.
    /// </summary>
    void DayTaskNoticeRecvHandler(int receiveOP, Dictionary<string, object> msg)
    {
        CommonData.GetDayTaskReward = true;
    }
    void OnNetChange(bool beConnected)
    {
        if (!beConnected)
        {
        }
    }

    /// <summary>
    /// Closes the waiting view that Start opens for BeND91 mobile builds. On success it stores the
    /// SDK user id and its MD5 as the password, and sends nothing. On failure the saved credentials
    /// stay unchanged.
    /// </summary>
    void LoginResult91(string userId, bool beSuccess)
    {
        WaitingView.Close();
        MyDebug.Log("91 Login userId" + userId + "   beSuccess  " + beSuccess);
        if (!beSuccess)
        {
            return;
        }
        CommonData.Login.userId = userId;
        CommonData.Login.password = StringOption.GetMD5String(userId);
    }

    /// <summary>
    /// 切换账号 
    /// </summary>
    void LoginOut()
    {
        // The same handler the quit dialog uses. Passing true shows the waiting view and quits the
        // application.
        ConfigQuiteSeletDelegate(true);
    }

    /// <summary>
    /// Second request of the login chain. Its reply, DealUserInfoPackager, saves the profile and
    /// moves on to GetManorsInfo.
    /// </summary>
    void GetUserInfo()
    {
		SendOP (OpManager.OP_USER_INFO);
    }
    void GetManorsInfo()
    {
        // Once the next scene is loading, no further manor request is sent.
        if (bLoginIn)
        {
            return;
        }
        SendOP(OpManager.OP_MANORS_INFO);
		NGUITools.SetActive (UserInputView, false);
    }

    void Start()
	{
		GameObject obj = GameObject.Find ("Mouse Gestures");
		if (obj != null)
		{
			Destroy (obj);
		}
		// StartView must carry a StartViewScript, because the button subscriptions below
		// dereference it without a null check.
		_startViewScript = StartView.GetComponent (typeof(StartViewScript)) as StartViewScript;
		_startViewScript.PlayOnClickHandler += new StartViewScript.PlayDelegate(sV_PlayOnClickHandler);
		_startViewScript.SwitchOnClickHandler += new StartViewScript.SwitchDelegate(sV_SwitchOnClickHandler);
		_startViewScript.RegisterOnClickHanlder += new StartViewScript.RegisterDelegate(sV_RegisterOnClickHandler);
		m_inputViewScript.PlayOnClickHandler += new UserInputViewScript.PlayDelegate(uI_PlayOnClick);
		NGUITools.SetActive(UserInputView,false);
		NGUITools.SetActive(LodingView,false);
        // First run shows a red localized tip in place of a name. Otherwise the saved nickname and
        // icon are shown.
        if (m_beFirstLogin)
        {
            string tips = "[FF0000]" + LanguageManager.GetInstance().Get(2000341) + "[-]";
            _startViewScript.UpdateName(tips,1);
        }
        else
        {
            string name = CommonData.Login.nickName;
            _startViewScript.UpdateName(name, CommonData.Login.icon);
        }

        if (beDebug)
        {
            GameObject hepler = GameObject.Find("_Helper");
            hepler.AddComponent<HUDFPS>();
        }

		//加载data 里面的服务器列表
		string serverPath = TxtHelper.GetPersistentDataPath () + "servers.txt";
		string defServerPath = "TxtFiles/servers";
		if (File.Exists (serverPath))
		{
			DeserializeServers (TxtHelper.ReadFileString (serverPath));
		}
		else
		{
			TextAsset text = Resources.Load (defServerPath) as TextAsset;
			DeserializeServers (text.text);
		}

        // With no network, or after another-login, a message is shown and Start returns before the
        // background loads. The server list has already been loaded from file at this point.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            ConfigWindow.Show(string.Empty,LanguageManager.GetInstance().Get(2000490), null);
            return;
        }
        if(CurrentLoginState == LoginState.LoginState_OtherLogin)
        {
            ConfigWindow.Show(string.Empty, LanguageManager.GetInstance().Get(3000070), null);
            return;
        }
        
        // In BeND91 mobile builds the waiting view stays open until LoginResult91 closes it.
        if (VersionDefine.BeND91 && VersionDefine.BeMobile)
        {
            WaitingView.Show();
        }

        //加载背景
        StartCoroutine(m_LoadingViewScript.SetBackground());
	}

    ///是否可以连接网络
    bool BeNetFirstAvailable()
    {
        if (beNetStartedAvailable)
        {
            return false;
        }
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            beNetStartedAvailable = true;
            return true;
        }
        return false;
    }

    /// <summary>
    /// Downloads the JSON server list from the saved web address. After each error it waits one
    /// second and increments time, and it stops once time exceeds 10, so there are at most 11
    /// requests. Non-empty text is applied with version data and cached as servers.txt for the next
    /// Start. Empty text is logged and not retried.
    /// </summary>
    IEnumerator GetServerList()
    {
        string wwwString = CommonData.Login.webAdress;
        int time = 0;
        int maxTime = 10;
        while (true)
        {
            WWW      m_www = new WWW(wwwString);
            yield return m_www;
            if (m_www.error == null)
            {
                string state = m_www.text;
                if (state != null && state != string.Empty)
                {
                    DeserializeServers(state, true);
                    TxtHelper.LogToFile(state, "servers.txt");
                }
                else
                {
                    Debug.LogError("configFile has error");
                }
                break;
            }
            else
            {
                yield return new WaitForSeconds(1);
                time++;
                if (time > maxTime)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Replaces CommonData.ipInfoList with the "servers" array. currentIpInfo becomes the entry
    /// whose serverID equals Login.lastServerID, or the first entry if none is selected. It is
    /// forced to the first entry on first login or when beChanage is set. A selection from an
    /// earlier parse is not cleared, so it stays when no entry matches.
    /// </summary>
    void DeserializeServers(string serInfos, bool beFromNet)
	{
		Dictionary<string,object > json_data = Json.Deserialize(serInfos) as Dictionary<string,object >;
		if (json_data != null)
        {
            CommonData.ipInfoList.Clear();
			List<object> serIpList = GetSafeListValue(json_data,"servers");
			foreach (Dictionary<string,object> dataInfo in serIpList)
			{
				IPInfo ipInfo = new IPInfo(dataInfo);
				CommonData.ipInfoList.Add(ipInfo);
				if (ipInfo.serverID == CommonData.Login.lastServerID)
				{
					CommonData.currentIpInfo = ipInfo;
				}
			}
			if (CommonData.currentIpInfo == null)
			{
				CommonData.currentIpInfo = CommonData.ipInfoList[0];
			}

			if (m_beFirstLogin)
			{
				CommonData.currentIpInfo = CommonData.ipInfoList[0];
			}

            if (CommonData.Login.beChanage)
            {
                CommonData.currentIpInfo = CommonData.ipInfoList[0];
            }

            _startViewScript.initServiceIP();
            // Only the downloaded list carries version data. currentversioncode and url go to
            // SDK.CheckUp, and bgVersion goes to CommonData.backgroundVersion.
            if (beFromNet)
            {
                int currentVersionCode = GetSafeIntValue(json_data, "currentversioncode");
                string url = GetSafeStringValue(json_data, "url");

                SDK.CheckUp(currentVersionCode, url);
                CommonData.backgroundVersion = GetSafeIntValue(json_data, "bgVersion");
            }

		}
		else
		{
			Debug.LogError("file is null");
		}
	}

    void DeserializeServers(string serInfos)
    {
        DeserializeServers(serInfos, false);
    }
  

	void JudgeNetType()
	{
        if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000490));
		}
		else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
		{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000491));
		}
	}

	/// <summary>
	/// Play path of the start view. BeUCMobile and BeDKMobile builds only open their SDK login
	/// here; SendUCLoginMessage and DKLogin send the server login for those builds. Other builds
	/// connect and send the saved userId and password with the device id.
	/// </summary>
	void LoginIn()
	{
		Debug.Log("LoginInfo");
		if (bLogining)
		{
			Debug.Log("bLogining");
            return;
		}

        if (SDK.BeUCMobile())
        {
            SDK.UCSDK.Login();
        }
        else if (SDK.BeDKMobile())
        {
            AndroidSDK.DKLogin();
        }
        else
        {
            Dictionary<string, object> dicInfo = new Dictionary<string, object>();
            if (!OnConnect())
            {
                return;
            }
            dicInfo["userid"] = CommonData.Login.userId;
            m_currentuserId = CommonData.Login.userId;
			dicInfo["pwd"] = CommonData.Login.password;
            m_currentPassword = CommonData.Login.password;
            
            dicInfo["devid"] = SystemInfo.deviceUniqueIdentifier;
			dicInfo["loginmode"] = 0;
            // When both userid and password are "no", loginmode becomes 1, the value
            // uI_PlayOnClick sends for registration.
            if (m_currentuserId == "no" && m_currentPassword == "no")
            {
                dicInfo["loginmode"] = 1;
            }
            // A copy of the request is kept in Login.loginInfo. Deal101Package later writes the
            // reply's credentials into it.
            CommonData.Login.loginInfo = new Dictionary<string, object>(dicInfo);
            SendOP(m_LoginOP, dicInfo, true);
            bLogining = true;
            // RestLogingInfo clears bLogining after two seconds so the button works again. The
            // 35-second check in Update handles a reply that never arrives.
            Invoke("RestLogingInfo", 2.0f);
            m_lastSendNetTime = Time.realtimeSinceStartup;
        }
	}

    /// <summary>
    /// Validates the selected server before opening a fresh socket. It returns false with a message
    /// when there is no server, the IP is empty, or the status is non-zero (the server's reason is
    /// shown). It also returns false on mobile when the client is older than the server minimum:
    /// versionCode is compared in BeNDUOVersion builds and versionString in BeAPPStoreVersion
    /// builds.
    /// </summary>
    bool OnConnect()
    {
        if (CommonData.currentIpInfo == null)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000038));
            return false;
        }
        if (CommonData.currentIpInfo.serverIP == string.Empty)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000038));
            return false;
        }
        if (CommonData.currentIpInfo.status != 0)
        {
            ShowConfigWindow(CommonData.currentIpInfo.reason);
            return false;
        }
        if (VersionDefine.BeMobile && VersionDefine.BeNDUOVersion && SDK.CompareVersion(GameInfo.versionCode, CommonData.currentIpInfo.minclintversion) < 0)
        {
            ShowConfigWindow(LanguageManager.GetInstance().Get(3000060));
            return false;
        }
        if (VersionDefine.BeMobile && VersionDefine.BeAPPStoreVersion && SDK.CompareVersion(GameInfo.versionString, CommonData.currentIpInfo.minclintversionstring) < 0)
        {
            ShowConfigWindow(LanguageManager.GetInstance().Get(3000060));
            return false;
        }
        // Any existing connection is dropped first, so every login attempt reconnects.
        SocketManager.GetInstance().DisConnect();
        SocketConnectedResult connectResult = SocketManager.GetInstance().InitConnect(CommonData.currentIpInfo.serverIP, CommonData.currentIpInfo.port);
        Debug.Log(Application.internetReachability.ToString());
        if (!connectResult.BConnected)
        {
            // The failure message depends on whether the device has any network at all.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowConfigWindow(LanguageManager.GetInstance().Get(3000031));
            }
            else
            {
                ShowConfigWindow(LanguageManager.GetInstance().Get(1000019));
            }
            return false;
        }
        return true;
    }
    /// <summary>
    /// Requests the buildings of the first manor in ManorsList. An exception, such as an empty
    /// list, is only logged, and then no buildings reply arrives to continue the chain.
    /// </summary>
    void GetBuildingsInfo()
    {
        try
        {
            Dictionary<string, object> dicInfo = new Dictionary<string, object>();
            dicInfo["manorid"] = CommonData.ManorsList[0].id;
            SendOP(OpManager.OP_MANORS_BUILDINGS, dicInfo);
        }
        catch (System.Exception err)
        {
            Debug.Log("*****" + err.Message);
        }
    }

	void sV_PlayOnClickHandler()
	{
        // A 91 build that is not yet logged into the SDK opens the SDK login instead.
        // LoginResult91 then stores the credentials, and a second press sends them.
        if (SDK.Be91Mobile())
        {
            if (SDK.Be91Logined())
            {
                LoginIn();
            }
            else
            {
                SDK.AccountLogin();
            }
        }
        else
        {
            LoginIn();
        }
    }

    /// <summary>
    /// Checks run in order: a pending login, the server connection, a password of 6 to 16
    /// characters inclusive, and a pair equal to the view's givenEmail and givenPassword. A
    /// 5-character password is therefore rejected only after the socket is opened. Unlike LoginIn,
    /// this path neither sets m_lastSendNetTime nor schedules RestLogingInfo.
    /// </summary>
    void uI_PlayOnClick(string name,string pass)
    {
        if (bLogining)
        {
            return;
        }
        if (!OnConnect())
        {
            return;
        }
		if (pass.Length < 6 || pass.Length > 16)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000036));
            return;
        }
        if (name == m_inputViewScript.givenEmail && pass == m_inputViewScript.givenPassword)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000014));
            return;
        }
        Dictionary<string, object> dicInfo = new Dictionary<string, object>();
		dicInfo["userid"] = name;
        m_currentuserId = name;
        // Only the MD5 of the typed password is sent and kept in m_currentPassword, which
        // DealUserInfoPackager later saves.
        pass = StringOption.GetMD5String(pass);
		dicInfo["pwd"] = pass;
        m_currentPassword = pass;
		dicInfo["devid"] = SystemInfo.deviceUniqueIdentifier;
        switch(userInputType)
        {
            case UserInputType.switchUser:
                dicInfo["loginmode"] = 0;
                break;
            case UserInputType.registerUser:
                dicInfo["loginmode"] = 1;
                break;
            default:
                break;
        }
        cDictionary["userid"] = name;
        cDictionary["password"] = pass;
        cDictionary["isre"] = "true";
        CommonData.Login.loginInfo = new Dictionary<string, object>(dicInfo);

        SendOP(m_LoginOP, dicInfo,true);
        bLogining = true;
    }

    void sV_SwitchOnClickHandler()
	{
		// SDK builds hand account switching to their SDK and return without showing the input
		// view.
		if (SDK.Be91Mobile())
		{
			SDK.SwitchAccount();
            return;
		}

        if (SDK.BeDKMobile())
        {
            AndroidSDK.DKClearLoginCrash();
            AndroidSDK.DKLogin();
            return;
        }

        if (SDK.BeUCMobile())
        {
            SDK.UCSDK.loginOut();
            return;
        }



		// The plain build opens the input view in login mode and hides the start view's user info
		// and logo.
		userInputType = UserInputType.switchUser;
		NGUITools.SetActive(UserInputView, true);
        m_inputViewScript.SetType(InPutAccountType.InPutAccountType_Login);
        StartViewScript StartViewScript1 = StartView.GetComponent<StartViewScript>();
        if (StartViewScript1 != null)
        {
            StartViewScript1.HideUserInfoAndLogo();
        }
    }

	/// <summary>
	/// Opens the input view in register mode. uI_PlayOnClick then sends loginmode 1.
	/// </summary>
	void sV_RegisterOnClickHandler()
	{
        
        NGUITools.SetActive(UserInputView, true);
		userInputType = UserInputType.registerUser;
        m_inputViewScript.SetType(InPutAccountType.InPutAccountType_Register);
	} 

	/// <summary>
	/// Push handler. It overwrites the stored friend-request count with the message's num.
	/// </summary>
	void DealFriendRequestNum(int receiveOP, Dictionary<string,object > msg)
	{
		CommonData.FriendRequestNum = GetSafeIntValue (msg, "num");
	}

    //登陆消息
    void Deal101Package(int receiveOP,Dictionary<string,object> msg)
    {
        Debug.Log("***************************");
        // Replies that arrive after the next scene has started loading are ignored.
        if (bLoginIn)
        {
            return;
        }
	    WaitingView.Close();
        // ret must be a boxed int, since the cast unboxes directly. Zero means success.
        if ((int)msg["ret"] == 0)
        {
            CommonData.User = new UserInfo();
			CommonData.User.accountID = GetSafeIntValue (msg, "id");
			ucUserId = GetSafeIntValue (msg, "id");
            if (SDK.BeUCMobile())
            {
				CommonData.User.ucId = GetSafeIntValue (msg, "ucid");
			}
			// A non-empty userid in the reply replaces the local credentials and marks a first
			// login, so DealManorBuildingsPackager loads BeginCartoon. An empty userid leads to
			// DragScene.
			string userId = GetSafeStringValue (msg, "userid");
			if (userId != "")
			{
			    m_currentuserId = GetSafeStringValue(msg, "userid");
			    m_currentPassword = GetSafeStringValue(msg, "pwd");

                if (CommonData.Login.loginInfo == null)
                {
                    CommonData.Login.loginInfo = new Dictionary<string, object>();
                }
                if (SDK.BeUCMobile())
                {
                    // m_sid and m_uid hold the values last passed to DKLogin.
                    CommonData.Login.loginInfo["sessionid"] = m_sid;
                    CommonData.Login.loginInfo["uid"] = m_uid;
                }
                CommonData.Login.loginInfo["userid"] = m_currentuserId;
                CommonData.Login.loginInfo["pwd"] = m_currentPassword;
                Debug.Log("**************************5");
			    m_beFirstLogin = true;
			}
			else
			{
				m_beFirstLogin = false;
			}
            // festivaltype 1 selects the special loading screen. A missing key or any other value
            // selects the normal one.
            if (msg.ContainsKey("festivaltype") && GetSafeIntValue(msg, "festivaltype") == 1)
            {
                LoadingViewScript loadingViewScript1 = LodingView.GetComponent<LoadingViewScript>();
                if (loadingViewScript1 != null)
                {
                    loadingViewScript1.ShowSpecialLoading();
                }
            }
            else
            {
                LoadingViewScript loadingViewScript1 = LodingView.GetComponent<LoadingViewScript>();
                if (loadingViewScript1 != null)
                {
                    loadingViewScript1.ShowNormalLoading();
                }
            }
            // Any non-zero weekday value marks a weekend.
            if (GetSafeIntValue(msg, "weekday") == 0)
            {
                CommonData.isWeekend = false;
            }
            else
            {
                CommonData.isWeekend = true;
            }
            CommonData.stayAllTime = GetSafeIntValue(msg, "allonlinetime");
            // Each onlinelist entry becomes an OnlineAwards. State 0 means not yet received, and
            // the key itemnumber fills itemnum.
            List<object> awardsDictionaryList = GetSafeListValue(msg, "onlinelist");
            if (awardsDictionaryList != null)
            {
                CommonData.awardsList = new List<OnlineAwards>();
              foreach (Dictionary<string, object>  temp in awardsDictionaryList)
    {
OnlineAwards tempAwards = new OnlineAwards();
                    tempAwards.time =GetSafeIntValue(temp, "time");
                    if (GetSafeIntValue(temp, "state") == 0)
                    {
                        tempAwards.isReceive = false;
                    }
                    else
                    {
                        tempAwards.isReceive = true;
                    }
                    tempAwards.gold = GetSafeIntValue(temp, "gold");
                    tempAwards.food = GetSafeIntValue(temp, "food");
                    tempAwards.emoney = GetSafeIntValue(temp, "emoney");
                    tempAwards.itemid = GetSafeIntValue(temp, "itemid");
                    tempAwards.itemnum = GetSafeIntValue(temp, "itemnumber");
                    CommonData.awardsList.Add(tempAwards);
                }
            }
			
			// Switches to the loading view, then requests user info as the next step of the chain.
			NGUITools.SetActive(m_inputViewScript.gameObject, false);
			NGUITools.SetActive(LodingView,true);
			NGUITools.SetActive(StartView,false);
            LocationResultDeal.GetUserLocation();

            GetUserInfo();

        }
        else
        {
            bLogining = false;
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
        }
        // Cleared on both success and error, so the buttons work again once any reply is handled.
        bLogining = false;
	}

	void DealManorsPackager(int receiveOP,Dictionary<string,object> msg)
	{
		// Rebuilds ManorsList and OwnManorsIDs when the manors array is non-empty. userLevel takes
		// the first non-zero level found.
		if ((int)msg["ret"] == 0)
		{
			List<object> manorsDictionaryList = DictionaryUnity.GetSafeListValue (msg, "manors");
			int userLevel = 0;
			if (manorsDictionaryList != null && manorsDictionaryList.Count > 0)
			{
                if (CommonData.ManorsList == null)
                {
                    CommonData.ManorsList = new List<Manors>();
                }
				CommonData.ManorsList.Clear ();
				CommonData.OwnManorsIDs = new List<int> ();
				foreach (Dictionary<string,object> tempDictionary in manorsDictionaryList)
				{
					Manors manors = new Manors ();
					manors.id = GetSafeIntValue (tempDictionary, "id");
					manors.name = GetSafeStringValue (tempDictionary, "name");
					if (userLevel == 0)
					{
						userLevel = GetSafeIntValue (tempDictionary,"level");
					}
					CommonData.OwnManorsIDs.Add (manors.id);
					CommonData.ManorsList.Add (manors);
				}
			}
            if (SDK.BeUCMobile())
            {
                try
                {
                    Dictionary<string, object> switchInfo = new Dictionary<string, object>();
                    
                        if (m_currentuserId == null)
                        {
                            m_currentuserId = "1001";
                        }
                        Debug.Log("roleLevel *******************************" + userLevel);

                        switchInfo["roleId"] = ucUserId.ToString();
                        switchInfo["roleName"] = CommonData.User.name;
                        switchInfo["roleLevel"] = userLevel;
                        // The zone id is the last three digits of serverID; for example, 2005
                        // gives 5.
                        switchInfo["zoneId"] = CommonData.currentIpInfo.serverID % 1000;
                        switchInfo["zoneName"] = CommonData.currentIpInfo.serverName;
                    SDK.UCSDK.submitGameExtendData("loginGameRole", switchInfo);
                }
                catch (Exception e)
                {
                    Debug.Log(e);
                }
			}
			if (CommonData.ManorsList.Count > 0)
			{
				GetBuildingsInfo ();
			}
            // Loading progress reaches 0.2 here, after the 0.1 set for user info.
            m_LoadingViewScript.SetProgress ((0.2f));
		}
	}

    void DealManorBuildingsPackager(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            // A buildings reply for an unknown manor id is ignored, leaving bLoginIn false.
            Manors manors = CommonData.GetManorsByID(GetSafeIntValue(msg, "id"));
            if (manors != null)
            {
                CommonData.CurrentManorId = GetSafeIntValue(msg, "id");
                CommonData.CurrentVisibleManorId = CommonData.CurrentManorId;
                manors.LoadFromJson(msg);
                
                LoadingViewScript loadingViewScript = LodingView.GetComponent(typeof(LoadingViewScript)) as LoadingViewScript;
                // The first-login flag from Deal101Package chooses BeginCartoon; otherwise
                // DragScene is loaded.
                if(m_beFirstLogin)
                {
                    loadingViewScript.Load("BeginCartoon");
                }
                else
                {
                    loadingViewScript.Load("DragScene");
                }
                bLoginIn = true;
            }
        }
    }
    void DealUserInfoPackager(int receiveOP, Dictionary<string, object> msg)
    {
        // On success the profile and credentials are written to the login file, so the next Start
        // shows this nickname and icon.
        if ((int)msg["ret"] == 0)
        {
            m_LoadingViewScript.SetProgress((0.1f));
            Debug.Log("m_LoadingViewScript.SetProgress***********************************");
            CommonData.User.LoadFromJson(msg);
            
            CommonData.Login.icon = CommonData.User.picid;
            CommonData.Login.nickName = CommonData.User.name;
            CommonData.Login.userId = m_currentuserId;
            CommonData.Login.password =  m_currentPassword;
            CommonData.Login.WriteToFile();

            Debug.Log("***********************************");
            Debug.Log(CommonData.currentIpInfo.serverName);
            Debug.Log(CommonData.User.name);
            if (SDK.BeUCMobile())
            {
                // This runs after the file write, so in BeUCMobile builds only the in-memory
                // userId is replaced by the numeric user id.
                CommonData.Login.userId = CommonData.User.id.ToString();
                SDK.UCSDK.notifyZone(CommonData.currentIpInfo.serverName, CommonData.User.id.ToString(), CommonData.User.name);
            }

            GetManorsInfo();
        }
        else
        {
            // On error the pending timestamp is cleared, which stops the timeout check in Update.
            m_lastSendNetTime = 0.0f;
        }
    }

	void DealMailNumPackager(int receiveOP, Dictionary<string,object > msg)
	{
		if (GetSafeIntValue(msg,"ret") == 0)
		{
			// newmailnums is read by position: 0 total, 1 system, 2 normal, 3 attack, 4 defense.
			// At least five entries are expected, and TryParse stores 0 for a value that does not
			// parse.
			List<object> mailNumList = GetSafeListValue(msg,"newmailnums");
			if (mailNumList != null)
			{
				int num = 0;
				int.TryParse(mailNumList[0].ToString(),out num);
				CommonData.uReadMail.UReadTolMailNum = num;

				int.TryParse(mailNumList[1].ToString(),out CommonData.uReadMail.uReadSysMailNum); 
				int.TryParse(mailNumList[2].ToString(),out CommonData.uReadMail.uReadNorMailNum);
				int.TryParse(mailNumList[3].ToString(),out CommonData.uReadMail.uReadAtkMailNum);
				int.TryParse(mailNumList[4].ToString(),out CommonData.uReadMail.uReadDefMailNum);
			}
		}
	}

    void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");
        // exitSDK is called in every build before the socket is closed.
        SDK.UCSDK.exitSDK();
        SocketManager.GetInstance().DisConnect();
    }

    void OnDestroy()
    {
        if (SDK.Be91Mobile())
        {
            // Only the login-result callback is cleared here; OnLoginOut keeps its assignment.
            PluginsHelper.GetInstance().OnLoginResult91 = null;
        }
        base.OnDestroy();
		StartView = null;
		m_LoadingViewScript = null;
		m_inputViewScript = null;

    }

	/// <summary>
	/// 界面更新时
	/// </summary>
    void Update()
    {
        // In BeND91 builds, Escape logs out through the SDK. Otherwise it opens a confirm dialog
        // whose confirm quits.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (VersionDefine.BeND91)
            {
                SDK.LoginOut();
            }
            else
            {
                ConfigWindow.Show(string.Empty, LanguageManager.GetInstance().Get(3000034), ConfigQuiteSeletDelegate);
            }
            
        }
        if (BeNetFirstAvailable())
        {
            StartCoroutine(GetServerList());
        }

        // More than m_maxLoginTime seconds after a send, the UI returns to the start view and the
        // socket is closed. For example, a send at 100.0 triggers on the first frame after 135.0.
        if (m_lastSendNetTime != 0.0f && Time.realtimeSinceStartup - m_lastSendNetTime > m_maxLoginTime)
        {
            bLogining = false;
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000622));
            m_lastSendNetTime = 0.0f;
            NGUITools.SetActive(m_inputViewScript.gameObject, false);
            NGUITools.SetActive(LodingView, false);
            NGUITools.SetActive(StartView, true);
            SocketManager.GetInstance().DisConnect();
            WaitingView.Close();
        }
        // A heartbeat is sent every 1000th frame while connected, about every 16.7 s at 60 fps.
        // m_lastTime records the send time.
        if (Time.frameCount % 1000 == 0 && SocketManager.GetInstance().BConnected())
        {
             SendOP(OpManager.OP_HEARTBEAT);
             m_lastTime = Time.realtimeSinceStartup;
        }
        
    }
    private float m_lastTime = 0;
    void OnApplicationPause(bool bPause)
    {
        Debug.Log("OnApplicationPause   " + bPause);
    }

    /// <summary>
    /// Only a true selection acts. False leaves the game running.
    /// </summary>
    void ConfigQuiteSeletDelegate(bool bselect)
    {
        if (bselect)
        {
            WaitingView.Show();
            Application.Quit();
        }
    }

    /// <summary>
    /// Sends the SDK session id as OP_UC_LOGIN, with the same pending-flag and timeout bookkeeping
    /// as LoginIn.
    /// </summary>
    public void SendUCLoginMessage(string sid)
    {
        if (!OnConnect())
        {
            return;
        }
        Dictionary<string, object> dicInfo = new Dictionary<string, object>();
        dicInfo["sid"] = sid;
        SendOP(OpManager.OP_UC_LOGIN, dicInfo, true);
        CommonData.Login.loginInfo = new Dictionary<string, object>(dicInfo);
        bLogining = true;
        m_lastSendNetTime = Time.realtimeSinceStartup;
        Invoke("RestLogingInfo", 2.0f);
    }

    /// <summary>
    /// Stored by DKLogin before connecting, so they are kept even when OnConnect fails.
    /// </summary>
    string m_sid = string.Empty;
    string m_uid = string.Empty;

    /// <summary>
    /// Sends the SDK session id and uid as OP_DK_LOGIN, with the same bookkeeping as
    /// SendUCLoginMessage.
    /// </summary>
    public void DKLogin(string sid, string uid)
    {
        m_sid = sid;
        m_uid = uid;
        if (!OnConnect())
        {
            return;
        }
        Dictionary<string, object> dicInfo = new Dictionary<string, object>();
        dicInfo["sessionid"] = sid;
        dicInfo["uid"] = uid;
        SendOP(OpManager.OP_DK_LOGIN, dicInfo, true);
        CommonData.Login.loginInfo = new Dictionary<string, object>(dicInfo);
        bLogining = true;
        m_lastSendNetTime = Time.realtimeSinceStartup;
        Invoke("RestLogingInfo", 2.0f);
    }


    /// <summary>
    /// Invoked by name through Invoke, so renaming it requires changing those strings.
    /// </summary>
    public void RestLogingInfo()
    {
        if (bLogining)
        {
            bLogining = false;
        }
    }

    /// <summary>
    /// The numeric values equal the loginmode that uI_PlayOnClick sends for each type.
    /// </summary>
    private enum UserInputType
    {
        switchUser = 0,
        registerUser = 1,
    }
}
