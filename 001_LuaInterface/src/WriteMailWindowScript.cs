/*
 * Runs a single write-mail dialog. The static Show fills in the receiver and clears the fields of
 * the one cached instance, and m_bopen keeps a second dialog from opening. OK needs a title; it
 * closes the dialog, then sends OP_MAIL_SEND with the receiver as a one-element id list plus the
 * title and content. Closing turns touch input back on only when no other window is open, and a
 * successful reply shows a localized message.
 */
using UnityEngine;
using System.Collections.Generic;

public class WriteMailWindowScript : DNWindow {


	public GameObject go_OKBtn;
	public GameObject go_CloseBtn;
	public UILabel lab_Title, lab_Text, lab_Receiver;

	// 引用
	static WriteMailWindowScript instance;
	/// <summary>
	/// Static open flag shared by every call to Show. It is set there and cleared only in
	/// OnSelectCancel, which OK also calls.
	/// </summary>
	static bool m_bopen = false;
	private int m_FriendID;

	public override void LGAwake(){
		UIEventListener.Get (go_OKBtn).onClick = OnSelectOk;
		UIEventListener.Get (go_CloseBtn).onClick = OnSelectCancel;

		Bind (OpManager.OP_MAIL_SEND, MailSendSerRetHandler);

	}

	// 外部引用
	public static void Show(string name, int friendID){
		
		if(!m_bopen){
			if(instance == null){
				GameObject obj = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_WriteMailView);
				
				if (obj == null)
				{
					Debug.LogError("WriteMailView could not found");
					return ;
				}
				
				obj.transform.localPosition = new Vector3(0, 0, -100);
				
				instance = obj.GetComponent<WriteMailWindowScript>();
				if(instance == null)
				{
					Debug.LogError("no instance");
				}

			}

			instance.lab_Receiver.text = name;
			instance.m_FriendID = friendID;

			instance.lab_Title.text = string.Empty;
			instance.lab_Text.text = string.Empty;
			

			
			NGUITools.SetActive(instance.gameObject, true);
			m_bopen = true;
		}
		else{
			Debug.Log("can not show two at one time");
		}
	}

	// 发送信息
	private void OnSelectOk(GameObject go){
		if (lab_Title.text == string.Empty)
		{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000320));
			return;
		}

		// The dialog is closed before sending; the label texts are still read below.
		OnSelectCancel (gameObject);

		Dictionary<string, object> paramList = new Dictionary<string, object> ();

		List<int> vector = new List<int>();
		vector.Add(m_FriendID);

		paramList["receiver"] = vector ;
		paramList ["title"] = lab_Title.text;
		paramList ["content"] = lab_Text.text;

		SendOP (OpManager.OP_MAIL_SEND,paramList);
	}

	void OnSelectCancel(GameObject go){
		NGUITools.SetActive(gameObject, false);
		m_bopen = false;
		
		// 解除锁屏状态
		if (DNWindow.m_OpenWinList.Count == 0)
		{
			TouchControler.isTouchAble = true;
		}
		else
		{
			TouchControler.isTouchAble = false;
		}
	}

	// 发送callback
	void MailSendSerRetHandler(int receiveOP, Dictionary<string, object> msg){
		if ((int)msg["ret"] == 0)
		{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000155));
		}
	}
}
