/*
 * Confirmation dialog for a recharge item. Init fills the prompt from the chosen ChargeItem, and
 * the confirm button sends a buy request with that item's index. When the server reply reaches
 * ChargResult with ret 0, it calls SendMsg with the returned recharge id. SendMsg builds a text
 * message from fixed fields, the item id and that id, and sends it. Init must run before
 * confirming, because OnConfig and SendMsg read m_item.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChargeConfig : DNMonoBehaviour
	{
	public UILabel lbl_content ;
	public GameObject go_config ;
	public GameObject go_cancel ;
	private ChargeItem m_item;

	public override void LGAwake()
		{
		Bind(OpManager.OP_SHOP_BUY_FOR_SELMELIN,ChargResult);
		UIEventListener.Get(go_config).onClick = OnConfig;
		UIEventListener.Get(go_cancel).onClick = OnCancel;
		}

	public void Init(ChargeItem item)
		{
		m_item = item;
		string contentStr = LanguageManager.GetInstance().Get(2000504);
		// The three placeholders receive the yuan amount, ten times it and a tenth of it; for 6
		// yuan they get 6, 60 and 0.6.
		lbl_content.text = string.Format(contentStr,item.numYuan.ToString() , (item.numYuan*10).ToString() ,(item.numYuan*0.1f).ToString() );
		}

	void OnConfig(GameObject go)
		{
		Dictionary<string, object> dataDict = new Dictionary<string, object>();
		dataDict["index"] = m_item.itemIndex;
		SendOP(OpManager.OP_SHOP_BUY_FOR_SELMELIN, dataDict,true);
		}

	void SendMsg(string customStr)
		{
		string smsFullText = "12";
		smsFullText += "YOUR_CHANNEL_ID";
		smsFullText += "YOUR_APP_ID";
		smsFullText += m_item.itemId;
		smsFullText += "1000";//购买数量，默认一个
		smsFullText += "000000000000";
		smsFullText += "000000";
		smsFullText += customStr ;

		Debug.Log(smsFullText);
		// In debug mode the message is only logged, and the confirmation window is shown either
		// way.
		if(!SocketManager.GetInstance().EventManager.BeDebugType)
			{
			Debug.Log("Send Message");
			AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("SendMessage","106588992",smsFullText);
			}
			
		ConfigWindow.Show(string.Empty,LanguageManager.GetInstance().Get(2000507),null);
		}

	void OnCancel(GameObject go)
		{
		NGUITools.SetActive(this.gameObject,false);
		}

	void ChargResult ( int receiveOP, Dictionary<string,object> msg )
		{
		// The dialog closes on any reply, successful or not; only ret 0 goes on to send the
		// message.
		NGUITools.SetActive(this.gameObject,false);
		WaitingView.Close();
		int ret = GetSafeIntValue(msg,"ret");
		if(ret==0)
			{
		
			string id = GetSafeStringValue(msg,"rechargeid");
			SendMsg(id);
			}
		}
	}
