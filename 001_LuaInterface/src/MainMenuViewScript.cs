/*
 * Drives the main-screen header: name, head icon, level, experience, token, money, food and gold
 * readouts, plus the charge, token-buy and system-message ticker widgets. LGAwake binds four
 * server replies, and Start wires the click handlers, records the ticker's rest position, fills
 * the readouts and toggles buttons by VIP level and VersionDefine flags. m_IsOwnCity switches
 * between the player's own city and a visited one: ChangeToOtherCityMenu hides buttons and
 * resources and requests the visited user's info, and ChangeToOwnCityMenu restores them. Buying
 * tokens is a two-step exchange with the server, and system notices queue in
 * CommonData.SystemMessageList and scroll one at a time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuViewScript : DNMonoBehaviour {
	public MainMenuButtonsController MainMenuButtons;
	public UILabel lab_name;
	public UILabel lab_level;
	public UILabel lab_vipLevel;
	public UILabel lab_exp;
	public UILabel lab_population;
	public UILabel lab_tokenNumber;
	public UILabel lab_moneyNumber;
	public UILabel lab_foodNumber;
	public UILabel lab_goldNumber;
	public UILabel lab_systemMessage;	//youxi
	public UISprite spr_headIcon;
	public UISlider slider_exp;
	public UISlider slider_tokennum;
	public GameObject go_buttons;
	public GameObject go_resources;
	public GameObject go_chargeButton;	//youxi
	public GameObject go_addToken;		//youxi
	public GameObject go_MonarchButton;
	public GameObject go_SystemMessage; //youxi
	public GameObject pre_ConfigWindow; //youxi
	/// <summary>
	/// Base ticker duration in seconds, scaled by message width in ShowSystemMessage: a
	/// 600-unit-wide message with the default 8 takes (600/600+1)*8 = 16 seconds.
	/// </summary>
	public float f_messageTime = 8.0f;	//youxi
	public GameObject go_Food;			//youxi
	public GameObject go_Money;			//youxi
	public GameObject go_Exp;			//youxi

	/// <summary>
	/// Token-purchase confirmation window, created from pre_ConfigWindow on the first confirm-0
	/// reply and reused afterwards.
	/// </summary>
	private GameObject configWindow; 	//youxi
	/// <summary>
	/// Player id of the visited city, used by the monarch button while m_IsOwnCity is false.
	/// </summary>
	private int m_TargetPlayerID;
	/// <summary>
	/// Ticker label's resting local position; each message scrolls left from here, and the label is
	/// put back here when it finishes.
	/// </summary>
	private Vector3 m_messageLabelStartPos;//youxi
	/// <summary>
	/// True while a message is scrolling, so newly arrived notices only queue instead of starting a
	/// second tween.
	/// </summary>
	private bool m_ShowingSystemMessage;//youxi
	/// <summary>
	/// Decides whether UpdateData refreshes the readouts and which player id the monarch button
	/// shows.
	/// </summary>
	private bool m_IsOwnCity = true;

	public override void LGAwake()
	{	

		// Replies bound here: token purchase results, visited user info, the charge-order reply,
		// and pushed system notices.
		Bind ( OpManager.OP_WAR_AMOUNT_BUY						, RecvBuyResultHandler				);
		Bind ( OpManager.OP_USER_INFO							, DealUserInfoPackager				);
		Bind ( OpManager.OP_SHOP_BUY_FOR_SELMELIN					, DealDKBuyPackager					);
		Bind ( OpManager.OP_SYSTEMMESSAGE						, DealSystemMessagePackager			);

	}


	void Start ()
	{
		UIEventListener.Get ( go_MonarchButton	).onClick = MonarchButtonOnClickHandler;
		UIEventListener.Get ( go_chargeButton 	).onClick = ChongZhiBtnOnClickHandler;
		UIEventListener.Get ( go_addToken		).onClick = JunLinBuyOnClickHandler;
		UIEventListener.Get ( go_Money			).onClick = MoneyOnClickHandler;
		UIEventListener.Get ( go_Food			).onClick = FoodOnClickHandler;
		UIEventListener.Get ( go_Exp			).onClick = ExpOnClickHandler;
		// HideSystemMessage and each new scroll rely on this position, so it is captured before
		// the first refresh.
		m_messageLabelStartPos 					= lab_systemMessage.transform.localPosition;
		UpdateData ();

		// The GainAll button is shown only above VIP level 0; ShowGainAllButton can still show it
		// later regardless of VIP.
		if(CommonData.User.vipLev > 0)
		{
			MainMenuButton vipButton = MainMenuButtons.GetButtonByType(MainMenuButtonType.GainAll);
	        if(vipButton != null)
	        {
	            NGUITools.SetActive( vipButton.gameObject,true );
	        }
		}
		else {
            MainMenuButton vipButton = MainMenuButtons.GetButtonByType(MainMenuButtonType.GainAll);
	        if(vipButton != null)
	        {
	            NGUITools.SetActive( vipButton.gameObject,false );
	        }
        }

		// The flags are tested in this order and the first true one wins: BeND91 and BeUC hide the
		// CompleData button, while BeDK and all other builds show it with different localized
		// labels.
		if(VersionDefine.BeND91)
		{
			MainMenuButton comPleData = MainMenuButtons.GetButtonByType(MainMenuButtonType.CompleData);
			if(comPleData != null)
			{
				NGUITools.SetActive( comPleData.gameObject,false );
			}
		}
		else if(VersionDefine.BeUC)
		{
			MainMenuButton comPleData = MainMenuButtons.GetButtonByType(MainMenuButtonType.CompleData);
			if(comPleData != null)
			{
				NGUITools.SetActive( comPleData.gameObject,false );
			}
		}
		else if(VersionDefine.BeDK)
		{
			MainMenuButton comPleData = MainMenuButtons.GetButtonByType(MainMenuButtonType.CompleData);
			if(comPleData != null)
			{
				NGUITools.SetActive(comPleData.gameObject,true);
				comPleData.lab_buttonName.text = LanguageManager.GetInstance().Get(2000632);
			}
		}
		else
		{
			MainMenuButton comPleData = MainMenuButtons.GetButtonByType(MainMenuButtonType.CompleData);
			if(comPleData != null)
			{
				NGUITools.SetActive( comPleData.gameObject,true );
				comPleData.lab_buttonName.text = LanguageManager.GetInstance().Get(2000624);
			}
		}
	}

	public void UpdateData()
	{
		// While visiting another city nothing here runs, so the header keeps the visited player's
		// name and icon.
		if(m_IsOwnCity)
		{
			lab_name.text = CommonData.User.name;
			Manors myManor = CommonData.GetCurrentManor();

			// Experience is measured within the current level band: lastlevexp 100, levexp 150 and
			// nextlevexp 300 give 50/200, shown as 25% with the slider at 0.25.
			int dentaExp = myManor.nextlevexp - myManor.lastlevexp;
			int exp = myManor.levexp - myManor.lastlevexp;
			spr_headIcon.spriteName = CommonData.User.picid.ToString();

			// A negative band width is displayed as 100%.
			if(dentaExp <0 ){
				lab_exp.text = "100%";
			}else {
				lab_exp.text = (int)((float)exp/(float)dentaExp * 100) + "%";
			}
			slider_exp.sliderValue = (float)exp/(float)dentaExp;

			lab_population.text = myManor.pop.ToString() + "/" + myManor.popmax.ToString();
			lab_level.text = "Lv."+ myManor.lev.ToString();
			lab_vipLevel.text = CommonData.User.vipLev.ToString();
			
			NGUITools.SetActive( lab_exp.gameObject,true);
			NGUITools.SetActive(lab_level.gameObject,true);
			NGUITools.SetActive(lab_tokenNumber.gameObject,true);
			
			lab_tokenNumber.text = CommonData.User.prosurplus.ToString();
			// The token slider treats 50 as full: prosurplus 25 sets it to 0.5.
			slider_tokennum.sliderValue = CommonData.User.prosurplus/50.0f;

			// Amounts above 10000 are divided by 10000 and given a localized suffix; exactly 10000
			// still shows the plain number. Food follows the same rule.
			if(myManor.gold > 10000)
			{
				lab_moneyNumber.text = (myManor.gold/10000).ToString() + LanguageManager.GetInstance().Get(2000637);
			}
			else
			{
				lab_moneyNumber.text = myManor.gold.ToString();
			}

			if(myManor.food > 10000)
			{
				lab_foodNumber.text = (myManor.food/10000).ToString() + LanguageManager.GetInstance().Get(2000637);
			}
			else
			{
				lab_foodNumber.text = myManor.food.ToString();
			}

			lab_goldNumber.text = CommonData.User.emoney.ToString();
		}
	}

	public void ChangeNetState(bool state)
	{
	}

	//城主信息按钮 刷新city owner
	void MonarchButtonOnClickHandler(GameObject target)
	{
		GameObject go = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MonarchInfoView);
		if (null == go) {
			Debug.LogError ("can not find WindowType_MonarchInfoView");
			return;		
		}
		
		// The window is pulled to z -10; GetMainSceneWindowObject resets position only when
		// reparenting, so this value persists on reuse.
		go.transform.localPosition = new Vector3(0, 0, -10);
		MonarchInfoViewScript script = go.GetComponent<MonarchInfoViewScript> ();
		if (null != script) {
			// Own city shows the current user; otherwise the player recorded by
			// ChangeToOtherCityMenu.
			if (m_IsOwnCity) {
                script.init(CommonData.User.id);
			}
			else {
			   	script.init(m_TargetPlayerID);
			}
			
			// Scene touch is turned off only when the info script was found on the window.
			TouchControler.isTouchAble = false;
		}
	}

	//点击’充值‘按钮 -- 正文
	public void ChongZhiBtnOnClickHandler(GameObject target)
	{
		MainControll.GetInstance().HideGuide();

        try
        {
            if (VersionDefine.BeND91)
            {
                Dictionary<string, object> sendData = new Dictionary<string, object>();
                sendData["index"] = 0;
                SendOP(OpManager.OP_SHOP_BUY_FOR_SELMELIN, sendData, true);
            }
			else if(VersionDefine.BeUC)
			{
				ConfigWindow.Show(string.Empty,LanguageManager.GetInstance().Get(2000633),ConfigShop);
			}
			else if(VersionDefine.BeDK)
			{
				Dictionary<string, object> sendData = new Dictionary<string, object>();
				sendData["index"] = 0;//**  确认 （可选 默认是0 0去支付 （1 二次确认  确认为1)
				SendOP(OpManager.OP_SHOP_BUY_FOR_SELMELIN, sendData, true);
			}
			else if(VersionDefine.BeNDUOVersion)
			{	
				//** 渠道订单号生成规则
				//**001 (渠道标识)XXX（服务器号）XXXXXXXXXX（账号）XXXXXXXXXX（下单时间UTC时间戳）
				GameObject go = GameObject.Find ("_Helper");
				// The result component is attached only if a _Helper object exists; payment
				// proceeds either way.
				if (null != go)
				{
					go.AddComponent<NDUOChargeResult> ();
				}
				string strchanneltype = "001";
				// Fields are joined without separators: server 7 and account 42 give
				// 0010070000000042 followed by the timestamp digits.
				string strserverid = CommonData.currentIpInfo.serverID.ToString("000");
				string straccountid = CommonData.User.accountID.ToString("0000000000");
				long llidtime = 0;
				// Converting the epoch to local time and subtracting it from local Now yields
				// whole seconds since the Unix epoch.
				System.DateTime dt1970 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
				llidtime = (long)(System.DateTime.Now - dt1970).TotalSeconds;
				string stridtime = llidtime.ToString();
				string strorderid = strchanneltype + strserverid +straccountid +stridtime;
				Debug.Log(strorderid);

				//**调用 SDK 充值接口
				AndroidJavaClass player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
				AndroidJavaObject obj = player.GetStatic<AndroidJavaObject>("currentActivity");
				obj.Call ("PayMoney",new object[]{strorderid});

			}
        }
        catch(System.Exception)
        {
        }

	}

	//渠道流量点点 'UC' 关于充值的提示框
	void ConfigShop(bool bselect)
	{
		if(bselect)
		{
			string strchanneltype = "000";
			strchanneltype = "003";
			string strserverid = (CommonData.currentIpInfo.serverID%1000).ToString("000");
			string straccountid = CommonData.User.accountID.ToString("0000000000");
			long llidtime = 0;
			System.DateTime dt1970 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
			llidtime = (long)(System.DateTime.Now - dt1970).TotalSeconds;
			string stridtime = llidtime.ToString();
			int serverId     = CommonData.currentIpInfo.serverID / 1000;
			string strorderid = strchanneltype + "," + strserverid +"," +straccountid+"," + CommonData.User.rmbToGold ;
			SDK.UCSDK.pay(false, 0f, serverId, CommonData.Login.userId, CommonData.User.name, CommonData.GetCurrentManor().lev.ToString(), strorderid);
		}
	}

	//点击 ’军令‘ 按钮
	void JunLinBuyOnClickHandler(GameObject target)
	{
		MainControll.GetInstance().HideGuide();
		Dictionary<string, object> sendData = new Dictionary<string, object> ();
		sendData ["confirm"] = 0;
		sendData ["type"] = 0;
		SendOP (OpManager.OP_WAR_AMOUNT_BUY, sendData);
	}

	private void RecvBuyResultHandler(int receiveOP, Dictionary<string, object> msg)
	{
		// Only ret 0 replies act. Confirm 0 shows the price dialog; any other confirm value, as
		// sent back after ConfirmOnClickHandler, shows localized text 1000165.
		if( (int)msg["ret"] == 0 )
		{
			int confirm = GetSafeIntValue (msg, "confirm");
			if( 0 == confirm )
			{
				//ConfigWindow hasn't been init
				if( null == configWindow ) 
				{
					// Created once and kept, so later purchases reuse the same window and its
					// handler.
					configWindow = NGUITools.AddChild (gameObject, pre_ConfigWindow);
					configWindow.transform.localPosition = new Vector3 (0.0f, 0.0f, -10.0f);
				}

				ShopConfigWindowScript scp = configWindow.GetComponent<ShopConfigWindowScript>();

				// Assigned only when empty, so reusing the window never stacks or replaces the
				// handler.
				if( null == scp.OnSelectOKHandler )
				{
					scp.OnSelectOKHandler = ConfirmOnClickHandler;
				}

				int count = GetSafeIntValue (msg,"count");
				int cost = GetSafeIntValue (msg,"price");

				// The localized title receives cost as its first argument and count as its second.
				scp.lab_Title.text = string.Format(LanguageManager.GetInstance().Get(1000324), cost, count);

				scp.lab_Count.text = count.ToString();
				scp.lab_Cost.text = cost.ToString ();
				// Input is disabled so the server-given count cannot be edited.
				scp.go_Input.GetComponent<UIInput>().enabled = false;
				scp.InputEnable(false);

				scp.spr_Icon.spriteName = SpriteName.ShopConfig_InGoldIcon;

				scp.Show (true);
			}
			else
			{
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000165));							
			}
		}
	}

	//兑换“军令”
	private void ConfirmOnClickHandler( int count )
	{
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData["confirm"] = 1;
		sendData["type"] = 0;
		SendOP(OpManager.OP_WAR_AMOUNT_BUY, sendData);

		configWindow.GetComponent<ShopConfigWindowScript>().Show(false);	
	}

	/// 切换到其他城，进入到其他城的菜单模式
	public void ChangeToOtherCityMenu(int id, string name, int picID)
	{
		NGUITools.SetActive( go_buttons,false);
		NGUITools.SetActive( go_resources,false);
		
		//请求信息
		Dictionary<string, object> sendData = new Dictionary<string, object>();
		sendData["id"] = id;
		SendOP(OpManager.OP_USER_INFO, sendData);
	
		m_TargetPlayerID = id;

		m_IsOwnCity = false;
		lab_name.text = name;
		spr_headIcon.spriteName = UserInfo.GetHeadNameByPicId(picID);

		CommonData.CurrentScenePlayerID = id;
	}
	
	/// <summary>
	/// On ret 0, shows the visited user's VIP level, fills the experience slider, and hides the
	/// exp, level and token labels. It stores the info in CommonData.CurrentSceneUserInfo and shows
	/// or hides the main city's master icon. A nonzero ret changes nothing.
	/// </summary>
	void DealUserInfoPackager(int receiveOP,Dictionary<string,object> msg)
	{
		if((int)msg["ret"]==0)
		{
			UserInfo userInfo = new UserInfo();
			userInfo.LoadFromJson(msg);
			lab_vipLevel.text = userInfo.vipLev.ToString();
			//在其他城的时候不显示自己的资源
			slider_exp.sliderValue = 1;
			NGUITools.SetActive( lab_exp.gameObject,false);
			NGUITools.SetActive(lab_level.gameObject,false);
			NGUITools.SetActive(lab_tokenNumber.gameObject,false);
		
			CommonData.CurrentSceneUserInfo = userInfo;

			if (null != userInfo.master) {
				DragObject building = DataManager.GetBuildingByType(BuildingType.MainCity);
				if (null != building) {
					building.ShowMasterIcon(userInfo.master);
				}
            }
            else {
                DragObject building = DataManager.GetBuildingByType(BuildingType.MainCity);
                if (null != building) {
                    building.HideMasterIcon();
                }
            }
		}
	}


	//切换到自己的城，进入自己城的菜单模式
	public void ChangeToOwnCityMenu()
	{
		NGUITools.SetActive(go_buttons,true);
		NGUITools.SetActive(go_resources,true);
		m_IsOwnCity = true;

		UpdateData();
	}

	//城外开启一键收资源按钮
	public void ShowGainAllButton()
	{
		MainMenuButton goldButton = MainMenuButtons.GetButtonByType(MainMenuButtonType.GainAll);
		if(goldButton != null)
		{
			NGUITools.SetActive (goldButton.gameObject, true);
		}
	}
	/// <summary>
	/// 点击充值按钮：调用服务器产生订单向sdk发送信息
	/// </summary>
	/// <param name="receiveOP">Receive op.--- OP_SHOP_BUY_FOR_SELMELIN</param>
	/// <param name="msg">Message.</param>
	void DealDKBuyPackager(int receiveOP,Dictionary<string,object> msg)
	{
		WaitingView.Close ();

		if((int)msg["ret"]==0)
		{
			string strchanneltype = "005";
			string strserverid = (CommonData.currentIpInfo.serverID%1000).ToString("000");
			string straccountid = CommonData.User.accountID.ToString("0000000000");
			long llidtime = 0;
			System.DateTime dt1970 = System.TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
			llidtime = (long)(System.DateTime.Now - dt1970).TotalSeconds;
			string stridtime = llidtime.ToString();
			string strorderid = strchanneltype + "," + strserverid +"," +straccountid+"," + CommonData.User.rmbToGold ;

			if(msg.ContainsKey("rechargeid")){
				AndroidSDK.DKRecharge(CommonData.User.rmbToGold,LanguageManager.GetInstance().Get(2000634),GetSafeStringValue(msg,"rechargeid"),0,strorderid);
			}
			else
			{
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000635));
			}
		}
	}
	
	/// <summary>
	/// 显示系统消息
	/// </summary>
	public void ShowSystemMessage()
	{

		// Always displays the head of the queue; that entry is removed only when its scroll
		// completes, in HideSystemMessage.
		string message = string.Empty;

		if(CommonData.SystemMessageList.Count > 0)
		{
			message = CommonData.SystemMessageList[0];
			NGUITools.SetActive(go_SystemMessage,true);
		}
		else 
		{
			NGUITools.SetActive(go_SystemMessage,false);
			return;
		}
	
		
		lab_systemMessage.text = message;
		

		// Distance is message width plus 600, and duration grows with it: width 300 and
		// f_messageTime 8 move the label 900 units left over (300/600+1)*8 = 12 seconds.
		float fMessageLenth = lab_systemMessage.relativeSize.x * lab_systemMessage.transform.localScale.x;
		Vector3 StopPos = m_messageLabelStartPos;
		StopPos.x -= fMessageLenth + 600;
		
		float fDuration = ((fMessageLenth)/600 + 1 ) * f_messageTime;
		// On completion iTween calls HideSystemMessage by name on this gameObject.
		Hashtable ht_arg = iTween.Hash("position",StopPos,"islocal",true,"easetype",iTween.EaseType.linear,"time",fDuration,"oncomplete","HideSystemMessage","oncompletetarget",gameObject);
		iTween.MoveTo(lab_systemMessage.gameObject,ht_arg);
		m_ShowingSystemMessage = true;

		
	}
	/// <summary>
	/// 隐藏系统消息
	/// </summary>
	void HideSystemMessage()
	{
		// Drops the message just shown, resets the label, and chains to the next entry, so notices
		// appear strictly in arrival order.
		CommonData.SystemMessageList.RemoveAt(0);
		m_ShowingSystemMessage = false;

		lab_systemMessage.transform.localPosition = m_messageLabelStartPos;
		if(CommonData.SystemMessageList.Count > 0)
		{
			ShowSystemMessage();
		}
		else{
			NGUITools.SetActive(go_SystemMessage,false);
		}



	}
	//收到系统消息
	void DealSystemMessagePackager(int receiveOP,Dictionary<string,object> msg)
	{
	
		// Queued first; a scroll starts only when none is running, otherwise the running chain
		// reaches it later.
		CommonData.SystemMessageList.Add(GetSafeStringValue (msg,"noticebody"));
		

		if(!m_ShowingSystemMessage)
		{
			ShowSystemMessage();
		}

		


	}
	
	/// <summary>
	/// 材料飘字
	/// </summary>
	/// <param name="target">Target.</param>
	void MoneyOnClickHandler(GameObject target)
	{
		// Floating text with the current amount at a fixed offset near the money readout.
		ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000464)+CommonData.GetCurrentManor().gold,new Vector3(40,230,0));
	
	}
	/// <summary>
	/// 食物飘字
	/// </summary>
	/// <param name="target">Target.</param>
	void FoodOnClickHandler(GameObject target)
	{
		ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000466)+CommonData.GetCurrentManor().food,new Vector3(140,230,0));
	}
	/// <summary>
	/// 经验飘字
	/// </summary>
	/// <param name="target">Target.</param>
	void ExpOnClickHandler(GameObject target)
	{
		// Uses the same level-band numbers as UpdateData but shows raw exp/band, here 50/200 for
		// the earlier example, even while visiting.
		Manors myManor = CommonData.GetCurrentManor();
		int dentaExp = myManor.nextlevexp - myManor.lastlevexp;
		int exp = myManor.levexp - myManor.lastlevexp;

		ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000638) + exp + "/" + dentaExp,new Vector3(-20,245, 0));

	}

}
