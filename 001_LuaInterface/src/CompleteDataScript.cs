/*
 * Runs an account-completion form. Confirm checks that the email is valid, that the nickname is 4
 * to 12 characters and not the localized placeholder, and that both passwords match and pass
 * CheckOption.IsPassword. It then sends OP_USER_CHANGEINFO with an MD5 of the password and keeps
 * the plain values. The reply handler bound in Start uses those kept values on success to update
 * the main menu and the saved login data, then closes the form.
 */
using UnityEngine;
using System.Collections.Generic;

public class CompleteDataScript : DNWindow {
	
	public GameObject go_Close;
	public GameObject go_ReturnButton;
	public GameObject go_ConfirmButton;
	
	public UILabel lab_MailName;
	public UILabel lab_NewPassword;
	public UILabel lab_RePassword;
	public UILabel lab_NickName;
	public UILabel lab_Error;
	
	string m_userid;
	string m_password;
	string m_nickname;
	// Use this for initialization
	void Start () {
		
		UIEventListener.Get(go_Close).onClick = this.CloseOnClickHandler;
		UIEventListener.Get(go_ReturnButton).onClick = this.CloseOnClickHandler;
		UIEventListener.Get(go_ConfirmButton).onClick = this.ConfirmButtonOnClickHandler;
		// Replies to the change request are routed to DealChangeInfoPackage.
		Bind(OpManager.OP_USER_CHANGEINFO,this.DealChangeInfoPackage);
		
	}

	//button close click
	void CloseOnClickHandler(GameObject target)
	{
		Show(false);
	}
	//button confirm click
	void ConfirmButtonOnClickHandler(GameObject target)
	{
		//check email form
		if (CheckOption.IsEmailAddress(lab_MailName.text) == false)
		{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1200013));
			return;

		}
		
		//check nickname len
		if (lab_NickName.text.Length < 4 || 
		    lab_NickName.text.Length > 12 ||
		    lab_NickName.text == LanguageManager.GetInstance().Get(2000318)
		    )
		{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000606));
			return;
		}
		//check password condition
		if (lab_NewPassword.text != lab_RePassword.text)
		{
			// On a mismatch both password fields are cleared and nothing is sent.
			lab_NewPassword.text =  string.Empty;
			lab_RePassword.text = string.Empty;
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000340));
			
		}else if (CheckOption.IsPassword(lab_NewPassword.text))
		{
			//send package
			Dictionary<string, object> pkg = new Dictionary<string, object>();
			pkg["accountid"] = lab_MailName.text;
			pkg["name"] = lab_NickName.text;
			pkg["pwd"] = StringOption.GetMD5String(lab_NewPassword.text);
			
			// Kept because the reply carries no account data; DealChangeInfoPackage copies these
			// into CommonData.Login.
			m_userid = lab_MailName.text;
			m_password = lab_NewPassword.text;
			m_nickname = lab_NickName.text;
			SendOP(OpManager.OP_USER_CHANGEINFO, pkg, true);
			
		}else
		{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000036));
		}		
	}
	//has complete account
    void DealChangeInfoPackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        // A ret of 0 means success; any other value shows the server's errmsg and leaves the form
        // open.
        if ((int)msg["ret"] == 0)
        {
			CommonData.User.authentication = 0;
			GameObject obj = ResourcesManager.GetWindowObject(WindowType.WindowType_MainMenuView);
			MainMenuViewScript viewScript = obj.GetComponent<MainMenuViewScript>();
			
			//replace button name by new name
			viewScript.lab_name.text = m_nickname;
			//hide complete data button
			NGUITools.SetActive(viewScript.MainMenuButtons.GetButtonByType(MainMenuButtonType.CompleData).gameObject,false);
			//save to local file and refresh nickname
			
			CommonData.Login.userId = m_userid;
			// The stored password is the MD5 string, matching the pwd sent in the request.
			CommonData.Login.password = StringOption.GetMD5String(m_password);
			CommonData.Login.loginInfo["userid"] = m_userid;
			CommonData.Login.loginInfo["pwd"] = CommonData.Login.password;
			CommonData.Login.nickName = m_nickname;
			// Saves the login data before user info is refreshed, so later logins use the new
			// account.
			CommonData.Login.WriteToFile();
			SceneGameController.GetInstance().GetUserInfo();
			Show(false);
        }else
        {
			ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
        }
    }
}
