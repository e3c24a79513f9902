/*
 * Runs a recruitment window that lists generals in a fixed set of slots. LGAwake wires the clicks
 * and binds four server ops. init() asks for the list for the current manor, and
 * ListServerResultHandler fills each slot: it unlocks filled slots and locks empty ones. Clicking
 * a filled slot's item, or one of the three mode buttons, sends a request, but only when
 * BReceivedOP allows that op. A success reply (ret 0) to recruit, add or update calls init()
 * again, so the slots redraw after each change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GeneralRecViewScript : DNWindow
{
	//武将单元格列表---------
	public List<GameObject> m_GRItemLIst;//武将列表
	//-----------------------
	//按钮-------------------
	public GameObject Cancel;//取消按钮
	
	public GameObject go_putong;
	public GameObject go_guangna;
	public GameObject go_tianxia;
	//-----------------------
	private GameObject _confirm;//确认对话框
	private UILabel _timer;		//对话框下冷却时间文本标示
	
	private DateTime _nextTime;//强制招募冷却时间
	private int _type;//武将招募的方式，1－强制招募，0－武将招募
	private int _index;//招募武将的ID
	private List<object> _serData;
	
	public override void LGAwake ()
	{
		UIEventListener.Get( Cancel ).onClick	  	=	new UIEventListener.VoidDelegate( CancelOnClickHandler );

		
		//添加to武将列表的事件
		int i ;
		// ItemOnClickHandler reads the clicked object's name as an index into _serData, so it
		// needs ListServerResultHandler to have run first to rename the slots and store the data.
		for (i = 0; i < m_GRItemLIst.Count; i++) 
		{
			GameObject obj	=	m_GRItemLIst[i] as GameObject;
			UIEventListener.Get( obj ).onClick	=	new UIEventListener.VoidDelegate( ItemOnClickHandler );
		}
		// The three buttons share one handler, which tells them apart only by the m_index of their
		// PublicButton1Script, sent as "type".
		UIEventListener.Get( go_putong ).onClick	=	new UIEventListener.VoidDelegate( BtnOnClickHandler );
		UIEventListener.Get( go_guangna ).onClick	=	new UIEventListener.VoidDelegate( BtnOnClickHandler );
		UIEventListener.Get( go_tianxia ).onClick	=	new UIEventListener.VoidDelegate( BtnOnClickHandler );
		//绑定武将列表操作消息
		this.Bind(OpManager.OP_GENERAL_LIST , new SocketEventManager.RecvMsgEventHandler(ListServerResultHandler));
		//绑定武将招募的消息
		this.Bind(OpManager.OP_GENERAL_RECRUI , new	SocketEventManager.RecvMsgEventHandler(ServerResultHandler ) );
		//绑定武将添加消息
		this.Bind(OpManager.OP_GENERAL_ADD , new	SocketEventManager.RecvMsgEventHandler(ServerResultHandler ) );
		//绑定武将招募方式交换的消息
		this.Bind(OpManager.OP_GENERAL_UPDATE , new	SocketEventManager.RecvMsgEventHandler(UpdateServerResultHandler ) );
	}

	void BtnOnClickHandler(GameObject target)
	{
		// Nothing is sent unless BReceivedOP reports true for this op.
		if(BReceivedOP(OpManager.OP_GENERAL_UPDATE))
		{
			Dictionary<string, System.Object>	dic	 	=	new  Dictionary<string, System.Object>();
			dic["manorid"]	=	CommonData.CurrentManorId;
			
			PublicButton1Script	tmp	=	target.GetComponent<PublicButton1Script>();
			dic["type"]		=	tmp.m_index;
			SendOP( OpManager.OP_GENERAL_UPDATE , dic );
		}
	}
	private void UpdateServerResultHandler(int receiveOP,Dictionary<string, System.Object>	msg)
	{
		// A reply without a "ret" entry, or with a value that is not a boxed int, throws at this
		// cast.
		int	ret		=	(int)msg["ret"];
		if( ret == 0 )
		{
			init();
		}
	}
	
	/// <summary>
	/// Takes the value that GRItemScript passes through its ItemClickHandler event and sends it as
	/// the "id" of a recruit request for the current manor.
	/// </summary>
	private void GRItemOnClickHandler(int index)
	{	
		if(BReceivedOP(OpManager.OP_GENERAL_RECRUI))
		{
			Dictionary<string, System.Object>	dic	 	=	new  Dictionary<string, System.Object>();
			dic["manorid"]	=	CommonData.CurrentManorId;
			dic["id"]		=	index;	
			SendOP( OpManager.OP_GENERAL_RECRUI , dic );
		}
	}
	
	private void ConfirmOnClickHandler()
	{
		Dictionary<string, System.Object>	dic	 	=	new  Dictionary<string, System.Object>();
		
		// When _type is 0, the stored _index goes straight out as the id with confirm set to 1.
		// Otherwise the id is read from the "general_heroes" view data at _index.
		if(_type==0)//招募武将
		{
			if(BReceivedOP(OpManager.OP_GENERAL_ADD))
			{
				dic["manorid"]	=	CommonData.CurrentManorId;
				dic["id"]		=	_index;
				dic["confirm"]	=	1;
				
				SendOP( OpManager.OP_GENERAL_ADD , dic );
			}
		}
		else//强制招募
		{
			if(BReceivedOP(OpManager.OP_GENERAL_ADD))
			{
				Dictionary<string, System.Object>	tmp	 	=	new  Dictionary<string, System.Object>();
				tmp	=	ViewDataManager.GetInstance().GetDataOfItem("general_heroes",_index);
				dic["manorid"]	=	CommonData.CurrentManorId;
				dic["id"]			=	tmp["id"];
				
				SendOP( OpManager.OP_GENERAL_RECRUI , dic );
			}
		}
	}
	
	private void ServerResultHandler(int receiveOP,Dictionary<string, System.Object>	msg)
	{
		int	ret		=	(int)msg["ret"];
		if( ret == 0 )
		{
			init();
		}

	}
		
	private void ListServerResultHandler(int receiveOP,Dictionary<string, System.Object>	msg)
	{
		// _serData is kept so that ItemOnClickHandler can look a slot up later. The loop runs over
		// every slot, so "heroes" must hold at least that many entries: with 3 slots and 2 heroes,
		// _serData[2] throws.
		_serData			=	msg["heroes"] as List<object>;
		int i;
		for (i = 0; i < m_GRItemLIst.Count; i++) 
		{
			Dictionary<string, System.Object>	_temp	=	_serData[i] as Dictionary<string, System.Object>;
			// An "empty" value of 0 means the slot holds a general. Any other value locks the
			// slot.
			int res 		    = (int)GetSafeIntValue(_temp,"empty");
			
			GameObject obj	=	m_GRItemLIst[i] as GameObject;
			// The slot's index becomes its name, which ItemOnClickHandler parses back.
			obj.name		=	i.ToString();
			
			GRItemScript  grTmp			=	obj.GetComponent<GRItemScript>();
			if(res == 0)//武将不为空
			{
				grTmp.ItemClickHandler   +=   new GRItemScript.ItemClickDelegate(GRItemOnClickHandler);
				grTmp.Updata(_temp);
				grTmp.UnLock();
			}
			else//空的
			{
				// Lock gets a 1-based slot number, so slot 0 calls Lock(1).
				grTmp.Lock(i+1);
			}
		}
	}
	
	/// <summary>
	/// The reply comes back through ListServerResultHandler. This is also the refresh step after
	/// every successful update, recruit or add.
	/// </summary>
	public void init()
	{
		Dictionary<string, System.Object>	dic	 	=	new  Dictionary<string, System.Object>();
		dic["manorid"]		=	CommonData.CurrentManorId;
		SendOP( OpManager.OP_GENERAL_LIST , dic );
	}
	
	private void CancelOnClickHandler(GameObject target)
	{
		
		// Closing also clears the OptionOpen state.
		this.Show(false);
		StateManager.GetInstance().setState(StateType.OptionOpen, false);
	}
		
	
	private void ItemOnClickHandler(GameObject target)
	{	
		GRItemScript  grTmp			=	target.GetComponent<GRItemScript>();
		int index					=	int.Parse(target.name);
		Dictionary<string, System.Object> _temp =	_serData[index] as Dictionary<string, System.Object>;	
		int res 		    		= (int)GetSafeIntValue(_temp,"empty");
		
		if(res == 0)
		{
		}
	}
	
	public override void Show(bool bopen)
	{
		base.Show(bopen);
	}
}
