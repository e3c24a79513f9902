/*
 * Routes chat traffic between the server and the chat UI. Awake binds OP_CHAT replies, which carry
 * one message, and OP_C_CHAT replies, whose "chats" list holds stored offline messages. Both feed
 * MsgHandler, which builds a ChatItemInfo, adds it to the chat view unless its channel is 5, and
 * then shows a one-line summary on the main screen unless the beginner guide is running. SendMsg
 * and SendRequestMsg forward caller dictionaries unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChatManager : DNMonoBehaviour
{
	/// <summary>
	/// Finds the scene's ChatManager on the first call and caches it; returns null while none
	/// exists.
	/// </summary>
	public static ChatManager GetInstance()
	{
		if( null == _instance )
		{
			_instance = FindObjectOfType(typeof(ChatManager)) as ChatManager;
		}

		return _instance;
	}

	#region 成员
	private static ChatManager _instance = null;
	#endregion
	
	#region 方法
	#region UnityMonoBehaviour
	void Awake()
	{
		Debug.Log("ChatManager Init!");
		
		Bind ( OpManager.OP_CHAT,      					ServerResultHandler ); //聊天服务器端回包

		Bind ( OpManager.OP_C_CHAT,						ServerOffLineMsgHandler ); //离线消息
	}
	#endregion
	/// <summary>
	/// 聊天内容
	/// </summary>
	/// <value>The chat data.</value>
	private List<List<ChatItemInfo>>_chatData=new List<List<ChatItemInfo>>();
	public void SendMsg(Dictionary<string,object> data)
	{
		SendOP( OpManager.OP_CHAT, data );
	}
	//拉消息
	public void SendRequestMsg(Dictionary<string,object> data)
	{
		SendOP( OpManager.OP_C_CHAT, data );
	}

	void ServerResultHandler(int receiveOP,Dictionary<string,object>msg)
	{
		MsgHandler(msg);
	}

	//离线消息
	void ServerOffLineMsgHandler(int receiveOP,Dictionary<string,object>msg)
	{
		List<object> list = GetSafeListValue(msg,"chats");
		if( null != list )
		{
			foreach( Dictionary<string,object> data in list )
			{
				//调用聊天处理方
				MsgHandler(data );
			}
		}
	}

	void MsgHandler(Dictionary<string,object>msg)
	{
		GameObject chatWindow = ResourcesManager.GetWindowObject( WindowType.WindowType_ChatView );
		ChatViewScript chatView = chatWindow.GetComponent< ChatViewScript > ();

		// A nonzero ret drops the message, and a reply without ret is processed as a message.
		if( msg.ContainsKey( "ret" ) && (int)msg["ret"] != 0 ) return;

		ChatItemInfo item = new ChatItemInfo();
		item.sender = GetSafeStringValue(msg,"sender");
		item.id		= GetSafeIntValue(msg,"id");					
		item.channel = GetSafeIntValue(msg,"channel");
		item.receiver = GetSafeStringValue(msg,"receiver");
		// The msg field is itself a JSON string, and its "content" entry supplies the summary text
		// below.
		item.msg = Json.Deserialize( (string) GetSafeStringValue(msg,"msg") ) as Dictionary<string,object>;

		if( 5 != item.channel )
		{
			chatView.AddItem( item );
		}

		// While the guide is active the item still reaches the chat view, but the main-screen
		// summary is skipped.
		if( null != BeginnersGuideController.GetInstance() && BeginnersGuideController.GetInstance().b_isGuide ) return ;

		// Channel 3 shows the content alone; every other channel prefixes the sender's name.
		if( 3 == item.channel  )
		{
			MainControll.GetInstance().ShowChatInfo( item.msg["content"].ToString() );
		}
		else
		{

			//youxi	把玩家名字修改为蓝色
			MainControll.GetInstance().ShowChatInfo("[4F92D6]" + item.sender + " [-]: "+ item.msg["content"].ToString ());
		}
	}
	#endregion
}
