/*
 * Drives the arena window, which has three tabs: a grid of arena opponents, a paged leaderboard
 * and a list of battle reports. The tab controller calls Switch, which shows the right panels and
 * sends requests through SendOP. The replies come back to the handlers bound in LGAwake, which
 * fill the list items. Shared fields link the steps. _nowPage, _nowTopNum and _isLock drive
 * leaderboard paging. _sendMessageType tells the arena reply whether to follow up with a second
 * request. m_currentSelectArenaData and m_currentType carry a chosen opponent into the battle
 * reply. canRefresh and nextRefreshTime feed the countdown redrawn in Update.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ArenaViewScript : DNWindow {
	public GameObject Cancel;
	
	public GameObject go_Pms;
	/// <summary>
	/// Filled lazily by the Pms property, which also wires Switch as the tab click callback.
	/// </summary>
	TapButtonsController m_Pms;
	public GameObject ArenaList;
	public GameObject ArenaItem;

	public GameObject RefreshButton;
	public GameObject TopView;
	public GameObject TopList;
	public GameObject TopItem;

	public GameObject go_ReportView;
	public GameObject go_ReportList;
	public GameObject go_ReportItem;

	public GameObject go_UserInfo;
	/// <summary>
	/// Labels read by index in SetUserInfo: rank, prestige, wins, losses, then remaining attempts,
	/// so at least five entries are needed.
	/// </summary>
	public List<GameObject> m_goUserInfoList;
	List<UILabel> m_lblUserInfoList = new List<UILabel>();

	/// <summary>
	/// Set by btnBattleOnClick or BuZhenBtnOnClickHander before the battlefield request; RecvBattle
	/// reads it to pick the rival id and battle type.
	/// </summary>
	WarType m_currentType;
	/// <summary>
	/// Opponent item objects; the player at index i of an arena reply goes into item i - 1, because
	/// index 0 is the user's own entry.
	/// </summary>
	ArrayList _arenaList;
	/// <summary>
	/// Leaderboard item objects; it grows page by page through AddListView and is replaced when
	/// page 1 is reloaded.
	/// </summary>
	ArrayList _topList = new ArrayList();
	ArrayList m_reportList;
	/// <summary>
	/// Layout template for leaderboard rows; rankServerRetHandler adds a "num" key telling how many
	/// rows to append.
	/// </summary>
	Dictionary<string,int>	_listData = new Dictionary<string, int>();
	/// <summary>
	/// Layout template for report rows; "row" is overwritten with the report count on each report
	/// reply.
	/// </summary>
	Dictionary<string,int> m_reportListData = new Dictionary<string, int>();
	/// <summary>
	/// Total leaderboard players received so far across all loaded pages.
	/// </summary>
	int _nowTopNum = 0;
	/// <summary>
	/// Next leaderboard page to request, starting at 1; it advances only when a reply with players
	/// arrives.
	/// </summary>
	int _nowPage = 1;

	UIPanel _topPanel;
	/// <summary>
	/// True while a leaderboard page request is outstanding, so repeated drag events do not send
	/// duplicates; cleared only by a reply containing "players".
	/// </summary>
	bool _isLock;
	Vector3 m_origTopListPos;

	DateTime _nextTime;
	int _leftTimes;
	int _totalTimes;
	/// <summary>
	/// Type of the last arena info request, which decides whether DealArenaInfoPackage renders the
	/// reply or re-requests.
	/// </summary>
	ArenaInfoType _sendMessageType;

	/// <summary>
	/// Every entry of the last arena reply, the user's own entry included; ChallengeFinish counts
	/// beChallenged flags here.
	/// </summary>
	List<ArenaData> list_ArenaData = new List<ArenaData>();
	public TapButtonsController Pms
	{
		get 
		{
			if(m_Pms == null)
			{
				m_Pms = go_Pms.GetComponent<TapButtonsController>();
				m_Pms.TapButtonsOnClick = Switch;
			}
			return m_Pms;
		}
	}

	public override void LGAwake()
	{
		UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
		UIEventListener.Get(RefreshButton).onClick = RefreshButtonOnClickHandler;

		Bind(OpManager.OP_WAR_OBJ, LockagainBattle);
		Bind(OpManager.OP_BATTLEFIELD_INFO,RecvBattle);
		Dictionary<string, int> param_ArenaList = new Dictionary<string, int>();
		param_ArenaList["row"] = 3;
		param_ArenaList["cols"] = 2;
		param_ArenaList["width"] = 440;
		param_ArenaList["height"] = 125;
		// Opponent grid of 3 rows by 2 columns with 440 by 125 cells, built once here before any
		// reply can fill it.
		_arenaList = PublicViewCreate.CreateListView(param_ArenaList,ArenaList,ArenaItem);

		_listData["row"] = 0;
		_listData["cols"] = 1;
		_listData["width"] = 0;
		_listData["height"] = 125;
		_listData["direction"] = 0;

		m_reportListData["row"] = 0;
		m_reportListData["cols"] = 1;
		m_reportListData["width"] = 0;
		m_reportListData["height"] = 125;
		m_reportListData["direction"] = 0;
		Bind(OpManager.OP_ARENA_INFO,DealArenaInfoPackage);
		Bind(OpManager.OP_RANK_USER,rankServerRetHandler);
		Bind(OpManager.OP_FRIEND_ADD, AddSerResultHandler);
		Bind(OpManager.OP_ARENA_REPORT, DealAernaReportPackage);
		Bind(OpManager.OP_MANORS_PLAYER_MANORSID, RecvManorsID);
		Bind(OpManager.OP_WAR_AMOUNT_BUY, RecvBuyResultHandler);

		// 用户的排名、威望、胜败数
		foreach(GameObject item in m_goUserInfoList)
		{
			m_lblUserInfoList.Add(item.GetComponent<UILabel>());
		}
	}

	/// <summary>
	/// Records the leaderboard's starting position so a page 1 reload can spring the list back to
	/// the top.
	/// </summary>
	void Start()
	{
		UIDraggablePanel draggPanel = TopList.GetComponent<UIDraggablePanel>();
		draggPanel.onDragHandler += DragHandler;
		_topPanel = TopList.GetComponent<UIPanel>();
		m_origTopListPos = TopList.transform.localPosition;
	}

	/// <summary>
	/// Runs the refresh cooldown countdown on a clock shifted by CommonData.TimeOffset, and
	/// re-enables the refresh button once the deadline passes.
	/// </summary>
	void Update ()
	{
		if(!canRefresh)
		{
			if(nextRefreshTime.CompareTo(DateTime.Now.Add(CommonData.TimeOffset)) < 0)
			{
				canRefresh = true;
				refreshBg.color = Color.white;
				lab_RefreshTime.text = string.Empty;
			}
			else
			{
				TimeSpan sp = nextRefreshTime - DateTime.Now.Add(CommonData.TimeOffset);
				// Days are folded into hours, so 1 day 2 h 3 min 4 s prints as "26:03:04".
				lab_RefreshTime.text = string.Format(LanguageManager.GetInstance().Get(1000406),((sp.Days * 24 + sp.Hours).ToString("00") + ":" + sp.Minutes.ToString("00") + ":" + sp.Seconds.ToString("00")));
			}

		}
	}

	/// <summary>
	/// Loads the next leaderboard page once the list is dragged past a point set by the rows loaded
	/// so far (80 per row) and the page count (170 per page). With 20 rows and _nowPage 2, it fires
	/// when clipRange.y drops below -1260.
	/// </summary>
	void DragHandler()
	{
		int height = _nowTopNum * 80;
		if(_topPanel.clipRange.y + height - 170 * _nowPage < 0 && !_isLock)
		{
			_isLock = true;
			SendRankMessage();
		}
	}

	/// <summary>
	/// Index 0 shows the opponent grid, 1 the leaderboard and 2 the reports. The leaderboard is
	/// requested only until one reply has arrived, while reports are requested on every visit.
	/// </summary>
	public void Switch(int index)
	{
		switch(index)
		{
		case 0:
			NGUITools.SetActive(ArenaList,true);
			NGUITools.SetActive(TopView,false);
			NGUITools.SetActive(go_ReportView,false);
			NGUITools.SetActive(go_UserInfo,true);
			break;	
		case 1:
			NGUITools.SetActive(ArenaList,false);
			NGUITools.SetActive(TopView,true);
			NGUITools.SetActive(go_ReportView,false);
			NGUITools.SetActive(go_UserInfo,true);
			if(!_hasGetTopMessage)
			{
				SendRankMessage();
			}
			break;
		case 2:
			NGUITools.SetActive(ArenaList,false);
			NGUITools.SetActive(TopView,false);
			NGUITools.SetActive(go_ReportView,true);
			NGUITools.SetActive(go_UserInfo,false);
			SendArenaReportMessage();
			break;
		}
	}

	/// <summary>
	/// Opens the first tab, requests normal arena info and resets leaderboard paging so the next
	/// ranking load starts from page 1.
	/// </summary>
	public void init()
	{
		Pms.TapButtonOnClickHandler (Pms.TapButtons[0].gameObject);

		SendArenaInfoMessage(ArenaInfoType.ArenaInfoType_Normal);
		_nowPage = 1;
		_nowTopNum = 0;
		_hasGetTopMessage = false;
	}

	/// <summary>
	/// Opens the given tab and resets paging; only tab 0 also requests arena info here.
	/// </summary>
	public void init(int index)
	{		
		Pms.TapButtonOnClickHandler (Pms.TapButtons[index].gameObject);

		_nowPage = 1;
		_nowTopNum = 0;
		if(index == 0)
		{
			SendArenaInfoMessage(ArenaInfoType.ArenaInfoType_Normal);
		}
		_hasGetTopMessage = false;
	}

	void CancelOnClickHandler(GameObject target)
	{
		Show(false);
	}

	/// <summary>
	/// While refresh is allowed, asks the server for a refresh and greys the button. Otherwise it
	/// sends a type 2 purchase query with confirm 0, whose reply opens the price dialog in
	/// RecvBuyResultHandler.
	/// </summary>
	void RefreshButtonOnClickHandler(GameObject target)
	{
		if(canRefresh)
		{
			SendArenaInfoMessage(ArenaInfoType.ArenaInfoType_Refresh);
			canRefresh = false;
			refreshBg.color = Color.grey;
		}
		else
		{
			Dictionary<string,object> param = new Dictionary<string, object>();
			param["confirm"] = 0;
			param["type"] = 2;
			SendOP(OpManager.OP_WAR_AMOUNT_BUY,param);
		}
	}

	void Show(bool show)
	{
		base.Show(show);
	}

	/// <summary>
	/// Stores the type before sending, because the reply handler branches on it.
	/// </summary>
	void SendArenaInfoMessage(ArenaInfoType type)
	{
		Dictionary<string,object> getPackage = new Dictionary<string, object>();
		getPackage["type"] = (int)type;
		_sendMessageType = type;
		SendOP(OpManager.OP_ARENA_INFO,getPackage, true);
	}

	void SendRankMessage()
	{
		Dictionary<string,object> getPackage = new Dictionary<string, object>();
		getPackage["page"] = _nowPage;
		getPackage["type"] = 0;
		SendOP(OpManager.OP_RANK_USER,getPackage, true);
	}

	void SendArenaReportMessage()
	{
		Dictionary<string,object> getPackage = new Dictionary<string, object>();
		getPackage["type"] = 1;
		SendOP(OpManager.OP_ARENA_REPORT,getPackage, true);
	}

	bool _hasGetTopMessage;
	/// <summary>
	/// On page 1 it destroys all old rows, resets _topList and springs the panel back to its start.
	/// It then appends rows only when the new total exceeds the existing count, and fills rows from
	/// (_nowPage - 1) * 20 on. For example, with _nowPage 2 and 20 players, _nowTopNum goes from 20
	/// to 40, 20 rows are added and rows 20 to 39 take players 0 to 19.
	/// </summary>
	void rankServerRetHandler(int receiveOP, Dictionary<string,object> msg)
	{
		WaitingView.Close();
		if (msg.ContainsKey("players"))
		{
			_hasGetTopMessage = true;
			if(_nowPage == 1)
			{
				ArenaTopItem[] tops = TopList.GetComponentsInChildren<ArenaTopItem>();
				if( tops != null )
				{
					foreach( ArenaTopItem aaa in tops )
					{
						GameObject.Destroy(aaa.gameObject) ;
					}
					_topList = new ArrayList();
				}
				UIDraggablePanel draggPanel = TopList.GetComponent<UIDraggablePanel>();
				SpringPanel.Begin(draggPanel.panel.gameObject, m_origTopListPos, 13f);
			}
			
			List<object>list_Players = GetSafeListValue(msg,"players");
			_nowTopNum += list_Players.Count;
			if(_nowTopNum > _topList.Count)
			{
				_listData["num"] = _nowTopNum - _topList.Count;
				_topList = PublicViewCreate.AddListView(_listData,TopList,TopItem,_topList);
			}
			for(int i = (_nowPage - 1) * 20; i < _topList.Count; ++i)
			{
				int newindex = i - (_nowPage - 1) * 20;
				if(newindex < list_Players.Count)
				{
					
					Dictionary<string,object> mapPlayer = (Dictionary<string,object>)list_Players[newindex];
					ArenaData ArenaTopData = new ArenaData(mapPlayer);
					GameObject oneArena = _topList[i] as GameObject;
					if(i < _nowTopNum)
					{
						NGUITools.SetActive(oneArena,true);
						ArenaTopItem itemss = oneArena.GetComponent<ArenaTopItem>();
						// The click callback is attached once per row, since rows are reused
						// across page loads.
						if(itemss.ArenaTItemOnClickHandler == null)
						{
							itemss.ArenaTItemOnClickHandler = ArenaItemOnClick;
						}
						itemss.setData(ArenaTopData);
					}
					else
					{
						NGUITools.SetActive(oneArena,false);
					}
				}
			}
			_nowPage = _nowPage + 1;
			_isLock = false;
		}
	}

	/// <summary>
	/// Handles arena info replies with ret 0. A reply to a Refresh or AutoRefresh request only
	/// triggers a Normal request and returns, so only Normal replies update the view.
	/// </summary>
	void DealArenaInfoPackage(int receiveOP,Dictionary<string,object> msg)
	{
		WaitingView.Close();
		if (((int)msg["ret"]) == 0)
		{
			if(_sendMessageType == ArenaInfoType.ArenaInfoType_Refresh)
			{
				SendArenaInfoMessage(ArenaInfoType.ArenaInfoType_Normal);
				return;
			}

			if(_sendMessageType == ArenaInfoType.ArenaInfoType_AutoRefresh)
			{
				SendArenaInfoMessage(ArenaInfoType.ArenaInfoType_Normal);
				return;
			}

			_nextTime = MathCal.ConvertTimestampToDateTime<int>(GetSafeIntValue(msg,"nexttime"));
			// "num" holds [remaining, total] attempts and is read only when it has at least two
			// entries. It is set before the player loop so SetUserInfo shows the new remaining
			// count.
			List<object> left_TotalTimes = GetSafeListValue(msg,"num");
			if(left_TotalTimes != null)
			{
				if(left_TotalTimes.Count > 1)
				{
					_leftTimes = (int)left_TotalTimes[0];
					_totalTimes = (int)left_TotalTimes[1];
				}
			}
			// A zero time means refresh is available now; any other value starts the cooldown that
			// Update counts down.
			int time = GetSafeIntValue(msg,"nextfreshopptime");
			if(time == 0)
			{
				refreshBg.color = Color.white;
				canRefresh = true;
				lab_RefreshTime.text = string.Empty;
			}
			else
			{
				refreshBg.color = Color.grey;
				canRefresh = false;
				nextRefreshTime = MathCal.ConvertTimestampToDateTime<int>(time);
			}

			if(msg.ContainsKey("players"))
			{
				List<object> list_Players = GetSafeListValue(msg,"players");
				if(list_Players != null)
				{
					list_ArenaData.Clear();
					// All players are used when the grid can hold every opponent, and only as many
					// entries as grid cells otherwise. With 6 cells, 7 players give length 7 (self
					// plus 6 opponents), while 9 players give 6 (self plus 5).
					int length = _arenaList.Count >= list_Players.Count - 1 ? list_Players.Count : _arenaList.Count;
					for(int i = 0;i < length;++i)
					{

						Dictionary<string,object> mapPlayer = (Dictionary<string,object>)list_Players[i];
						ArenaData ArenaInfo = new ArenaData(mapPlayer);
						list_ArenaData.Add(ArenaInfo);
						//老板的信息
						if(i == 0)
						{
							SetUserInfo(ArenaInfo);
						}
						else
						{
							GameObject one = _arenaList[i - 1] as GameObject;
							NGUITools.SetActive(one,true);
							ArenaItemScript item = one.GetComponent<ArenaItemScript>();
							item.setData(ArenaInfo);
							item.OnSelect = OnchallengeDelegate;
						}
					}

					// Hides the cells after the last filled one: with length 3, items 2 to 5 of a
					// 6-cell grid are hidden.
					for(int i = length - 1;i < _arenaList.Count;++i)
					{
						NGUITools.SetActive(_arenaList[i] as GameObject,false);
					}
				}
			}
			else
			{
				// A reply without a "players" key hides every opponent cell.
				foreach(GameObject one in _arenaList)
				{
					NGUITools.SetActive(one,false);
				}
			}
		}
	}

	/// <summary>
	/// The friend popup is closed whatever the result; only ret 0 shows the success message.
	/// </summary>
	void AddSerResultHandler(int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close();
		if(((int)msg["ret"]) == 0)
		{
			ConfigWindow.Show(LanguageManager.GetInstance().Get(1100804),string.Empty,null);
		}

		NGUITools.SetActive(FriendWindow.instance.gameObject,false);
		FriendWindow.m_bopen = false;
	}

	void SetUserInfo(ArenaData arenaData)
	{
		if(arenaData != null)
		{
			m_lblUserInfoList[0].text = arenaData.rank.ToString();
			m_lblUserInfoList[1].text = arenaData.prestige.ToString();
			m_lblUserInfoList[2].text = arenaData.win.ToString();
			m_lblUserInfoList[3].text = arenaData.lose.ToString();
			m_lblUserInfoList[4].text = _leftTimes.ToString();
		}
	}

	/// <summary>
	/// Leaderboard click. The user's own row is ignored, and the popup opens as a stranger card
	/// whose friend button sends a friend request.
	/// </summary>
	private void ArenaItemOnClick(ArenaData data)
	{
		if(data.id != CommonData.User.accountID)
		{
			FriendWindow.Show(data.name,string.Empty,null,FriendWindow.FriendWindowType.Stranger,data.id,data.icon);
			FriendWindow.instance.btnFriendOnClickHandler = btnFriendOnClick;
			FriendWindow.instance.btnMsgOnClickHandler = btnMsgOnClick;
			FriendWindow.instance.btnViewOnClickHandler = btnViewOnClick;
		}
	}

	void btnFriendOnClick(int friendID, string friendName)
	{
		Dictionary<string,object> getUserInfoMessage = new Dictionary<string,object>();
		getUserInfoMessage["type"] = 0;
		getUserInfoMessage["name"] = friendName;
		
		getUserInfoMessage["id"] =friendID;
		SendOP(OpManager.OP_FRIEND_ADD,getUserInfoMessage);
	}

	void btnMsgOnClick(int friendID, string friendName)
	{
		FriendWindow.instance.Show(false);
		WriteMailWindowScript.Show(friendName, friendID);
	}

	int m_FriendID;
	string m_FriendName;
	int m_FriendHeadID;
	/// <summary>
	/// Stores the target's id, name and icon for RecvManorsID, asks for their manor id, and closes
	/// both the popup and this window.
	/// </summary>
	void btnViewOnClick(int friendID, string friendName, int picID)
	{
		m_FriendID = friendID;
		m_FriendName = friendName;
		m_FriendHeadID = picID;

		Dictionary<string,object> getUserInfoMessage = new Dictionary<string,object>();
		getUserInfoMessage["id"] = friendID;
		SendOP(OpManager.OP_MANORS_PLAYER_MANORSID,getUserInfoMessage, true);
		FriendWindow.instance.Show(false);

		Show(false);
	}

	/// <summary>
	/// The popup's friend button is reused as the battle button for arena opponents. The request
	/// uses m_currentSelectArenaData, not the arguments, and an opponent already marked
	/// beChallenged gets an error message instead.
	/// </summary>
	void btnBattleOnClick(int friendID, string friendName)
	{
		if(m_currentSelectArenaData.beChallenged == false)
		{
			FriendWindow.instance.Show(false);
			m_currentType = WarType.WATTYPE_JINGJICHANG;
			Dictionary<string,object> getPackage = new Dictionary<string, object>();
			getPackage["id"] = m_currentSelectArenaData.id;
			getPackage["troopsid"] = 0;
			getPackage["type"] = (int)m_currentType;
			getPackage["manorid"] = 0;
			
			SendOP(OpManager.OP_BATTLEFIELD_INFO,getPackage,true);
		}
		else
		{
			//ShowErrMessage
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000621));
		}
	}

	ArenaData m_currentSelectArenaData;
	/// <summary>
	/// Arena grid click; it remembers the opponent so the battle button and RecvBattle know whom
	/// the request is about.
	/// </summary>
	private void OnchallengeDelegate(ArenaData arenaData)
	{
		FriendWindow.Show(arenaData.name,string.Empty,null,FriendWindow.FriendWindowType.Arena,arenaData.id,arenaData.icon);
		FriendWindow.instance.btnFriendOnClickHandler = btnBattleOnClick;
		FriendWindow.instance.btnMsgOnClickHandler = btnMsgOnClick;
		FriendWindow.instance.btnViewOnClickHandler = btnViewOnClick;
		m_currentSelectArenaData = arenaData;
	}

	/// <summary>
	/// On success it marks the selected opponent as challenged and loads the battle data. With no
	/// standby heroes it only shows a message. Otherwise it starts the battle with rival id 0 for
	/// the formation type and the opponent's id for others, and ChallengeFinish runs on return.
	/// </summary>
	void RecvBattle(int receiveOP, Dictionary<string,object> msg)
	{
		WaitingView.Close();
		if(GetSafeIntValue(msg,"ret") == 0)
		{
			if(m_currentSelectArenaData != null)
			{
				m_currentSelectArenaData.beChallenged = true;
			}
			CommonData.CurrentBattleData = BattleData.LoadFromJson(msg);
			if(CommonData.CurrentBattleData.HeroStandby.Count <= 0)
			{
				string message = LanguageManager.GetInstance().Get(3000019);
				ConfigWindow.Show(message,string.Empty,null);
			}
			else
			{
				int rivalid = 0;
				if(m_currentType != WarType.WATTYPE_JJCHBUZHEN)
				{
					rivalid = m_currentSelectArenaData.id;
				}
				SceneGameController.GetInstance().ShowBattleWitBackFunction(CommonData.CurrentBattleData,rivalid,m_currentType,ChallengeFinish);
			}
		}
	}

	/// <summary>
	/// Counts challenged entries, including index 0, against Count - 2. For 7 entries (self plus
	/// 6), five challenged opponents trigger AutoRefresh; any other count, or an empty list,
	/// triggers Normal. Both paths end in a Normal reply that rebuilds list_ArenaData.
	/// </summary>
	void ChallengeFinish()
	{
		if(list_ArenaData != null && list_ArenaData.Count > 0)
		{
			int beBattledNum = 0;
			foreach(ArenaData one in list_ArenaData)
			{
				if(one.beChallenged == true)
				{
					++beBattledNum;
				}
			}
			if(beBattledNum == list_ArenaData.Count - 2)
			{
				SendArenaInfoMessage(ArenaInfoType.ArenaInfoType_AutoRefresh);
			}
			else
			{
				SendArenaInfoMessage(ArenaInfoType.ArenaInfoType_Normal);
			}
		}
		else
		{
			SendArenaInfoMessage(ArenaInfoType.ArenaInfoType_Normal);
		}
	}
	
	/// <summary>
	/// Each successful reply destroys all old report rows and builds a new list sized to the report
	/// count, so nothing from a previous visit remains.
	/// </summary>
	void DealAernaReportPackage(int receiveOP,Dictionary<string,object> msg)
	{
		WaitingView.Close();
		if(((int)msg["ret"]) == 0)
		{

			ArenaReportItemScript[] reports = go_ReportList.GetComponentsInChildren<ArenaReportItemScript>();
			if(reports != null)
			{
				foreach(ArenaReportItemScript item in reports)
				{
					GameObject.Destroy(item.gameObject) ;
				}
				m_reportList = new ArrayList();
			}

			if(msg.ContainsKey("reports"))
			{
				
				List<object> list_Reports = GetSafeListValue(msg,"reports");

				if(list_Reports != null)
				{
					m_reportListData["row"] = list_Reports.Count;

					m_reportList = PublicViewCreate.CreateListView(m_reportListData,go_ReportList,go_ReportItem);

					for(int i = 0; i < list_Reports.Count; ++i)
					{
						
						Dictionary<string,object> mapPlayer = list_Reports[i] as Dictionary<string,object>;
						ArenaReport report = new ArenaReport();
						report.id = GetSafeIntValue(mapPlayer,"id");
						report.type = GetSafeIntValue(mapPlayer,"type");
						report.attackname = GetSafeStringValue(mapPlayer,"attackname");
						report.attacklv = GetSafeIntValue(mapPlayer,"attacklv");
						report.attackicon = GetSafeIntValue(mapPlayer,"attackicon");
						report.defendname = GetSafeStringValue(mapPlayer,"defendname");
						report.defendlv = GetSafeIntValue(mapPlayer,"defendlv");
						report.defendicon = GetSafeIntValue(mapPlayer,"defendicon");
						report.time = GetSafeIntValue(mapPlayer,"time");
						report.iswin = GetSafeIntValue(mapPlayer,"iswin");
						report.warid = GetSafeIntValue(mapPlayer,"warid");
						report.usertype = GetSafeIntValue(mapPlayer,"usertype");
						report.istar = GetSafeIntValue(mapPlayer,"istar");
						report.prestige = GetSafeIntValue(mapPlayer,"prestige");

						Dictionary<string,object> detailContext = GetSafeDictionaryValue(mapPlayer,"context");

						if(detailContext != null)
						{
							report.context = AnalyzeReportMessage(detailContext,report.usertype,GetSafeIntValue(mapPlayer,"istar"));
						}

						GameObject oneArena = m_reportList[i] as GameObject;
						ArenaReportItemScript itemss = oneArena.GetComponent<ArenaReportItemScript>();
						itemss.setData(report);
						itemss.ButtonOnClick = ShowReportWievButtonOnClickHandler;
					}
				}
			}
		}
	}

	/// <summary>
	/// "settlement" gives five reward values in a fixed order, and "ldead" and "rdead" are lists of
	/// [soldierId, count] pairs. A usertype of 0 puts the user on the left side; any other value
	/// swaps the sides, so losses, hero names and extra rewards come from the right. Extra rewards
	/// are read only when the side's otherinfo list has at least five entries.
	/// </summary>
	ZhanBao AnalyzeReportMessage(Dictionary<string,object> data,int usertype,int istar)
	{
		List<object> list_levels = GetSafeListValue(data,"settlement");
		ZhanBao zhanBao = new ZhanBao();
		if(list_levels != null)
		{
			zhanBao.rewardLegion = (int)list_levels[0];
			zhanBao.rewardHeroExp = (int)list_levels[1];
			zhanBao.rewardGold = (int)list_levels[2];
			zhanBao.rewardFood = (int)list_levels[3];
			zhanBao.rewardExp = (int)list_levels[4];
		}
		zhanBao.star = istar;
		zhanBao.myZhansun = new List<Zhansun>();
		zhanBao.enemyZhansun = new List<Zhansun>();

		List<Zhansun> lDeadList = new List<Zhansun>();
		List<Zhansun> rDeadList = new List<Zhansun>();

		List<object> lDead = GetSafeListValue(data,"ldead");
		if(lDead != null)
		{
			foreach(List<object> one in lDead)
			{
				Zhansun zhansun = new Zhansun();
				zhansun.soldierId = (int)one[0];
				zhansun.soldierNum = (int)one[1];
				lDeadList.Add(zhansun);
			}
		}
		
		List<object> rDead = GetSafeListValue(data,"rdead");
		if(rDead != null)
		{
			foreach(List<object> one in rDead)
			{
				Zhansun zhansun = new Zhansun();
				zhansun.soldierId = (int)one[0];
				zhansun.soldierNum = (int)one[1];
				rDeadList.Add(zhansun);
			}
		}

		if(data.ContainsKey("iswin"))
		{
			int isWin = GetSafeIntValue(data,"iswin");
			if(isWin == 0)
			{
				zhanBao.isWin = false;
			}
			else
			{
				zhanBao.isWin = true;
			}
		}
		if(data.ContainsKey("prestige"))
		{
			zhanBao.rewardPrestige = GetSafeIntValue(data,"prestige");
		}

		if(usertype == 0)
		{
			zhanBao.myZhansun = lDeadList;
			zhanBao.enemyZhansun = rDeadList;
			zhanBao.myHeroName = GetSafeStringValue(data,"lheroname");
			zhanBao.myHeroPid = GetSafeIntValue(data,"lheropid");
			zhanBao.enemyHeroName = GetSafeStringValue(data,"rheroname");
			zhanBao.enemyHeroPid = GetSafeIntValue(data,"rheropid");

			List<object> list_OtherInfo = GetSafeListValue(data,"lotherinfo");

			if(list_OtherInfo != null)
			{
				if(list_OtherInfo.Count >= 5)
				{
					zhanBao.extraLegion = (int)list_OtherInfo[0];
					zhanBao.extraHeroExp = (int)list_OtherInfo[1];
					zhanBao.extraGold = (int)list_OtherInfo[2];
					zhanBao.extraFood = (int)list_OtherInfo[3];
					zhanBao.extraExp = (int)list_OtherInfo[4];
				}
			}

		}
		else
		{
			zhanBao.myZhansun = rDeadList;
			zhanBao.enemyZhansun = lDeadList;
			zhanBao.enemyHeroName = GetSafeStringValue(data,"lheroname");
			zhanBao.enemyHeroPid = GetSafeIntValue(data,"lheropid");
			zhanBao.myHeroName = GetSafeStringValue(data,"rheroname");
			zhanBao.myHeroPid = GetSafeIntValue(data,"rheropid");

			List<object> list_OtherInfo = GetSafeListValue(data,"rotherinfo");
			
			if(list_OtherInfo != null)
			{
				if(list_OtherInfo.Count >= 5)
				{
					zhanBao.extraLegion = (int)list_OtherInfo[0];
					zhanBao.extraHeroExp = (int)list_OtherInfo[1];
					zhanBao.extraGold = (int)list_OtherInfo[2];
					zhanBao.extraFood = (int)list_OtherInfo[3];
					zhanBao.extraExp = (int)list_OtherInfo[4];
				}
			}
		}
		return zhanBao;
	}

	ZhanBaoWindow m_ReportView;
	ArenaReport m_currentSelectArenaReport;
	bool IsReportShowed;
	/// <summary>
	/// The report window is fetched once and parked at y 700. Each open rebinds its callbacks,
	/// shows it and tweens it to y 20 over 1 s. When the tween ends, iTween calls stateChange on
	/// this object.
	/// </summary>
	void ShowReportWievButtonOnClickHandler(ArenaReport report)
	{
		if(m_ReportView == null)
		{
			GameObject window = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_BattlefieldReport);
			m_ReportView = window.GetComponent<ZhanBaoWindow>();
			m_ReportView.goAll.transform.localPosition = new Vector3(0, 700, 0);
		}
		m_ReportView.OnCloseClick = ReportViewCloseOnClackHandler;
		m_ReportView.OnLookBackClick = ReportViewLookBackkHandler;
		m_ReportView.gameObject.transform.localPosition = new Vector3(0, 0, -100);

		m_currentSelectArenaReport = report;
		m_ReportView.Show(true);
		NGUITools.SetActive(m_ReportView.goMask, true);
		NGUITools.SetActive(m_ReportView.go_Extra, false);
		m_ReportView.InitWithZhanBao(report.context,ReportType.RT_ArenaReport);
		iTween.MoveTo(m_ReportView.goAll, iTween.Hash("y", 20, "time", 1f, "islocal", true, "onComplete", "stateChange", "onCompleteTarget", this.gameObject));
		IsReportShowed = true;
	}
	/// <summary>
	/// Clears IsReportShowed before the 1.5 s slide back to y 700, so the stateChange that runs at
	/// its end hides the window.
	/// </summary>
	void ReportViewCloseOnClackHandler()
	{
		IsReportShowed = false;
		NGUITools.SetActive(m_ReportView.goMask, false);
		iTween.MoveTo(m_ReportView.goAll, iTween.Hash("y", 700, "time", 1.5f, "islocal", true, "onComplete", "stateChange", "onCompleteTarget", this.gameObject));
	}
	/// <summary>
	/// Called after both the open and close tweens; IsReportShowed tells the two apart, so only the
	/// close hides the window.
	/// </summary>
	void stateChange()
	{
		if(m_ReportView != null)
		{
			if (!IsReportShowed)
			{
				m_ReportView.Show(false,false);
			}
		}
	}
	/// <summary>
	/// Requests the replay of the selected report's battle by its warid; LockagainBattle plays the
	/// reply.
	/// </summary>
	void ReportViewLookBackkHandler()
	{
		Dictionary<string,object> getReplay = new Dictionary<string,object>();
		getReplay["id"] = m_currentSelectArenaReport.warid;
		SendOP(OpManager.OP_WAR_OBJ,getReplay,true);
	}

	void LockagainBattle(int receiveOP,Dictionary<string,object> msg)
	{
		WaitingView.Close();
		if(((int)msg["ret"]) == 0)
		{
			BattleData bd = BattleData.LoadFromBattleJson(msg);
			SceneGameController.GetInstance().RePlayBattle(bd);
		}
	}

	/// <summary>
	/// Uses the friend fields saved in btnViewOnClick to switch the main menu to the other player's
	/// city and show the return button.
	/// </summary>
	void RecvManorsID(int receiveOP,Dictionary<string,object> msg)
	{
		WaitingView.Close();
		if(((int)msg["ret"]) == 0)
		{
			int manorId = GetSafeIntValue(msg,"manorid");

			SceneGameController.GetInstance().GetManorsMessage(manorId);

			SceneGameController.isInOwnCity = false;

			GameObject MainMenuViewWindow = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
			MainMenuViewScript mainMenu = MainMenuViewWindow.GetComponent<MainMenuViewScript>();

			mainMenu.ChangeToOtherCityMenu(m_FriendID, m_FriendName, m_FriendHeadID);
			MainControll.GetInstance().ShowReturnButton();
		}
	}

	/// <summary>
	/// Prefab for the purchase dialog, created once as a child of this window in
	/// RecvBuyResultHandler.
	/// </summary>
	public GameObject pre_ConfigWindow;
	GameObject configWindow;

	public UISprite refreshBg;
	public UILabel lab_RefreshTime;
	/// <summary>
	/// Written by DealArenaInfoPackage and the refresh button, and read each frame by Update.
	/// </summary>
	bool canRefresh;
	DateTime nextRefreshTime;

	/// <summary>
	/// Type 1 purchase query with confirm 0; the reply opens the price dialog.
	/// </summary>
	void BuyBtnOnClickHander(GameObject target)
	{
		Dictionary<string, object> getpackage = new Dictionary<string, object> ();
		getpackage["confirm"]	= 0;
		getpackage["type"]		= 1;
		SendOP (OpManager.OP_WAR_AMOUNT_BUY, getpackage);
	}

	/// <summary>
	/// Requests a battlefield of the formation type with id 0, which makes RecvBattle pass rival id
	/// 0.
	/// </summary>
	void BuZhenBtnOnClickHander(GameObject target)
	{
		m_currentType = WarType.WATTYPE_JJCHBUZHEN;
		Dictionary<string,object> getPackage = new Dictionary<string, object>();
		getPackage["id"] = 0;
		getPackage["troopsid"] = 0;
		getPackage["type"] = (int)m_currentType;
		getPackage["manorid"] = 0;
		
		SendOP(OpManager.OP_BATTLEFIELD_INFO,getPackage,true);
	}

	/// <summary>
	/// Purchase type from the last price query (1 or 2), sent back by ConfirmOnClickHandler.
	/// </summary>
	int BuyType = 0;

	/// <summary>
	/// A reply with confirm 0 is a price quote that fills and shows the dialog. The dialog and its
	/// OK handler are set up once, and the title text depends on type 1 or 2. Any other confirm
	/// value is a finished purchase, which shows a message and reloads through init.
	/// </summary>
	void RecvBuyResultHandler(int receiveOP,Dictionary<string,object> msg)
	{
		if (((int)msg["ret"]) == 0)
		{
			int _confirm = GetSafeIntValue(msg,"confirm");
			int _type = GetSafeIntValue(msg, "type");
			if (_confirm == 0)
			{
				if (configWindow == null)
				{
					configWindow = NGUITools.AddChild(this.gameObject,pre_ConfigWindow);
					configWindow.transform.localPosition = new Vector3(0,0, -10);
				}
				ShopConfigWindowScript configWin = configWindow.GetComponent<ShopConfigWindowScript>();
				if (configWin.OnSelectOKHandler == null)
				{
					configWin.OnSelectOKHandler = ConfirmOnClickHandler;
				}

				int count = GetSafeIntValue(msg,"count");
				int cost = GetSafeIntValue(msg,"price");
				if(_type == 1)
				{
					configWin.lab_Title.text = string.Format(LanguageManager.GetInstance().Get(1000326),cost,count);
					BuyType = 1;
				}
				else if(_type == 2)
				{
					configWin.lab_Title.text = string.Format(LanguageManager.GetInstance().Get(1000407),cost,count);
					BuyType = 2;
				}
				configWin.lab_Count.text = count.ToString();
				configWin.lab_Cost.text = cost.ToString();
				configWin.go_Input.GetComponent<UIInput>().enabled = false;

				configWin.InputEnable(false);
				configWin.spr_Icon.spriteName = SpriteName.ShopConfig_InGoldIcon;
				configWin.Show(true);
			}
			else
			{
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000165));
				init();
			}
		}
	}

	/// <summary>
	/// Sends confirm 1 with the remembered type and closes the dialog; the count argument is not
	/// used.
	/// </summary>
	void ConfirmOnClickHandler(int count)
	{
		Dictionary<string, object> getpackage = new Dictionary<string, object> ();
		getpackage["confirm"]	= 1;
		getpackage["type"]		= BuyType;
		SendOP (OpManager.OP_WAR_AMOUNT_BUY, getpackage);
		
		configWindow.GetComponent<ShopConfigWindowScript>().Show(false);
	}
}
