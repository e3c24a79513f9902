/*
 * A mail window with four tabs, numbered 0 to 3: system mail, player mail, attack reports and
 * defense reports. init resets the per-tab loaded flags, selects a tab through the
 * PublicMenu1Script and requests that tab's data. ViewSwitch shows the matching list and requests
 * data only for tabs not yet loaded. Each OP_Mail_INFO reply is stored in ViewDataManager under a
 * per-tab key and rebuilt into item objects. Clicking a mail marks it read and updates the unread
 * counts and badges in CommonData.uReadMail. Clicking a report button fetches its content, which
 * is parsed into a ZhanBao and shown in a ZhanBaoWindow that slides in with iTween and can replay
 * the battle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MailViewScript : DNWindow {
	
	//邮件相关内容开始
	
	public GameObject SysMailList;//存放系统邮件列表
	public GameObject UserMailList;//存放玩家邮件列表
	public GameObject AttackReportList;//存放进攻战报列表
	public GameObject DefenseReportList;//存放防守战报列表
	/// <summary>
	/// Filled in LGAwake in tab order: system, player, attack, defense. ViewSwitch indexes it by
	/// tab index, so this order must match the menu items.
	/// </summary>
	private ArrayList _viewList = new ArrayList();
	public GameObject go_Pms;
	private PublicMenu1Script m_Pms;
	//系统邮件红叹号，和玩家邮件红叹号
	public GameObject go_SysMailJBiao;
	public GameObject go_UserMailJBiao;
	public UILabel lab_SysMailJBiao;
	public UILabel lab_UserMailJBiao;
	
	/// <summary>
	/// The first read fetches the menu component and wires its ItemClickHandler to Switch. init
	/// reads Pms before selecting a tab, so the wiring is in place by then.
	/// </summary>
	public PublicMenu1Script Pms
	{
		get{
			if(m_Pms==null)
			{
				m_Pms=go_Pms.GetComponent<PublicMenu1Script>();
				m_Pms.ItemClickHandler=Switch;
			}
			return m_Pms;
		}
	}
	public void Switch(int index)
	{
		ViewSwitch(index);
	}
	/// <summary>
	/// The tab currently shown, set by ViewSwitch. The read-count update, the report side layout
	/// and the delete and reload request types all branch on it.
	/// </summary>
	private MseeageType m_currentType;
	public GameObject Cancel;
	public GameObject go_ClearButton;
	public GameObject Zbw_ArenaReportPrefab;
	
	private ArrayList _sysMailList;//存放系统邮件列表
	private ArrayList _userMailList;//存放玩家邮件列表
	private ArrayList _attackReportList;//存放进攻战报列表
	private ArrayList _defenseReportList;//存放防守战报列表
	public GameObject reportItem;
	public GameObject mailItem;
	//默认显示系统邮件，当其他菜单未被点击时数据为空，为了节省资源当玩家点击其他菜单时加载相应的数据
	//为了刷新时不必加载之前已经加载过的数据
	private bool _hasGetUserMail = false;
	private bool _hasGetAttackReport = false;
	private bool _hasGetDefenseeReport = false;
	
	//战报相关
	private ZhanBaoWindow m_ReportView;//战报显示界面
	/// <summary>
	/// War id of the last report opened. The replay request sends it.
	/// </summary>
	private int m_currentSelectWarId;
	
	//邮件内容列表
	public List<GameObject> go_ScrollList;
	
	/// <summary>
	/// True while the report panel is open. stateChange hides the panel only when this is false, so
	/// the tween callback that runs after the panel opens does nothing.
	/// </summary>
	private bool IsReportShowed;
	
	public override void LGAwake()
	{
		_viewList.Add(SysMailList);
		_viewList.Add(UserMailList);
		_viewList.Add(AttackReportList);
		_viewList.Add(DefenseReportList);
		// OP_Mail_INFO serves all four tabs; its replies are told apart by their type field.
		Bind(OpManager.OP_Mail_INFO,ServerResultHandler);
		Bind(OpManager.OP_Mail_SEE_INFO,DealMailContentPackage);
		Bind(OpManager.OP_WAR_OBJ,LockagainBattle);
		Bind(OpManager.OP_Mail_DEL,DeleteMailHandler);
		UIEventListener.Get(Cancel).onClick=CancelOnClickHandler;
		UIEventListener.Get(go_ClearButton).onClick=ClearOnClickHandler;
	}
	
	/// <summary>
	/// 服务器回应打开菜单包处理
	/// </summary>
	private void ServerResultHandler(int receiveOP,Dictionary<string,object> msg)
	{
		WaitingView.Close();
		// The reply's type is compared with MailMenuType values. A type matching none of them is
		// ignored in both branches.
		int MailType = (int)msg["type"];
		if(msg.ContainsKey("mails"))
		{
			// The list is stored before the Create method runs, because each Create method reads
			// its data back from ViewDataManager under the same key.
			List< object> mailsInfo=msg["mails"] as List<object>;
			string key=string.Empty;
			// System mail has no loaded flag. ViewSwitch never requests it; only init does, with
			// type 1.
			if(MailType==(int)MailMenuType.mType_SysMenu){
				key="SysMail";
				ViewDataManager.GetInstance().SetData(key,mailsInfo);
				CreateSysMailList();
			}
			else if(MailType==(int)MailMenuType.mType_NorMenu){
				key="UserMail";
				ViewDataManager.GetInstance().SetData(key,mailsInfo);
				CreateUserMailList();
				_hasGetUserMail=true;
			}
			else if(MailType==(int)MailMenuType.mType_AttackMenu){
				key="AttackReport";
				ViewDataManager.GetInstance().SetData(key,mailsInfo);
				CreateAttackReportList();
				_hasGetAttackReport=true;
			}
			else if(MailType==(int)MailMenuType.mType_DefenseMenu){
				key="DefenseeReport";
				ViewDataManager.GetInstance().SetData(key,mailsInfo);
				CreateDefenseeReportList();
				_hasGetDefenseeReport=true;
			}

		}
		else//没有数据代表未读这个菜单下面的邮件已经被全部删除，站内显示的邮件也要置空
		{
			if(MailType==(int)MailMenuType.mType_SysMenu){
				ClearData(SysMailList);
			}
			else if(MailType==(int)MailMenuType.mType_NorMenu){
				ClearData(UserMailList);
			}
			else if(MailType==(int)MailMenuType.mType_AttackMenu){
				ClearData(AttackReportList);
			}
			else if(MailType==(int)MailMenuType.mType_DefenseMenu){
				ClearData(DefenseReportList);
			}
		}
	}
	/// <summary>
	/// 生成系统邮件列表
	/// </summary>
	private void CreateSysMailList()
	{
		
		List<object> receivedData=ViewDataManager.GetInstance().GetData("SysMail");
		// Layout handed to PublicViewCreate.CreateListView: one column and one row per mail, each
		// row 100 high, while report rows are 120 high.
		Dictionary<string,int> data=new Dictionary<string,int>();
		int row=receivedData.Count;//取得未读邮件的个数，对其创建列表
		data["row"]=row;
		data["cols"]=1;
		data["width"]=0;
		data["height"]=100;
		// The old items are destroyed before the new list is built, so a repeated reply replaces
		// the list instead of adding to it.
		ClearData(SysMailList);
		_sysMailList=PublicViewCreate.CreateListView(data,SysMailList,mailItem);
		for(int i=0;i<row;i++)
		{
			GameObject scrollItem=_sysMailList[i] as GameObject;
			UIEventListener.Get(scrollItem).onClick=MailItemOnClickHandler;
			Dictionary<string,object> itemInfo=receivedData[i] as Dictionary<string,object>;
			// The item's name becomes the mail id as text. MailItemOnClickHandler parses it back
			// with int.Parse to open the mail, so it must stay numeric.
			scrollItem.name=((int)itemInfo["id"]).ToString();
			MailItemScript itemScript=scrollItem.GetComponent(typeof(MailItemScript))as MailItemScript;
			itemScript.UpdateData(itemInfo);
		}	
	}
		/// <summary>
		/// Works like CreateSysMailList, but with the "UserMail" data and the UserMailList parent.
		/// </summary>
		private void CreateUserMailList()
	{
		
		List<object> receivedData=ViewDataManager.GetInstance().GetData("UserMail");
		int row=receivedData.Count;//取得未读邮件的个数，对其创建列表
		Dictionary<string,int> data=new Dictionary<string,int>();
		data["row"]=row;
		data["cols"]=1;
		data["width"]=0;
		data["height"]=100;
		ClearData(UserMailList);
		_userMailList=PublicViewCreate.CreateListView(data,UserMailList,mailItem);
		for(int i=0;i<row;i++)
		{
			GameObject scrollItem=_userMailList[i] as GameObject;
			UIEventListener.Get(scrollItem).onClick=MailItemOnClickHandler;
			Dictionary<string,object> itemInfo=receivedData[i] as Dictionary<string,object>;
			scrollItem.name=((int)itemInfo["id"]).ToString();
			MailItemScript itemScript=scrollItem.GetComponent(typeof(MailItemScript))as MailItemScript;
			itemScript.UpdateData(itemInfo);
		}	
	}
		/// <summary>
		/// Report rows get no click listener of their own. Their ButtonOnClick delegate receives a
		/// report id and requests its content.
		/// </summary>
		private void CreateAttackReportList()
		{
			List<object> receivedData=ViewDataManager.GetInstance().GetData("AttackReport");
			int row=receivedData.Count;//取得未读邮件的个数，对其创建列表
			Dictionary<string,int> data=new Dictionary<string,int>();
			data["row"]=row;
			data["cols"]=1;
			data["width"]=0;
			data["height"]=120;
			ClearData(AttackReportList);
			_attackReportList=PublicViewCreate.CreateListView(data,AttackReportList,reportItem);
			for(int i=0;i<row;i++)
			{
				GameObject scrollItem=_attackReportList[i] as GameObject;
				Dictionary<string,object> itemInfo=receivedData[i] as Dictionary<string,object>;
				scrollItem.name=((int)itemInfo["id"]).ToString();
				ReportItemScript itemScript=scrollItem.GetComponent(typeof(ReportItemScript))as ReportItemScript;
				itemScript.UpdateData(itemInfo);
				//为战报按钮注册委托
				itemScript.ButtonOnClick=SeeReportButtonOnClickHandler;
			}
		}
		/// <summary>
		/// Works like the attack list, except that UpdateData gets true as its second argument for
		/// defense reports.
		/// </summary>
		private void CreateDefenseeReportList()
		{
			List<object> receivedData=ViewDataManager.GetInstance().GetData("DefenseeReport");
			int row=receivedData.Count;//取得未读邮件的个数，对其创建列表
			Dictionary<string,int> data=new Dictionary<string,int>();
			data["row"]=row;
			data["cols"]=1;
			data["width"]=0;
			data["height"]=120;
			ClearData(DefenseReportList);
			_defenseReportList=PublicViewCreate.CreateListView(data,DefenseReportList,reportItem);
			for(int i=0;i<row;i++)
			{
				GameObject scrollItem=_defenseReportList[i] as GameObject;
				Dictionary<string,object> itemInfo=receivedData[i] as Dictionary<string,object>;
				scrollItem.name=((int)itemInfo["id"]).ToString();
				ReportItemScript itemScript=scrollItem.GetComponent(typeof(ReportItemScript))as ReportItemScript;
				itemScript.UpdateData(itemInfo,true);
				//为战报按钮注册委托
				itemScript.ButtonOnClick=SeeReportButtonOnClickHandler;
			}
		}
		/// <summary>
		/// 初始化个人菜单和系统菜单数据
		/// </summary>
		public void init()
		{
			// Both badges are set from the stored unread counts first. Then the first tab is
			// selected and the loaded flags are reset so the other tabs fetch fresh data when next
			// opened.
			initJiaobiao(go_SysMailJBiao,lab_SysMailJBiao,CommonData.uReadMail.uReadSysMailNum);
			initJiaobiao(go_UserMailJBiao,lab_UserMailJBiao,CommonData.uReadMail.uReadNorMailNum);
			this.Pms.ItemOnClickHandler(Pms.m_items[0]);
			_hasGetAttackReport=false;//设置是否获得数据为false，当切换时丝毫击
			_hasGetDefenseeReport=false;//设置是否获得数据为false，当切换时丝毫击
			_hasGetUserMail=false;//设置是否获得数据为false，当切换时丝毫击
			SendGetMessagePackage(1);
		}
		/// <summary>
		/// init的重载方法，实现从战报界面刷新进入邮件界面时请求相应的菜单数据
		/// </summary>
		public void init(int index)
		{
			this.Pms.ItemOnClickHandler(Pms.m_items[index]);
			_hasGetAttackReport=false;//设置是否获得数据为false，当切换时丝毫击
			_hasGetDefenseeReport=false;//设置是否获得数据为false，当切换时丝毫击
			_hasGetUserMail=false;//设置是否获得数据为false，当切换时丝毫击
			SendGetMessagePackage(index+1);
		}
		
		private void CancelOnClickHandler(GameObject target)
		{
			// Hides the report panel if none is marked shown, then closes the mail window.
			stateChange();
			Show(false);
		}
		/// <summary>
		/// 切换视图，mails，用于实现在MenuItem的点击事件中实现视图的切换
		/// 1、点击含有红色叹号小图标的菜单将红色小图标隐藏
		/// 2、切换菜单及菜单内容，在切换时候检查内存中是否已存内容，如果存在，仅切换菜单，不存则请求服务器获取数据
		/// </summary>
		private void ViewSwitch(int index)
		{
			// Set first, because the reply handlers read it later to decide which tab they are
			// serving.
			m_currentType=(MseeageType)index;
			for(int i=0;i<go_ScrollList.Count;i++)
			{
				if(i==index)
				{
					NGUITools.SetActive(go_ScrollList[i],true);
				}
				else
				{
					NGUITools.SetActive(go_ScrollList[i],false);
				}
			}
			// Every tab's list parent is hidden, then only the selected one is shown. The loop
			// runs over the menu's item count, so _viewList needs at least that many entries.
			for(int i=0;i<this.Pms.m_items.Count;i++)
			{
				NGUITools.SetActive(_viewList[i] as GameObject,false);
			}
			NGUITools.SetActive(_viewList[index] as GameObject,true);
			//针对已经加载过的菜单内容，切换菜单时不必重新请求数据
			if(index==(int)MseeageType.MseeageType_Friends && !_hasGetUserMail)
			{
				SendGetMessagePackage(2);
			}
			else if(index==(int)MseeageType.MseeageType_Attack && !_hasGetAttackReport)
			{
				SendGetMessagePackage(3);
			}
			else if(index==(int)MseeageType.MseeageType_Defend && !_hasGetDefenseeReport)
			{
				SendGetMessagePackage(4);
			}
		}
		/// <summary>
		/// 当点击邮件列表中某一邮件的按钮时发送点击消息包
		/// 增加红叹号数量，扣除红叹号小绿点
		/// 更改服务端缓存
		/// </summary>
		private void MailItemOnClickHandler(GameObject target)
		{
			MailItemScript itemScript=target.GetComponent(typeof(MailItemScript))as MailItemScript;
			itemScript.SetMailRead();
			
			// This method sets IsRead to true only at its end, so the counts drop on a click that
			// finds the item unread and not on later clicks of the same item.
			if(itemScript.IsRead == false)
			{
				CommonData.uReadMail.UReadTolMailNum--;
				// Only the system and player tabs have badges. The pre-decrement passes the new
				// count: 3 unread becomes 2 and the badge shows 2, and at 0 the badge hides.
				switch(m_currentType)
				{
				case MseeageType.MseeageType_System:
					this.initJiaobiao(go_SysMailJBiao,lab_SysMailJBiao,--CommonData.uReadMail.uReadSysMailNum);
					break;
				case MseeageType.MseeageType_Friends:
					this.initJiaobiao(go_UserMailJBiao,lab_UserMailJBiao,--CommonData.uReadMail.uReadNorMailNum);					
					break;
				default:
					break;
				}
			}
			//向服务器发送已读消息访包
			Dictionary<string,object> msg=new Dictionary<string,object>();
			List<object> ids=new List<object>();
			ids.Add(itemScript.id);
			msg["ids"]=ids;
			SendOP(OpManager.OP_MAIL_SET_READ,msg);
			
			itemScript.IsRead=true;
			// The item's name holds the mail id that was set when the list was built.
			MainControll.GetInstance().ShowSeeMailView(int.Parse(target.name));
		}
		//向服务器索要消息包
		private void SendGetMessagePackage(int type)
		{
			// page is always 0 and type is the tab index plus one. The reply arrives at
			// ServerResultHandler, which closes WaitingView.
			Dictionary<string,object> msg=new Dictionary<string,object>();
			msg["type"]=type;
			msg["page"]=0;
			SendOP(OpManager.OP_Mail_INFO,msg,true);
		}
		/// <summary>
		/// 移除父物体下的所有子孙级物体
		/// </summary>
		/// <param name='parent'>
		/// 要清除的父结点
		/// </param>
		private void ClearData(GameObject parent)
		{
			//判定给现实的邮件的物体是否已被加载，如果是被加载邮件长列表销毁，数据也随之销毁
			MailItemScript[] mailChild=parent.GetComponentsInChildren<MailItemScript>();
			// Both item kinds are searched, so this one method clears any of the four list
			// parents.
			if(mailChild!=null)
			{
				foreach(MailItemScript temp in mailChild)
				{
					// Unity carries out Destroy at the end of the frame, so the old items still
					// exist while a new list is created right after this call.
					UnityEngine.Object.Destroy(temp.gameObject);
				}
			}
			//判定战报列表是否已被加载，如果加载将其销毁
			ReportItemScript[] Childlist=parent.GetComponentsInChildren<ReportItemScript>();
			if(Childlist!=null)
			{
				foreach(ReportItemScript temp in Childlist)
				{
					UnityEngine.Object.Destroy(temp.gameObject);
				}
			}
		}

		
		/// <summary>
		/// Receives the id from a report item's button. The content reply arrives at
		/// DealMailContentPackage.
		/// </summary>
		private void SeeReportButtonOnClickHandler(int id)
		{
			Dictionary<string,object> msg=new Dictionary<string,object>();
			msg["id"]=id;
			SendOP(OpManager.OP_Mail_SEE_INFO,msg,true);
		}
		
		
		/// <summary>
		/// 查看戰報相關包
		/// </summary>
		private void DealMailContentPackage(int receiveOP,Dictionary<string,object> msg)
		{
			WaitingView.Close();
			// Only a ret of 0 is handled, and a missing content dictionary leaves the view
			// unchanged.
			if((int)msg["ret"]==0)
			{
				m_currentSelectWarId=GetSafeIntValue(msg,"warid");
				Dictionary<string,object> racewar=GetSafeDictionaryValue(msg,"content");
				if(racewar!=null)
				{
					//整理胜利奖励
					ZhanBao zhanbaoScript=new ZhanBao();
					// settlement is read by position. Entries 0 to 4 go to the legion, hero exp,
					// gold, food and exp rewards, so the list needs at least five entries.
					List<object> settlement=GetSafeListValue(racewar,"settlement");
					if(settlement!=null)
					{
						zhanbaoScript.rewardLegion=(int)settlement[0];
						zhanbaoScript.rewardHeroExp=(int)settlement[1];
						zhanbaoScript.rewardGold=(int)settlement[2];
						zhanbaoScript.rewardFood=(int)settlement[3];
						zhanbaoScript.rewardExp=(int)settlement[4];
					}
					// star is read from the outer msg, not from content.
					zhanbaoScript.star=GetSafeIntValue(msg,"istar");
					zhanbaoScript.myZhansun=new List<Zhansun>();
					zhanbaoScript.enemyZhansun=new List<Zhansun>();
					
					// ddead collects the left side's losses from ldead and rdead collects the
					// right side's. Which side counts as the player's is decided by the tab
					// further down.
					List<Zhansun> ddead=new List<Zhansun>();//左
					List<Zhansun> rdead=new List<Zhansun>();//右
					
					//损失
					List<object> ldead=GetSafeListValue(racewar,"ldead");
					List<object> ldeadrecover=GetSafeListValue(racewar,"ldeadrecover");
					if(ldead!=null)
					{
						// Each entry is [soldierId, count]. The first recover entry with the same
						// soldier id supplies extraNum; for example, ldead [[5,30]] with
						// ldeadrecover [[5,12]] gives soldier 5, 30 lost, extraNum 12.
						foreach (List<object> tmpItem in ldead)
						{
							Zhansun zhansun=new Zhansun();
							zhansun.soldierId=(int)tmpItem[0];
							zhansun.soldierNum=(int)tmpItem[1];
							if(ldeadrecover!=null)
							{
								foreach (List<object> tmpItemRecover in ldeadrecover)
								{
									if((int)tmpItemRecover[0]==zhansun.soldierId)
									{
										zhansun.extraNum=(int)tmpItemRecover[1];
										break;
									}
								}}
							ddead.Add(zhansun);
						}
					}
					List<object> rdeadList=GetSafeListValue(racewar,"rdead");
					List<object> rdeadrecover=GetSafeListValue(racewar,"rdeadrecover");
					if(rdeadList!=null)
					{
						foreach (List<object> tmpItem in rdeadList)
						{
							// Null entries in the right-side list are skipped.
							if(tmpItem!=null)
							{
								Zhansun zhansun=new Zhansun();
								zhansun.soldierId=(int)tmpItem[0];
								zhansun.soldierNum=(int)tmpItem[1];
								if(rdeadrecover!=null)
								{
									foreach (List<object> tmpItemRecover in rdeadrecover)
									{
										if((int)tmpItemRecover[0]==zhansun.soldierId)
										{
											zhansun.extraNum=(int)tmpItemRecover[1];
											break;
										}
									}
								}
								rdead.Add(zhansun);
							}
						}
					}
					
					
					// When iswin is missing, isWin keeps its default. A value of 0 means a loss
					// and any other value means a win.
					if(racewar.ContainsKey("iswin"))
					{
						int win=GetSafeIntValue(racewar,"iswin");
						if(win==0)
						{
							zhanbaoScript.isWin=false;
						}
						else
						{
							zhanbaoScript.isWin=true;
						}
					}
					
					//掠夺
					if(racewar.ContainsKey("plunder"))
					{
						// plunder is read by position as [gold, food].
						List<object> ret7=GetSafeListValue(racewar,"plunder");
						zhanbaoScript.plunderGold=(int)ret7[0];
						zhanbaoScript.plunderFood=(int)ret7[1];
					}
					
					//队长 明细 暂时判定为多出来的武将带兵收益 lother
					List<object> lother=GetSafeListValue(racewar,"addplunder");
					// addplunder is [gold, food] and is applied only when present.
					if(lother!=null)
					{
						zhanbaoScript.addPlunderGold=(int)lother[0];
						zhanbaoScript.addPlunderFood=(int)lother[1];
					}
					
					// The report window is created once and reused for later reports. Each time it
					// is reparented under this window at z -5, and goAll starts at local y 700,
					// the height the close tween returns it to.
					if(m_ReportView==null)
					{
					GameObject zhanBaoWindow=ResourcesManager.GetWindowObject(WindowType.WindowType_BattlefieldReport);
					m_ReportView=zhanBaoWindow.GetComponent<ZhanBaoWindow>();
					}
					
					m_ReportView.gameObject.transform.parent=gameObject.transform;
					m_ReportView.gameObject.transform.localPosition=new Vector3(0,0,-5);
					m_ReportView.gameObject.transform.localScale=Vector3.one;
					m_ReportView.goAll.transform.localPosition=new Vector3(0,700,0);
					// The callbacks are bound again each time a report opens, so close and replay
					// always act on this window.
					m_ReportView.OnCloseClick=ReportViewCloseOnClackHandler;
					m_ReportView.OnLookBackClick=ReportViewLookBackHandler;
					m_ReportView.Show(true,false);
					NGUITools.SetActive(m_ReportView.goMask,true);
					NGUITools.SetActive(m_ReportView.go_Extra,true);
					
					// On the attack tab the left side is the player's, and extras come from
					// lotherinfo. On the defense tab the sides swap and extras come from
					// rotherinfo. From any other tab the panel shows without InitWithZhanBao.
					if(m_currentType==MseeageType.MseeageType_Attack)
					{
						zhanbaoScript.myZhansun=ddead;
						//加上武将名字 lheroname rheroname
						//加上武将pid lheropid rheropid
						zhanbaoScript.myHeroName=GetSafeStringValue(racewar,"lheroname");
						zhanbaoScript.myHeroPid=GetSafeIntValue(racewar,"lheropid");
						zhanbaoScript.enemyZhansun=rdead;
						
						zhanbaoScript.enemyHeroName=GetSafeStringValue(racewar,"rheroname");
						zhanbaoScript.enemyHeroPid=GetSafeIntValue(racewar,"rheropid");
						
						//附加信息 lother
						List<object> lotherinfo=GetSafeListValue(racewar,"lotherinfo");
						// Extra rewards are applied only when the list has at least five entries.
						if(lotherinfo!=null&&lotherinfo.Count>=5)
						{
							zhanbaoScript.extraLegion=(int)lotherinfo[0];
							zhanbaoScript.extraHeroExp=(int)lotherinfo[1];
							zhanbaoScript.extraGold=(int)lotherinfo[2];
							zhanbaoScript.extraFood=(int)lotherinfo[3];
							zhanbaoScript.extraExp=(int)lotherinfo[4];
						}
						m_ReportView.InitWithZhanBao(zhanbaoScript,ReportType.RT_MailReportAttack);
					}
					else if(m_currentType==MseeageType.MseeageType_Defend)
					{
						zhanbaoScript.enemyZhansun=ddead;
						zhanbaoScript.enemyHeroName=GetSafeStringValue(racewar,"lheroname");
						zhanbaoScript.enemyHeroPid=GetSafeIntValue(racewar,"lheropid");
						
						zhanbaoScript.myZhansun=rdead;
						zhanbaoScript.myHeroName=GetSafeStringValue(racewar,"rheroname");
						zhanbaoScript.myHeroPid=GetSafeIntValue(racewar,"rheropid");
						
						List<object> rotherinfo=GetSafeListValue(racewar,"rotherinfo");
						if(rotherinfo!=null&&rotherinfo.Count>=5)
						{
							zhanbaoScript.extraLegion=(int)rotherinfo[0];
							zhanbaoScript.extraHeroExp=(int)rotherinfo[1];
							zhanbaoScript.extraGold=(int)rotherinfo[2];
							zhanbaoScript.extraFood=(int)rotherinfo[3];
							zhanbaoScript.extraExp=(int)rotherinfo[4];
						}
						m_ReportView.InitWithZhanBao(zhanbaoScript,ReportType.RT_MailReportDef);
					}
					
					//面板弹出
					iTween.MoveTo(m_ReportView.goAll,iTween.Hash("y",20,"time",1f,"islocal",true,"onComplete", "stateChange",
						"onCompleteTarget", this.gameObject));
					IsReportShowed=true;
				}
			}
		}
		
		/// <summary>
		/// 关闭战报界面
		/// </summary>
		private void ReportViewCloseOnClackHandler()
		{
			// Clearing the flag first lets stateChange hide the report window when the 1.5 second
			// slide back to y 700 ends.
			IsReportShowed=false;
			NGUITools.SetActive(m_ReportView.goMask,false);
			iTween.MoveTo(m_ReportView.goAll,iTween.Hash("y",700,"time",1.5f,"islocal",true,"onComplete", "stateChange",
				"onCompleteTarget", gameObject));
		}
		/// <summary>
		/// 关闭战报相关视图时调用的方法，更改视图状态
		/// </summary>
		private void stateChange()
		{
			// Called when a tween finishes and from the cancel button. It hides the window only
			// when no report is marked shown.
			if(m_ReportView!=null&&IsReportShowed==false)
			{
				m_ReportView.Show(false,false);
			}
		}
		/// <summary>
		/// Replays the last opened report by its warid. The reply goes to LockagainBattle.
		/// </summary>
		private void ReportViewLookBackHandler()
		{
			Dictionary<string,object> msg=new Dictionary<string,object>();
			msg["id"]=m_currentSelectWarId;
			SendOP(OpManager.OP_WAR_OBJ,msg,true);
		}
		
		/// <summary>
		/// 查看再次确认战斗
		/// </summary>
		private void LockagainBattle(int receiveOP,Dictionary<string,object> msg)
		{
			WaitingView.Close();
			if((int)msg["ret"]==0)
			{
				// The whole reply is parsed into BattleData and handed to the scene controller for
				// replay.
				BattleData data=BattleData.LoadFromBattleJson(msg);
				SceneGameController.GetInstance().RePlayBattle(data);
			}
		}
		/// <summary>
		/// The badge shows the count when it is above zero and hides at zero or below.
		/// </summary>
		private void initJiaobiao(GameObject jiaobiao, UILabel label, int uReadNum)
		{
			if(uReadNum>0)
			{
				NGUITools.SetActive(jiaobiao,true);
				label.text = uReadNum.ToString();
			}
			else
			{
				NGUITools.SetActive(jiaobiao,false);
			}
		}
		//清空邮件按钮事件
		private void ClearOnClickHandler(GameObject target)
		{
			// Asks for confirmation using localized text 2000555. DelMailConfigHandler receives
			// the answer.
			ConfigWindow.Show(LanguageManager.GetInstance().Get(2000555),null,DelMailConfigHandler);
		}
		//删除邮件消息
		private void DeleteMailHandler(int receiveOP, Dictionary<string,object> msg)
		{
			WaitingView.Close();
			if((int)msg["ret"]==0)
			{
				//清空对应菜单栏的红色小叹号，以及左侧红色小图标的红色小叹号
				//对于系统邮件和玩家邮件相应的菜单栏存在的红色小叹号
				//针对删除前红色小叹号为零的类型不用再发送已读消息，直接重新获取对应列表信息
				ArrayList list=null;
				// For the two mail tabs, the tab's unread count is taken off the total and set to
				// zero; for example, a total of 7 with 3 system unread leaves 4. Report tabs
				// change no counts and send no read notice.
				switch(m_currentType)
				{
				case MseeageType.MseeageType_System:
					CommonData.uReadMail.UReadTolMailNum-=CommonData.uReadMail.uReadSysMailNum;
					CommonData.uReadMail.uReadSysMailNum=0;
					initJiaobiao(go_SysMailJBiao,lab_SysMailJBiao,0);
					list=_sysMailList;
					break;
				case MseeageType.MseeageType_Friends:
					CommonData.uReadMail.UReadTolMailNum-=CommonData.uReadMail.uReadNorMailNum;
					CommonData.uReadMail.uReadNorMailNum=0;
					initJiaobiao(go_UserMailJBiao,lab_UserMailJBiao,0);
					list=_userMailList;
					break;
				case MseeageType.MseeageType_Attack:
					break;
				case MseeageType.MseeageType_Defend:
					break;
				default:
					break;
				}
				//发送已读消息包
				if(list!=null)
				{
					Dictionary<string,object> msg1=new Dictionary<string,object>();
					List<object> ids=new List<object>();
					foreach(GameObject obj in list)
					{
						// Unity objects that have been destroyed compare equal to null, so items
						// already removed are left out of the notice.
						if(obj!=null)
						{
							ids.Add(obj.GetComponent<MailItemScript>().id);
						}
					}
					msg1["ids"]=ids;
					SendOP(OpManager.OP_MAIL_SET_READ,msg1);
				}
				//发送请求最新数据邮件包重置
				SendGetMessagePackage((int)m_currentType+1);
				
				return;
			}

		}
		private void DelMailConfigHandler(bool select)
		{
			if(select==true)
			{
				Dictionary<string,object> msg=new Dictionary<string,object>();
				msg["playerid"]=CommonData.User.id;
				// Deletes all mail in the current tab for this player. The type uses the same
				// tab-index-plus-one numbering as the fetch requests.
				msg["type"]=(int)m_currentType+1;
				SendOP(OpManager.OP_Mail_DEL,msg,true);
			}
		}
		
}
