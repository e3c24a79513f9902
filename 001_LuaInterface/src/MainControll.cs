/*
 * Acts as the main-scene hub: on start it binds server replies to handlers, wires the menu and
 * city buttons, decides which beginner-guide step to run, and checks whether a newer loading
 * background must be downloaded. Menu clicks look up a window object through ResourcesManager,
 * move it forward with a negative local z, and call its Show or init, usually turning off
 * TouchControler.isTouchAble so the scene ignores touches while the window is open; confirm-window
 * callbacks turn it back on. Requests sent with SendOP come back through the bound handlers, so
 * fields set before sending (battle type and id, speed-up id, type and confirm flag) carry the
 * context into the reply. Two flags make the level-up and task-finish popups take turns, so that
 * closing one reveals the other.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class MainControll : DNMonoBehaviour
{
	/// <summary>
	/// Cached singleton; GetInstance fills it on first use by searching the scene.
	/// </summary>
	private static MainControll _instance;
	
	/// <summary>
	/// Guide object made by InitBeginGuid; JudgeBeginnerGuide sets it to null once the user's guide
	/// progress equals n_FinishedGuide.
	/// </summary>
	private GameObject m_BinngersGuide = null;
	public GameObject battleScene;
	public GameObject mainScene;
	public GameObject go_ReturnOwnCityButton;
	public GameObject go_FirendButton;
	public GameObject SceneUIParent;
	public GameObject go_GeneralTip;
	public GameObject go_HarvestEffect;
	public GameObject go_MailView;
	public UILabel lab_OpLog;
	public GameObject go_guideMark;
	
	/// <summary>
	/// True from a level-up reply until UpViewCloseHandler, even while the panel is kept hidden
	/// behind the task-finish panel.
	/// </summary>
	private bool m_IsUpViewShow = false;
	/// <summary>
	/// True from ShowTaskFinishView until TaskFinishViewCloseHandler; blocks the level-up panel
	/// from showing in the meantime.
	/// </summary>
	private bool m_IsTaskViewShow = false;
	/// <summary>
	/// Building id of the pending speed-up, kept so the confirm request can resend it; -1 until
	/// showQuickenView runs.
	/// </summary>
	private int m_SpeedUpID = -1;
	/// <summary>
	/// Speed-up type as an int, resent unchanged with the confirm request.
	/// </summary>
	private int m_SpeedUpType = -1;
	/// <summary>
	/// Selects the phase of the speed-up reply: false means the reply carries a price to confirm,
	/// true means the confirmed speed-up went through.
	/// </summary>
	private bool m_IsSpeedUpComfrim = false;
	private List<UICamera> m_caremras = new List<UICamera> ();
	/// <summary>
	/// Relative path of the loading background, read from the background JSON record; used for the
	/// download URL, the local file path and the rewritten record.
	/// </summary>
	private string m_resourcePath;
	/// <summary>
	/// Background name; DownloadLoadingBackground strips name plus ".unity3d" from the path to get
	/// the folder to create.
	/// </summary>
	private string m_resourceName;

	
	public bool b_isFristLogin=true;
	
	/// <summary>
	/// Guide progress value that counts as finished; JudgeBeginnerGuide compares
	/// CommonData.User.isteached against it.
	/// </summary>
	public int n_FinishedGuide= 99;

	/// <summary>
	/// Floating arrow made once from go_guideMark by ShowGuide(position, direction, needLabel) and
	/// reused after that.
	/// </summary>
	FloatingArrow m_guide = null;

	/// <summary>
	/// Battle type and id stored by SendBattleInfo or LineUp, read back by RecvBattle and
	/// BattleSetTroopFinish when the reply arrives.
	/// </summary>
	WarType m_type;
	int m_battleId ;
	
	/// <summary>
	/// The first call searches the scene with FindObjectOfType; it returns null while no
	/// MainControll exists, and repeats the search on later calls until one is found.
	/// </summary>
	public static MainControll GetInstance ()
	{   
		if(_instance == null){
			_instance = UnityEngine.Object.FindObjectOfType (typeof(MainControll)) as MainControll;		 
		}				
		return _instance;
	}	
	/// <summary>
	/// Logs the name of each child sprite whose atlas has the name "BeginnersGuideAtlas", then
	/// writes an error-level marker line.
	/// </summary>
	private void GetbaseInfo()
	{
		UISprite[] _root = gameObject.GetComponentsInChildren<UISprite> ();
		foreach (UISprite _each in _root) 
		{
			if(_each.atlas.name == "BeginnersGuideAtlas")
			{
				Debug.Log(_each.name);
			}
		}
		Debug.LogError ("(((((((((((((((((((((((((((((((((((((");
	}
	// Use this for initialization
	void Start ()
	{
		// The waiting view opened here is closed by RecvBattle, SpeedUpResultHandler or
		// ShowGuideAtFirst.
		WaitingView.Show ();
		// ShowChatInfo compares currentMainPanelTransform with the battle panel transform, so it
		// has to start as the main panel.
		ResourcesManager.MainScenePanelTransform = gameObject.transform;
		ResourcesManager.currentMainPanelTransform = ResourcesManager.MainScenePanelTransform;
		ViewDataManager.GetInstance ().SetViewData ("AT_Option_View", TxtHelper.LoadTxtAsset ("GameViewConfig"));
				
		//添加回调
		Bind (OpManager.OP_BATTLEFIELD_INFO, RecvBattle);
		Bind (OpManager.OP_TASK_INFO, TaskInfoSerResultHandler);
		Bind (OpManager.OP_MANORS_UP, UpSerResultHandler);
		Bind (OpManager.OP_MANORS_BUILDING_SPEEDUP, SpeedUpResultHandler);
		
		// The main menu is placed at the origin, and the package tip is placed at (100, 100,
		// -260), in front of windows at z -10.
		GameObject menPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
		if (menPanel != null)
			menPanel.transform.localPosition = new Vector3 (0f, 0f, 0);
		GameObject tipPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_PackageTip);
		if (tipPanel != null)
			tipPanel.transform.localPosition = new Vector3 (100f, 100f, -260);
		// The return and friend buttons stay hidden until ShowReturnButton, and
		// ReturnOwnCityOnCLickHandler hides them again.
		UIEventListener.Get (go_ReturnOwnCityButton).onClick = ReturnOwnCityOnCLickHandler;
		UIEventListener.Get (go_FirendButton).onClick = FriendButtonOnCLickHandler;
		NGUITools.SetActive (go_ReturnOwnCityButton, false);
		NGUITools.SetActive (go_FirendButton, false);
		MainMenuViewScript _menuControl = menPanel.GetComponent<MainMenuViewScript> ();
		// Routes every main-menu button press into MainMenuButtonOnClickHandler.
		_menuControl.MainMenuButtons.MainMenuButtonHandler = this.MainMenuButtonOnClickHandler;
		
		// Spawns a copy of the harvest effect prefab under this object.
		NGUITools.AddChild (this.gameObject, go_HarvestEffect);
		
		//显示服务器错误信息
		if (!CommonData.opLog.IsOpen) {
			NGUITools.SetActive (this.lab_OpLog.gameObject, false);
		}
		
		// The guide decision runs before the background check, so a guide or the activity view
		// opens during Start.
		JudgeBeginnerGuide ();
		
		
		// A saved background record in persistent data takes priority over the bundled one.
		string path = TxtHelper.GetPersistentDataPath()+TxtHelper.LoadingBackgroundPath;
		if (File.Exists (path)) {
			string txt = File.ReadAllText(path);
			Dictionary<string, object> _dict = Json.Deserialize (txt) as Dictionary<string, object>;
			// Downloads only when the server version is newer: a saved version of 3 against a
			// backgroundVersion of 4 triggers a download, while 4 against 4 does nothing.
			if(CommonData.backgroundVersion > GetSafeIntValue(_dict,"version"))
			{
				m_resourcePath = GetSafeStringValue(_dict,"path");   //路径
				m_resourceName = GetSafeStringValue(_dict,"name");
				StartCoroutine(DownloadLoadingBackground()); 
			}
		}
		else {
			// With no saved record, the bundled TextAsset "TxtFiles/BackgroundResource" supplies
			// the version for the same comparison.
			path = "TxtFiles/BackgroundResource";
			TextAsset txt = Resources.Load(path) as TextAsset;
			string str = txt.text;
			Dictionary<string,object> dict = Json.Deserialize(str) as Dictionary<string,object>;
			if(CommonData.backgroundVersion > GetSafeIntValue(dict,"version"))
			{
				m_resourcePath = GetSafeStringValue(dict,"path");   //路径
				m_resourceName = GetSafeStringValue(dict,"name");
				StartCoroutine(DownloadLoadingBackground());
			}
		}
		
	}
	//显示 
	public void ShowMenu()
	{
		GameObject menPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
		NGUITools.SetActive (menPanel, true);
	}
	//隐藏 
	public void HideMenu()
	{
		GameObject menPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
		NGUITools.SetActive (menPanel, false);
	}
	
	/// <summary>
	/// Handles the reply to SendBattleInfo or LineUp; a nonzero ret only closes the waiting view.
	/// </summary>
	private void RecvBattle (int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close ();
		// Unboxing with (int) works only when the boxed "ret" value is an int; any other boxed
		// type throws InvalidCastException.
		int ret = (int)msg ["ret"];
		if (ret == 0) {
			CommonData.CurrentBattleData = BattleData.LoadFromJson (msg);
			// With no standby heroes and a Heroid of -1, a message appears instead of the battle,
			// and closing it turns touch back on through ConfigWindowSeletDelegate.
			if (CommonData.CurrentBattleData.HeroStandby.Count <= 0 && CommonData.CurrentBattleData.Heroid == -1) {
				string msgGeneral = LanguageManager.GetInstance ().Get (3000019); //"武将数量不足" 
				ConfigWindow.Show (msgGeneral, string.Empty, ConfigWindowSeletDelegate);
			} else {
				// Passes the stored battle id and type, with BattleSetTroopFinish as the callback
				// that runs when troop setup ends.
				SceneGameController.GetInstance ().ShowBattleWitBackFunction (CommonData.CurrentBattleData,m_battleId,m_type, BattleSetTroopFinish);
				TouchControler.isTouchAble = false;
			}
		}
		
	}
	
	/// <summary>
	/// Ignores which button was chosen; closing the message only turns touch back on.
	/// </summary>
	private void ConfigWindowSeletDelegate(bool bselect){
		TouchControler.isTouchAble = true;
	}
	
	/// <summary>
	/// Turns scene touch back on after the battle setup closes, and reopens the FB view when the
	/// battle came from it.
	/// </summary>
	void BattleSetTroopFinish ()
	{
		TouchControler.isTouchAble = true;
		if (m_type == WarType.WATTYPE_FUBEN) {
			FBViewScript.GetInstance ().Show (true);
		}
	}
	/// <summary>
	/// Flags the cached task data for refresh before showing the finish popup.
	/// </summary>
	private void TaskInfoSerResultHandler (int receiveOP, Dictionary<string, object> msg)
	{
		CommonData.CacheData.bNeedTaskUpdate = true;
		ShowTaskFinishView (msg);
	}
	/// <summary>
	/// Level-up reply: flags building, expansion and task caches for refresh, then shows the
	/// level-up panel at z -130 with touch blocked.
	/// </summary>
	private void UpSerResultHandler (int receiveOP, Dictionary<string, object> msg)
	{
		CommonData.CacheData.bNeedbuildArchitetureUpdate = true;
		CommonData.CacheData.bNeedKuoDiUpdate = true;
		CommonData.CacheData.bNeedTaskUpdate = true;
		GameObject uporPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_UpView);
		if (uporPanel == null) {
			Debug.LogError ("can not fin UpView");
			return;
		}
		
		m_IsUpViewShow = true;
		uporPanel.transform.localPosition = new Vector3 (0f, 0f, -130f);
		TouchControler.isTouchAble = false; 
		
		UpViewScript _control = uporPanel.GetComponent<UpViewScript> ();
		// While the task-finish panel is up, the level-up panel gets its data but stays hidden;
		// TaskFinishViewCloseHandler shows it later.
		if (!m_IsTaskViewShow)
			_control.Show (true);
		_control.UpdateData (msg);
		int _lev = GetSafeIntValue (msg, "newlev");
		if (_lev >= 3) {
			GameObject menPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
			MainMenuViewScript _menuControl = menPanel.GetComponent<MainMenuViewScript> ();
		}
		
		// During the beginner guide, its mask is hidden with HideMarsk(false).
		if(BeginnersGuideController.GetInstance()!=null && BeginnersGuideController.GetInstance().b_isGuide)
		{
			BeginnersGuideController.GetInstance().HideMarsk(false);
		}
	}
	
	
	
	//点击主屏幕菜单栏
	private void MainMenuButtonOnClickHandler (MainMenuButtonType type)
	{
		if (type == MainMenuButtonType.Mail) {
			GameObject _mailObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MailView);
			go_MailView = _mailObj;
			if (_mailObj == null) {
				Debug.LogError ("can not fin MailView");
				return;
			}
			_mailObj.transform.localPosition = new Vector3 (0f, 0f, -10);
			MailViewScript _mailControl = _mailObj.GetComponent (typeof(MailViewScript)) as MailViewScript;
			_mailControl.Show (true);
			_mailControl.init ();
		} else if (type == MainMenuButtonType.Task) {
			GameObject father = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_RewardView);
			if (father == null) {
				Debug.LogError ("can not find RewardView");
				return;
			}
			NGUITools.SetActive(father,true);
			father.transform.localPosition = new Vector3 (0f, 0f, -10);
			RewardViewScript _ctrl = father.GetComponent<RewardViewScript> ();
			_ctrl.Show (true);
		} else if (type == MainMenuButtonType.Chat) {
			GameObject _chatObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ChatView);
			if (_chatObj == null) {
				Debug.LogError ("can not fin ChatView");
				return;
			}
			_chatObj.transform.localPosition = new Vector3 (0f, 0f, -10);
			ChatViewScript _chatControl = _chatObj.GetComponent<ChatViewScript> ();
			_chatControl.Show (true);
			_chatControl.init ();
		} else if (type == MainMenuButtonType.Build) {
			GameObject _architectureObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ArchitectureView);
			if (_architectureObj == null) {
				Debug.LogError ("can not fin Architecture");
				return;
			}
			_architectureObj.transform.localPosition = new Vector3 (0f, 0f, -10);
			ArchitechtureViewScript _architectureControl = _architectureObj.GetComponent<ArchitechtureViewScript> ();
			_architectureControl.Show (true);
		}else if(type == MainMenuButtonType.Arena){
			// Level-gated: a manor level of 6 or more opens the arena, and level 5 or less shows
			// the locked message. Both paths reach the tail, which blocks touch until
			// ConfigWindowSelet turns it back on.
			if (CommonData.GetCurrentManor().lev>5) 
			{
				GameObject architectureObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ArenaView);
				if (architectureObj == null) {
					Debug.LogError ("can not find Arena");
					return;
				}
				architectureObj.transform.localPosition = new Vector3 (0f, 0f, -10);
				ArenaViewScript architectureControl = architectureObj.GetComponent<ArenaViewScript>();
				architectureControl.Show(true);
				architectureControl.init();
			}else{
				string arenaMsg = LanguageManager.GetInstance ().Get (2000516); //"战争大厅升级至5级后开启！" 
				ConfigWindow.Show (arenaMsg, null, ConfigWindowSelet);
			}
		} else if (type == MainMenuButtonType.Bag) {
			GameObject tradeObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_WarehouseView);
			if (tradeObj == null) {
				Debug.LogError ("can not find WarehouseView");
				return;
			}
			tradeObj.transform.localPosition = new Vector3 (0f, 0f, -10);
			WarehouseViewScript tradeControl = tradeObj.GetComponent<WarehouseViewScript> ();
			tradeControl.Show (true);	
			tradeControl.init();
			TouchControler.isTouchAble = false;
		} else if (type == MainMenuButtonType.Friend) {
			GameObject sss = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MyFriendView);
			if (sss == null) {
				Debug.LogError ("can not find MyFriendView");
				return;
			}
			sss.transform.localPosition = new Vector3 (0f, 0f, -10);
			MyFriendViewScript sssClass = sss.GetComponent (typeof(MyFriendViewScript)) as MyFriendViewScript;
			sssClass.Show (true);
			// Passes 0 to init when there are no friend requests, and 1 for any other count.
			if (CommonData.FriendRequestNum == 0)
				sssClass.init (0);
			else
				sssClass.init (1);
		} else if (type == MainMenuButtonType.FB) {
			GameObject fbView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_FBView);
			if (fbView == null) {
				Debug.LogError ("can not find FBView");
				return;
			}
			// The FB view sits at z -5, behind the z -10 windows.
			fbView.transform.localPosition = new Vector3 (0f, 0f, -5);
			FBViewScript.GetInstance ().Show (true);
		} else if (type == MainMenuButtonType.War) {
			// The war view needs a manor level of 8 or more; at level 7 the locked message shows
			// instead.
			if (CommonData.GetCurrentManor().lev>7) {
				GetInstance ().ShowWarView ();
			}else{
				string warMsg = LanguageManager.GetInstance ().Get (2000515); //"城镇（默认）升级至8级后开启！" 
				ConfigWindow.Show (warMsg, null, ConfigWindowSelet);
			}
		} else if (type == MainMenuButtonType.Setup) {
			// VersionDefine.BeND91 picks SettingView91 instead of SettingView.
			if (VersionDefine.BeND91) {
				GameObject settingView91 = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_SettingView91);
				if (settingView91 == null) {
					Debug.LogError ("can not find SettingView91");
					return;
				}
				settingView91.transform.localPosition = new Vector3 (0f, 0f, -10f);
				SettingView91 settingView91Script = settingView91.GetComponent<SettingView91> ();
				settingView91Script.Show (true);
			} else {
				GameObject settingView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_SettingView);
				if (settingView == null) {
					Debug.LogError ("can not find SettingView");
					return;
				}
				settingView.transform.localPosition = new Vector3 (0f, 0f, -10f);
				SettingView settingViewScript = settingView.GetComponent<SettingView> ();
				settingViewScript.Show (true);
			}
		} else if (type == MainMenuButtonType.Trade) {
			// Trade opens only when CommonData.isWeekend is true; otherwise an error message is
			// queued and the return skips the tail, so touch stays enabled.
			if (CommonData.isWeekend) {
				GameObject tradeObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_TradeView);
				if (tradeObj == null) {
					Debug.LogError ("can not find TradeView");
					return;
				}
				TradeViewScript tradeControl = tradeObj.GetComponent (typeof(TradeViewScript)) as TradeViewScript;
				tradeControl.Show (true);
				tradeObj.transform.localPosition = new Vector3 (0f, 0f, -10f);
			} else {
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance ().Get (2000630)); //"兑换功能暂未开放"
				return;
			}
		} else if (type == MainMenuButtonType.Battle) { //战报界面
			GameObject fightView=ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_FightView);
			if (fightView == null) {
				Debug.LogError ("can not find WindowType_FightView");
				return;
			}
			fightView.transform.localPosition = new Vector3 (0f, 0f, -10f);
			FightViewScript fightViewScript=fightView.GetComponent<FightViewScript>();
			fightViewScript.Show(true);
		} else if (type == MainMenuButtonType.Shop) { //商城界面
			GameObject shopView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ShopView);
			if (shopView == null) {
				Debug.LogError ("can not find ShopView");
				return;
			}
			shopView.transform.localPosition = new Vector3 (0f, 0f, -10f);
			ShopViewScript shopViewScript = shopView.GetComponent<ShopViewScript> ();
			shopViewScript.Show (true);
			shopViewScript.Init (0);
		} else if (type == MainMenuButtonType.General) { // 武将界面
			ShowAllHeros ();
		} else if (type == MainMenuButtonType.Rank) { // 排行榜 
			GameObject rankView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_RankView);
			if (rankView == null) {
				Debug.LogError ("can not fin RankView");
				return;
			}
			rankView.transform.localPosition = new Vector3 (0f, 0f, -10f);
			RankViewScript rankViewScript = rankView.GetComponent<RankViewScript> ();
			rankViewScript.Init ();
		} else if (type == MainMenuButtonType.CompleData) {
			// When SDK.BeDKMobile() is true, the SDK account view opens instead, and the return
			// skips the shared tail.
			if (SDK.BeDKMobile ()) { //调用多酷账号管理相关的功能
				AndroidSDK.DKAccountManamerView ();
				return;
			} else {
				GameObject completeView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_CompleteData);
				if (completeView == null) {
					Debug.LogError ("can not find CompleteData");
					return;
				}
				completeView.transform.localPosition = new Vector3 (0f, 0f, -10f);
				NGUITools.SetActive (completeView, true);
				TouchControler.isTouchAble = false;
			}
		}else if (type == MainMenuButtonType.Mine) { // 采矿
			GameObject mineView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MineView);
			if (mineView == null) {
				Debug.LogError ("can not find MineView");
				return;
			}
			mineView.transform.localPosition = new Vector3 (0f, 0f, -15f);
			MineViewScript mineViewScript = mineView.GetComponent<MineViewScript> ();
			mineViewScript.Show (true);
		} else if (type == MainMenuButtonType.GainAll) { // 一键收货
			// Sends the harvest-all request; the tail below leaves touch enabled for this button.
			SceneGameController.GetInstance().SendHarvestAllMessage();
		} else if (type == MainMenuButtonType.Activity) { // 好礼转盘
			ShowActivityView();
		}
		else {
			// Unhandled button types show a not-yet-available message and return before the tail;
			// closing the message turns touch back on.
			string generalMsg = LanguageManager.GetInstance ().Get (3000001); //"此功能将在下一个版本中开启" 
			ConfigWindow.Show (generalMsg, null, ConfigWindowSelet);
			return;
		}
		// Shared tail: block scene touch (except for harvest-all), remove the guide arrow, close
		// the building option box and clear the OptionOpen state.
		if(type != MainMenuButtonType.GainAll)
			TouchControler.isTouchAble = false;
		HideGuide ();
		hideBuildOptionBox ();
		StateManager.GetInstance ().setState (StateType.OptionOpen, false);
	}

	/// <summary>
	/// 显示抽奖活动view
	/// </summary>
	public void ShowActivityView()
	{
		GameObject activityView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ActivityView);
		if (activityView == null) {
			Debug.LogError ("can not find ActivityView");
			return;
		}
		activityView.transform.localPosition = new Vector3 (0f, 0f, -10);
		ActivityViewScript activityViewScript = activityView.GetComponent<ActivityViewScript> ();
		activityViewScript.init ();
	}

	///点击横屏菜单栏
	public void MM_VMenuItemOnClickHandler (MainMenuButtonType type)
	{
		if (type == MainMenuButtonType.Mail) {
			GameObject mailPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MailView);
			go_MailView = mailPanel;
			if (mailPanel == null) {
				Debug.LogError ("can not fin MailView");
				return;
			}
			mailPanel.transform.localPosition = new Vector3 (0f, 0f, -10);
			MailViewScript mailControl = mailPanel.GetComponent (typeof(MailViewScript)) as MailViewScript;
			mailControl.Show (true);
			mailControl.init ();
		} else if (type == MainMenuButtonType.Task) {
			// This menu opens TaskView, while the main menu's Task button opens RewardView.
			GameObject taskObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_TaskView);
			if (taskObj == null) {
				Debug.LogError ("can not find TaskView");
				return;
			}
			NGUITools.SetActive(taskObj,true);
			taskObj.transform.localPosition = new Vector3 (0f, 0f, -10);
			TaskViewScript taskControl = taskObj.GetComponent<TaskViewScript> ();
			taskControl.Show (true);
			taskControl.init ();
			if(ResourcesManager.MainScenePanelTransform != null)
			{
				GameObject menPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
				MainMenuViewScript _menuControl = menPanel.GetComponent<MainMenuViewScript> ();
			}
		} else if (type == MainMenuButtonType.Chat) {
			GameObject _chatObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ChatView);
			if (_chatObj == null) {
				Debug.LogError ("can not fin ChatView");
				return;
			}
			_chatObj.transform.localPosition = new Vector3 (0f, 0f, -10);
			ChatViewScript _chatControl = _chatObj.GetComponent<ChatViewScript> ();
			_chatControl.Show (true);
			_chatControl.init ();
		} else {
			string generalMsg = LanguageManager.GetInstance ().Get (3000001); //"此功能将在下一个版本中开启" 
			ConfigWindow.Show (generalMsg, null, ConfigWindowSelet);
		}
		
	}
	
	/// <summary>
	/// Secondary menu handler, also used by the friend button. Its tail always blocks touch and
	/// closes the option box but leaves the guide arrow in place. Trade here isn't limited to
	/// weekends.
	/// </summary>
	private void MM_MenuItemOnClickHandler (MainMenuButtonType type)
	{
		if (type == MainMenuButtonType.Build) {
			GameObject buildPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ArchitectureView);
			if (buildPanel == null) {
				Debug.LogError ("can not fin Architecture");
				return;
			}
			buildPanel.transform.localPosition = new Vector3 (0f, 0f, -10);
			ArchitechtureViewScript buildControl = buildPanel.GetComponent<ArchitechtureViewScript> ();
			buildControl.Show (true);
		}else if(type == MainMenuButtonType.Arena){
			// Same level gates as the main menu: the arena needs level 6 or more, and war needs
			// level 8 or more.
			if (CommonData.GetCurrentManor().lev>5) 
			{
				GameObject architectureObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ArenaView);
				if (architectureObj == null) {
					Debug.LogError ("can not find Arena");
					return;
				}
				architectureObj.transform.localPosition = new Vector3 (0f, 0f, -10);
				ArenaViewScript architectureControl = architectureObj.GetComponent<ArenaViewScript>();
				architectureControl.Show(true);
				architectureControl.init();
			}else{
				string arenaMsg = LanguageManager.GetInstance ().Get (2000516); //"战争大厅升级至5级后开启！" 
				ConfigWindow.Show (arenaMsg, null, ConfigWindowSelet);
			}
		} else if (type == MainMenuButtonType.Bag) {
			GameObject tradeObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_WarehouseView);
			if (tradeObj == null) {
				Debug.LogError ("can not find WarehouseView");
				return;
			}
			tradeObj.transform.localPosition = new Vector3 (0f, 0f, -10);
			WarehouseViewScript tradeControl = tradeObj.GetComponent<WarehouseViewScript> ();
			tradeControl.Show (true);	
			tradeControl.init();
		} else if (type == MainMenuButtonType.Friend) {
			GameObject sss = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MyFriendView);
			if (sss == null) {
				Debug.LogError ("can not find MyFriendView");
				return;
			}
			sss.transform.localPosition = new Vector3 (0f, 0f, -10);
			MyFriendViewScript sssClass = sss.GetComponent (typeof(MyFriendViewScript)) as MyFriendViewScript;
			sssClass.Show (true);
			if (CommonData.FriendRequestNum == 0)
				sssClass.init (0);
			else
				sssClass.init (1);
		} else if (type == MainMenuButtonType.FB) {
			GameObject fbView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_FBView);
			if (fbView == null) {
				Debug.LogError ("can not find FBView");
				return;
			}
			fbView.transform.localPosition = new Vector3 (0f, 0f, -10);
			FBViewScript.GetInstance ().Show (true);
		} else if (type == MainMenuButtonType.War) {
			if (CommonData.GetCurrentManor().lev>7) {
				GetInstance ().ShowWarView ();
			}else{
				string warMsg = LanguageManager.GetInstance ().Get (2000515); //"城镇（默认）升级至8级后开启！" 
				ConfigWindow.Show (warMsg, null, ConfigWindowSelet);
			}
		} else if (type == MainMenuButtonType.Setup) {
			if (VersionDefine.BeND91) {
				GameObject settingView91 = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_SettingView91);
				if (settingView91 == null) {
					Debug.LogError ("can not find SettingView91");
					return;
				}
				settingView91.transform.localPosition = new Vector3 (0f, 0f, -10f);
				SettingView91 settingView91Script = settingView91.GetComponent<SettingView91> ();
				settingView91Script.Show (true);
			} else {
				GameObject settingView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_SettingView);
				if (settingView == null) {
					Debug.LogError ("can not find SettingView");
					return;
				}
				settingView.transform.localPosition = new Vector3 (0f, 0f, -10f);
				SettingView settingViewScript = settingView.GetComponent<SettingView> ();
				settingViewScript.Show (true);
			}
		} else if (type == MainMenuButtonType.Trade) { // 兑换
			GameObject tradeObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_TradeView);
			if (tradeObj == null) {
				Debug.LogError ("can not find TradeView");
				return;
			}
			TradeViewScript tradeControl = tradeObj.GetComponent (typeof(TradeViewScript)) as TradeViewScript;
			tradeControl.Show (true);
			tradeObj.transform.localPosition = new Vector3 (0f, 0f, -10f);
		} else {
			string generalMsg = LanguageManager.GetInstance ().Get (3000001); //"此功能将在下一个版本中开启" 
			ConfigWindow.Show (generalMsg, null, ConfigWindowSelet);
			return;
		}
		// Runs for every branch that doesn't return, including the locked-feature messages, whose
		// close callback turns touch back on.
		TouchControler.isTouchAble = false;
		hideBuildOptionBox ();
		StateManager.GetInstance ().setState (StateType.OptionOpen, false);
	}
	
	/// <summary>
	/// Shared close callback for the message windows; ignores the choice and turns scene touch back
	/// on.
	/// </summary>
	private void ConfigWindowSelet(bool bselect){
		TouchControler.isTouchAble=true;
	}
	
	public void ShowAllHeros ()
	{
		GameObject allHerosPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_GeneralView);
		if (allHerosPanel == null) {
			Debug.LogError ("can not find GeneralView");
			return;
		}
		// At z -60 the hero list sits in front of the z -10 menu windows.
		allHerosPanel.transform.localPosition = new Vector3 (0f, 0f, -60);
		GeneralViewScript allHeroControl = allHerosPanel.GetComponent<GeneralViewScript> ();
		allHeroControl.Show (true);
	}
	
	/// <summary>
	/// Opens the build dialog with type stored in its test field, then hides the main menu.
	/// </summary>
	public void showBuildDialogBox(int type){
		GameObject buildDialogBox = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_BuildDialogBox);
		if (buildDialogBox == null) {
			Debug.LogError ("can not find BuildDialogBox");
			return;
		}
		buildDialogBox.transform.localPosition = new Vector3 (0, 0, 0);
		NGUITools.SetActive (buildDialogBox, true);
		AT_Build_Box_Script buildDialogBoxControl = buildDialogBox.GetComponent<AT_Build_Box_Script> ();
		buildDialogBoxControl.test = type;
		GetInstance ().HideMenu ();
	}
	
	
	/// <summary>
	/// First phase of a two-step speed-up: sends confirm 0 for building id with the type as an int,
	/// and remembers both for the confirm request. For example, id 12 stores m_SpeedUpID = 12, and
	/// the reply is handled by SpeedUpResultHandler.
	/// </summary>
	public void showQuickenView(int id,SpeedUpType type)
	{
		m_IsSpeedUpComfrim = false;
		Dictionary<string, object> _build = new Dictionary<string, object> ();
		_build ["confirm"] = 0;
		_build ["buildingid"] = id;
		_build ["type"] = (int)type;
		m_SpeedUpID = id;
		m_SpeedUpType = (int)type;
		
		SendOP (OpManager.OP_MANORS_BUILDING_SPEEDUP, _build, true);
		
		
	}
	/// <summary>
	/// Shows the building option box at z -2 and sets both BuildOptionBox and OptionOpen;
	/// hideBuildOptionBox clears only BuildOptionBox, and the menu handlers clear OptionOpen.
	/// </summary>
	public void showBuildOptionBox (int id, int houselid)
	{
		GameObject buildOptionBox = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_AT_Option_View_0);
		if (buildOptionBox == null) {
			Debug.LogError ("can not find AT_Option_View_0");
			return;
		}
		buildOptionBox.transform.localPosition = new Vector3 (0f, 0f, -2f);
		NGUITools.SetActive (buildOptionBox, true);
		AT_Option_Script _OptionScript = buildOptionBox.GetComponent (typeof(AT_Option_Script)) as AT_Option_Script;
		_OptionScript.UpdateStyle (id, houselid);
		StateManager.GetInstance().setState(StateType.BuildOptionBox,true);
		StateManager.GetInstance().setState(StateType.OptionOpen,true);
	}
	
	/// <summary>
	/// Returns the option box to z 0, deactivates it and clears the BuildOptionBox state.
	/// </summary>
	public void hideBuildOptionBox ()
	{
		GameObject buildOptionBox = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_AT_Option_View_0);
		if (buildOptionBox == null) {
			Debug.LogError ("can not find AT_Option_View_0");
			return;
		}
		buildOptionBox.transform.localPosition = new Vector3 (0f, 0f, 0f);		
		NGUITools.SetActive (buildOptionBox, false);
		StateManager.GetInstance().setState(StateType.BuildOptionBox,false);
	}
	
	
	/// <summary>
	/// Shows the battlefield report window at z -15.
	/// </summary>
	public void ShowBattleReportView ()
	{
		GameObject AttackLog = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_BattlefieldReport);
		if (AttackLog == null) {
			Debug.LogError ("can not find AT_Option_View_0");
			return;
		}
		AttackLog.transform.localPosition = new Vector3 (0f, 0f, -15f);
		NGUITools.SetActive (AttackLog, true);
	}
	
	public void SetResour (int z)
	{
		GameObject menuManager = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
		MainMenuViewScript menuControl = menuManager.GetComponent<MainMenuViewScript> ();
	}
	//出征界面
	public void ShowWarView ()
	{
		GameObject warView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_PlunderView);
		if (warView == null) {
			Debug.LogError ("can not find PlunderView");
			return;
		}
		warView.transform.localPosition = new Vector3 (0f, 0f, -10);
		PlunderViewScript warControl = warView.GetComponent<PlunderViewScript> ();
		warControl.Show(true);
		warControl.init();
	}
	//显示任务完成提示
	public void ShowTaskFinishView (Dictionary<string, object> dic)
	{
		TouchControler.isTouchAble = false; 
		GameObject taskfinishPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_TaskFinishView);
		if (taskfinishPanel == null) {
			Debug.LogError ("can not find WarView");
			return;
		}
		
		m_IsTaskViewShow = true;
		taskfinishPanel.transform.localPosition = new Vector3 (0f, 0f, -50);
		TaskFinishViewScript _control = taskfinishPanel.GetComponent<TaskFinishViewScript> ();
		if (!m_IsUpViewShow)
			_control.Show (true);
		_control.UpdateData (dic);
		
	}
	
	/// <summary>
	/// Shows the info panel, then looks up building id in the current manor; when no building
	/// matches, it returns before UpdateData.
	/// </summary>
	public void ShowBuildingInfo (int id, int houselid, int type)
	{
		GameObject BuildingInfoView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_BuildingInfoView);
		if (BuildingInfoView == null) {
			Debug.LogError ("can not find BuildingInfoView");
			return;
		}
		
		BuildingInfoView.transform.localPosition = new Vector3 (0f, 0f, -10f);
		NGUITools.SetActive (BuildingInfoView, true);
		PublicInfo1Script _ctrol = BuildingInfoView.GetComponent (typeof(PublicInfo1Script)) as PublicInfo1Script;
		Houses _houber = CommonData.GetManorsByID (CommonData.CurrentManorId).GetBuildingByID (id);
		if (_houber == null)
			return;
		_ctrol.UpdateData (_houber);
	}
	
	/// <summary>
	/// Calls Show before init(id, houselid) on the building upgrade window.
	/// </summary>
	public void ShowBuildingUp (int id, int houselid)
	{
		GameObject BuildingUp = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_BuildingUpView);
		if (BuildingUp == null) {
			Debug.LogError ("can not find BuildingUpView");
			return;
		}
		
		BuildingUp.transform.localPosition = new Vector3 (0f, 0f, -10f);
		BuildingUpViewScript _NowObj = BuildingUp.GetComponent (typeof(BuildingUpViewScript)) as BuildingUpViewScript;
		_NowObj.Show (true);
		_NowObj.init (id, houselid);
		
	}
	public void ShowGeneralRec ()
	{
		GameObject GeneralRec = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_GeneralRecView);
		if (GeneralRec == null) {
			Debug.LogError ("can not find GeneralRecView");
			return;
		}
		// The recommended-generals window sits at z -60, in front of the z -10 windows.
		GeneralRec.transform.localPosition = new Vector3 (0f, 0f, -60f);
		GeneralRecView _NowObj = GeneralRec.GetComponent (typeof(GeneralRecView)) as GeneralRecView;
		_NowObj.Show (true);
	}
	/// <summary>
	/// Activates the general info window at z -20 and fills it from the given dictionary.
	/// </summary>
	public void ShowGeneralInfo (Dictionary<string,object> txt)
	{
		GameObject GeneralInfoView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_GeneralInfo);
		if (GeneralInfoView == null) {
			Debug.LogError ("can not find GeneralInfoView");
			return;
		}
		GeneralInfoView.transform.localPosition = new Vector3 (0, 0, -20);
		NGUITools.SetActive (GeneralInfoView, true);
		GeneralInfoScript _scrpt = GeneralInfoView.GetComponent (typeof(GeneralInfoScript)) as GeneralInfoScript;
		_scrpt.UpdateData (txt);
	}
	
	/// <summary>
	/// Opens the recruit window and initializes it with the building id and houselid.
	/// </summary>
	public void ShowResources (int id, int houselid)
	{
		GameObject RecruiView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_RecruiView);
		if (RecruiView == null) {
			Debug.LogError ("can not find RecruiView");
			return;
		}
		RecruiView.transform.localPosition = new Vector3 (0, 0, -10);
		RecruiViewScript _cript = RecruiView.GetComponent (typeof(RecruiViewScript)) as RecruiViewScript;
		_cript.Show (true);
		_cript.init (id, houselid);
	}
	
	/// <summary>
	/// Reparents the chat popup to whichever panel is current. In battle it sits at (-380, -80)
	/// with the icon shown; in the main scene it sits at (-380, -175), with the icon shown only
	/// while viewing another player's city.
	/// </summary>
	public void ShowChatInfo (string txt)
	{
		GameObject ChatInfoView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_ChatInfoView);
		if (ChatInfoView == null) {
			Debug.LogError ("can not find ChatInfoView");
			return;
		}
		NGUITools.SetActive (ChatInfoView, true);
		PublicInfo2Script _PublicInfo2Script = ChatInfoView.GetComponent (typeof(PublicInfo2Script)) as PublicInfo2Script;
		
		if(ResourcesManager.currentMainPanelTransform == ResourcesManager.BattleScenePanelTransform)
		{
			ChatInfoView.gameObject.transform.parent = ResourcesManager.currentMainPanelTransform;
			ChatInfoView.transform.localPosition = new Vector3 (-380f, -80, 0f);
			_PublicInfo2Script.ShoIcon(true);
		}
		else
		{
			ChatInfoView.gameObject.transform.parent = ResourcesManager.MainScenePanelTransform;
			ChatInfoView.transform.localPosition = new Vector3 (-380f, -175f, 0f);
			if(!SceneGameController.isInOwnCity)
			{
				_PublicInfo2Script.ShoIcon(true);
			}
			else
			{
				_PublicInfo2Script.ShoIcon(false);
			}
		}
		_PublicInfo2Script.UpdateData (txt);
	}
	
	/// <summary>
	/// Activates the mail reader at z -15 and hands the mail id to SendSee.
	/// </summary>
	public void ShowSeeMailView (int id)
	{
		GameObject SeeMail = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_SeeMailView);
		if (SeeMail == null) {
			Debug.LogError ("can not find SeeMailView");
			return;
		}
		SeeMail.transform.localPosition = new Vector3 (0, 0, -15f);
		NGUITools.SetActive (SeeMail, true);
		SeeMailViewScript _cript = SeeMail.GetComponent (typeof(SeeMailViewScript)) as SeeMailViewScript;
		_cript.SendSee (id);
	}
	//显示兵营的部队
	public void ShowAramyInfo (int id)
	{
		GameObject Troop = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MyArmyView);
		if (Troop == null) {
			Debug.LogError ("can not find MyArmyView");
			return;
		}
		Troop.transform.localPosition = new Vector3 (0f, 0f, -10);
		TroopViewScript _cript = Troop.GetComponent (typeof(TroopViewScript)) as TroopViewScript;
		_cript.init (id);
		_cript.Show (true);
		
	}
	
	/// <summary>
	/// Opens the treasure window and passes the money, food, gold, item id and item count amounts
	/// to init.
	/// </summary>
	public void ShowTreasureView (int money, int food, int gold, int itemid, int itemnum)
	{
		GameObject TreasureView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_TreasureView);
		if (TreasureView == null) {
			Debug.LogError ("can not find TreasureView");
			return;
		}
		TreasureView.transform.localPosition = new Vector3 (0, 0, -15f);
		TreasureView _tre = TreasureView.GetComponent<TreasureView> ();
		_tre.Show (true);
		_tre.init (money, food, gold, itemid, itemnum);
	}
	
	/// <summary>
	/// Instantiates target as a child of this object with NGUITools.AddChild.
	/// </summary>
	public void AddChildOfMain (GameObject target)
	{
		NGUITools.AddChild (gameObject, target);
	}
	
	/// <summary>
	/// Stores type and id for RecvBattle, then requests battlefield info with troopsid 0 for the
	/// current manor.
	/// </summary>
	public void SendBattleInfo(WarType type,int id)
	{
		m_type = type;
		m_battleId = id;
		Dictionary<string, object> _dict = new Dictionary<string, object> ();
		_dict ["id"] = (int)id;
		_dict ["troopsid"] = (int)0;
		_dict ["type"] = (int)type;
		_dict ["manorid"] = (int)CommonData.CurrentManorId;
		SendOP (OpManager.OP_BATTLEFIELD_INFO, _dict);
	}
	
	public void ShowLotteryView ()
	{
		GameObject lotteryView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_LotteryView);
		if (lotteryView == null) {
			Debug.LogError ("can not find lottery");
			return;
		}
		lotteryView.transform.localPosition = new Vector3 (0f, 0f, -10f);
		NGUITools.SetActive (lotteryView, true);
	}
	
		//点击阅兵台
	public void LineUp ()
	{
		WarType waityType = WarType.WATTYPE_SELF;
		m_type = WarType.WATTYPE_SELF;
		int testBattleId = 0;
		m_battleId = 0;
		Dictionary<string, object> _battle = new Dictionary<string, object> ();
		_battle ["id"] = testBattleId;
		_battle ["troopsid"] = 0;
		_battle ["type"] = (int)waityType;
		_battle ["manorid"] = CommonData.CurrentManorId;
		
		SendOP (OpManager.OP_BATTLEFIELD_INFO, _battle, true);
		
	}
	
	/// <summary>
	/// Clears the scene time label.
	/// </summary>
	public void ClearSceneTimeLabel ()
	{
		Transform[] _results = this.SceneUIParent.GetComponentsInChildren<Transform> ();
		if (_results != null) {
			foreach (Transform _result in _results) {
				if (_result.gameObject != this.SceneUIParent) {
					UnityEngine.Object.Destroy (_result.gameObject);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns to own city on C lick handler.接收到返回按钮的事件
	/// </summary>
	/// <param name='target'>
	/// Target.
	/// </param>
	private void ReturnOwnCityOnCLickHandler (GameObject target)
	{//点击后执行的委托函数
		SceneGameController.GetInstance().ClearAllBuildingInfo();
		CommonData.CurrentScenePlayerID=CommonData.User.id;
		CommonData.CurrentVisibleManorId=CommonData.CurrentManorId;
		CommonData.CurrentSceneUserInfo=CommonData.User;
		
		
		
		Manors _manors = CommonData.GetManorsByID(CommonData.CurrentManorId);
		SceneGameController.GetInstance().ShowAllBuildings(_manors);
		SceneGameController.isInOwnCity=true;
		GameObject menPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
		//显示自己的
		MainMenuViewScript _menuControl = menPanel.GetComponent<MainMenuViewScript> ();
		
		_menuControl.ChangeToOwnCityMenu ();
		
		NGUITools.SetActive (go_ReturnOwnCityButton, false);
		NGUITools.SetActive (go_FirendButton, false);
		
		//格子层的大小
		GridStorage.GetInstance ().UpdateSize ();
		//----------摄像机移动到自己的城池
		CameraManager.ChangeCameraPositionByLookAtPos (new Vector3 ((DataManager.MaxBorder.x + DataManager.MinBorder.x) / 2, 0, (DataManager.MaxBorder.y + DataManager.MinBorder.y) / 2));
		
		SceneGameController.GetInstance ().UpdateManorsMessage ();
		
	}
	
	/// <summary>
	/// Called when another city is shown; ReturnOwnCityOnCLickHandler hides both buttons again.
	/// </summary>
	public void ShowReturnButton ()
	{//显示返回按钮
		NGUITools.SetActive (go_ReturnOwnCityButton, true);
		NGUITools.SetActive (go_FirendButton, true);
	}
	
	/// <summary>
	/// Creates the full beginner guide. Only when creation returns an object does it place it at z
	/// -30, hide the menu, start the guide controller and block touch.
	/// </summary>
	private void ShowGuide ()
	{
		InitBeginGuid();
		if(m_BinngersGuide != null)
		{
		 m_BinngersGuide.transform.localPosition = new Vector3 (0.0f, 0.0f, -30f);
		 HideMenu ();
		 NGUITools.SetActive (m_BinngersGuide, true);
		 BeginnersGuideController.GetInstance().Init();
			TouchControler.isTouchAble = false;
		}
	}
	
	/// <summary>
	/// Creates the floating arrow from go_guideMark the first time, then only moves it and updates
	/// its direction and label.
	/// </summary>
	public void ShowGuide(Vector3 position, GuideDirection direction, bool needLabel)
	{
		if (m_guide == null)
		{
			GameObject gobj=NGUITools.AddChild(this.gameObject, go_guideMark);
			m_guide = gobj.GetComponent<FloatingArrow>();
		}
		m_guide.transform.localPosition = position;
		m_guide.SetGuide(direction, needLabel);
	}
	
	/// <summary>
	/// Because a destroyed Unity object compares equal to null, the ShowGuide overload makes a new
	/// arrow once this destruction has taken effect.
	/// </summary>
	public void HideGuide()
	{
		if (m_guide != null)
		{
			UnityEngine.Object.Destroy(m_guide.gameObject);
		}
	}
	
	//隐藏番板
	public void HideFBView(){
		FBViewScript.GetInstance().Show(false);
	}
	
	/// <summary>
	/// Clears the task-finish flag and shows a level-up panel that was held back while the task
	/// panel was up. For example, a task reply followed by a level-up reply shows the task panel
	/// first, and closing it reveals the level-up panel.
	/// </summary>
	public void TaskFinishViewCloseHandler ()
	{
		m_IsTaskViewShow = false;

		if (m_IsUpViewShow) {
			
			GameObject _upObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_UpView);
			if (_upObj != null) {
				UpViewScript _control = _upObj.GetComponent<UpViewScript> ();
				if (_control != null)
					_control.Show (true);
			}
		}
	}
	
	/// <summary>
	/// Mirror of TaskFinishViewCloseHandler: clears the level-up flag and shows a task-finish panel
	/// that was held back.
	/// </summary>
	public void UpViewCloseHandler ()
	{
		m_IsUpViewShow = false;

		if (m_IsTaskViewShow) {
			
			GameObject _upObj = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_TaskFinishView);
			if (_upObj != null) {
				TaskFinishViewScript _control = _upObj.GetComponent<TaskFinishViewScript> ();
				if (_control != null)
					_control.Show (true);
			}
		}
	}
	
	/// <summary>
	/// Handles both phases of the speed-up. A first-phase reply shows the price from "price" in a
	/// confirm window, and after the user accepts, the confirm reply refreshes building
	/// m_SpeedUpID. For example, a price of 20 appears in the localized text 2000510. A nonzero ret
	/// does nothing beyond closing the waiting view.
	/// </summary>
	private void SpeedUpResultHandler (int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close ();
		int ret = (int)msg ["ret"];
		if (ret == 0) {
			if (m_IsSpeedUpComfrim) {
				SceneGameController.GetInstance ().UpdateBuildingInfo (m_SpeedUpID);
			} else {
				int _price = GetSafeIntValue(msg,"price");
				string box_msg = string.Format (LanguageManager.GetInstance ().Get (2000510), _price);
				ConfigWindow.Show (box_msg, _price, SpeedUpSelectHandler);
				TouchControler.isTouchAble = false;
				if(BeginnersGuideController.GetInstance()!=null && BeginnersGuideController.GetInstance().b_isGuide)
				{
					BeginnersGuideController.GetInstance().HideMarsk(false);
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the confirm request (confirm 1) with the stored id and type only when the user
	/// accepts. During the beginner guide, touch is blocked again after the accept or cancel.
	/// </summary>
	private void SpeedUpSelectHandler (bool select)
	{
		TouchControler.isTouchAble = true;
		if (select) {
			m_IsSpeedUpComfrim = true;
			Dictionary<string, object> _build = new Dictionary<string, object> ();
			_build ["confirm"] = 1;
			_build ["buildingid"] = m_SpeedUpID;
			_build ["type"] = m_SpeedUpType;
			SendOP (OpManager.OP_MANORS_BUILDING_SPEEDUP, _build, true);
		}
		if(BeginnersGuideController.GetInstance()!=null && BeginnersGuideController.GetInstance().b_isGuide)
		{
			TouchControler.isTouchAble = false;
		}
	}
	
	/***********************************************************************/	
	public void JudgeBeginnerGuide()
	{
		if(CommonData.User.isteached!= n_FinishedGuide)
		{
			GameObject _menPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
			MainMenuViewScript _menuControl = null;
			if(_menPanel!=null)
			{
				_menuControl = _menPanel.GetComponent<MainMenuViewScript> ();
			}
			if(CommonData.User.isteached < 11)
			{
				ShowGuide ();
			}
			else if (CommonData.User.isteached == 11 && CommonData.GetCurrentManor().lev>5)
			{
				StartKeyStepTwo();
			}
			else if(CommonData.User.isteached == 12 &&  CommonData.GetCurrentManor().lev >7)
			{
				StartKeyStepThree();
			}
			else
			{
				if(m_BinngersGuide!=null)
				{
					NGUITools.SetActive (m_BinngersGuide, false);
				}
				ShowActivityView();
			}
		}
		else
		{
			m_BinngersGuide = null;
			ShowActivityView();
		}
	}
	
	/// <summary>
	/// Closes the waiting view and points a labelled guide arrow left from (-340, -150, 0).
	/// </summary>
	public void ShowGuideAtFirst()
	{
		WaitingView.Close();
		ShowGuide(new Vector3(-340,-150,0),GuideDirection.Left,true);
	}
	
	/// <summary>
	/// Creates the guide under this transform and moves it to z -30; the result may be null, which
	/// ShowGuide checks.
	/// </summary>
	public void InitBeginGuid()
	{
		m_BinngersGuide = BeginnersGuideController.CreateBeginnersGuide(this.gameObject.transform);
		if(m_BinngersGuide!=null)
		{
			m_BinngersGuide.transform.localPosition = new Vector3 (0.0f, 0.0f, -30f);
		}
	}
	
	/// <summary>
	/// Creates the guide object first when GetInstance returns null, then starts key step two on
	/// the controller.
	/// </summary>
	public void StartKeyStepTwo()
	{
		if(BeginnersGuideController.GetInstance()==null)
		{
			InitBeginGuid();
		}
		BeginnersGuideController.GetInstance().StartKeyStepTwo();
	}
	
	/// <summary>
	/// Same as StartKeyStepTwo, but for key step three.
	/// </summary>
	public void StartKeyStepThree()
	{
		if(BeginnersGuideController.GetInstance()==null)
		{
			InitBeginGuid();
		}
		BeginnersGuideController.GetInstance().StartKeyStepThree();
	}
	
	/// <summary>
	/// The friend button reuses the secondary menu handler's Friend branch, including its
	/// touch-blocking tail.
	/// </summary>
	private void FriendButtonOnCLickHandler( GameObject target )
	{
		MM_MenuItemOnClickHandler(MainMenuButtonType.Friend);
	}
	
	/// <summary>
	/// 显示一键收货菜单选项
	/// </summary>
	public void ShowGainAllButton()
	{
		GameObject go_menPanel = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_MainMenuView);
		if(go_menPanel!=null)
		{
			MainMenuViewScript script_menPanel = go_menPanel.GetComponent<MainMenuViewScript> ();
			if(script_menPanel!=null)
			{
				script_menPanel.ShowGainAllButton();
			}
		}
	}
	
	/// <summary>
	/// Downloads the background file at m_resourcePath from a fixed host and saves it under the
	/// same relative path in persistent data. A failed download leaves the saved record alone, so
	/// the next Start compares versions again.
	/// </summary>
	IEnumerator DownloadLoadingBackground()
	{
		WWW www = new WWW("http://203.0.113.22/"+m_resourcePath);
		// Suspends the coroutine until the WWW request has finished.
		yield return www;
		if (www.error == null)  
		{  
			try{
				// Removing name + ".unity3d" leaves the folder: path "bg/loading.unity3d" with
				// name "loading" gives "<persistent>bg/".
				string path = (TxtHelper.GetPersistentDataPath()+m_resourcePath).Replace(m_resourceName+".unity3d",string.Empty);
				if(!Directory.Exists(path))
				{
					Directory.CreateDirectory(path);
				}
				File.WriteAllBytes(TxtHelper.GetPersistentDataPath()+m_resourcePath, www.bytes);
				
				Dictionary<string,object> data = new Dictionary<string,object>();
				data["name"] = m_resourceName;
				data["path"] = m_resourcePath;
				// Saving the new version makes the next Start's comparison equal, so the same
				// background isn't downloaded twice.
				data["version"] = CommonData.backgroundVersion;
				TxtHelper.WriteToFile(TxtHelper.GetPersistentDataPath()+TxtHelper.LoadingBackgroundPath,
					Json.Serialize(data));
			}catch (Exception e){
				// File-system errors are logged as warnings with the path, and the coroutine then
				// ends.
				Debug.LogWarning(m_resourcePath+"   "+e.Message);
			}
		}
	}
	
}
