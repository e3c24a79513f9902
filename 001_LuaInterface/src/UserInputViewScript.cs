/*
 * Account and password entry window used for registering, logging in or binding. LGAwake wires the
 * buttons, caches the two input labels and records their starting texts. SetType clears the fields
 * and shows or hides the hint labels. Confirm validates the account according to the mode and then
 * the password, and raises PlayOnClickHandler with both texts. If both still equal the recorded
 * starting values, it shows a message window instead. Cancel returns to the start view.
 */
using UnityEngine;


/// <summary>
/// User input view 输入用户名的窗口
/// </summary>
public class UserInputViewScript : DNMonoBehaviour
{
    #region Param
    /// <summary>
    /// Receives the account text and password text from Confirm.
    /// </summary>
    public delegate void PlayDelegate(string name, string pass);

    public event PlayDelegate PlayOnClickHandler;
    public GameObject Confirm;
    public GameObject Cancel;
    public UILabel Error;
    public GameObject Input1;
    public GameObject Input2;
    public UILabel lbl_UserNameTishi;
    public UILabel lbl_passwordTishi;
    public GameObject Btn;
    public UILabel _input1;
    public UILabel _input2;
    public UILabel lab_User;
    public StartViewScript startView;
    InPutAccountType m_type;

    /// <summary>
    /// 初始的:Email
    /// </summary>
    public string givenEmail = string.Empty;

    /// <summary>
    /// 初始的:Password
    /// </summary>
    public string givenPassword = string.Empty;

    #endregion
    #region Init

   
    public override void LGAwake()
    {
        UIEventListener.Get(Confirm).onClick = ConfirmOnClickHandler;
        UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;

        //输入回调事件
        UIEventListener.Get(Btn).onInput = UserOnInputHandler;

        _input1 = Input1.GetComponent(typeof(UILabel)) as UILabel;
        _input2 = Input2.GetComponent(typeof(UILabel)) as UILabel;
        
        // Captured once here and compared in Confirm; SetType clears the labels but leaves these
        // values unchanged.
        givenEmail = _input1.text;
        givenPassword = _input2.text;

        //保存初始的电子邮箱和密码
    }

	void Start () {  
		
	}
    #endregion
    #region Tool
    public void SetType(InPutAccountType type)
    {
        m_type = type;
        // Both branches use the same title and clear both fields; only the bind type hides the
        // hint labels.
        if (type == InPutAccountType.InPutAccountType_Bind)
        {
            lab_User.text = LanguageManager.GetInstance().Get(3000046);
            _input1.text = string.Empty;
            _input2.text = string.Empty;
            NGUITools.SetActive(lbl_passwordTishi.gameObject, false);
            NGUITools.SetActive(lbl_UserNameTishi.gameObject, false);
        }
        else
        {
            lab_User.text = LanguageManager.GetInstance().Get(3000046);
            _input1.text = string.Empty;
            _input2.text = string.Empty;
            NGUITools.SetActive(lbl_passwordTishi.gameObject, true);
            NGUITools.SetActive(lbl_UserNameTishi.gameObject, true);
        }


    }

    #endregion
    #region Event


    /// <summary>
    /// true if correct ; false if wrong
    /// </summary>
    bool AccountFited(string data)
    {
        // Any address that IsEmailAddress accepts passes whatever its length; otherwise the text
        // must be 4–16 characters and pass IsAccountType. For example, "abc" fails, and so does a
        // 17-character non-email.
        if (CheckOption.IsEmailAddress(data))
        {
            return true;
        }
        else if (data.Length >= 4 && data.Length <= 16)
        {
            if (CheckOption.IsAccountType(data))
            {
                return true;
            }
            else return false;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// Confirms the on click handler. 
    /// </summary>
    void ConfirmOnClickHandler(GameObject target)
    {
        // Registration does not accept the email branch: only 4–16 characters that pass
        // IsAccountType. Every other type, bind included, goes through AccountFited.
        if (m_type == InPutAccountType.InPutAccountType_Register)//邮箱注册
        {
            //检查账户是否符合要求
            if (_input1.text.Length < 4 || _input1.text.Length > 16)
            {
                ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1200011));
                return;
            }
            else
            {
                if (CheckOption.IsAccountType(_input1.text))
                {
                }
                else
                {
                    ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1200011));
                    return;
                }
            }
        }
        else//邮箱登陆
        {
            if (!AccountFited(_input1.text))
            {
                ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1200011));
                return;
            }
        }
        //password
        if (!CheckOption.IsPassword(_input2.text))
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1200012));
            return;
        }

        // With no subscriber, a valid confirm does nothing.
        if (PlayOnClickHandler != null)
        {
            // Unchanged starting values raise a message window instead of the event.
            if (_input1.text == givenEmail && _input2.text == givenPassword)
            {
                ConfigWindow.Show(string.Empty, LanguageManager.GetInstance().Get(3000014), null);
                return;
            }
            else
                PlayOnClickHandler(_input1.text, _input2.text);
        }
       
    }
    void UserOnInputHandler(GameObject target, string txt)
    {
        // On iPhone and Android the password is always masked; elsewhere it is unmasked only while
        // the label text is exactly "|".
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            _input2.password = true;
            
        }
        else
        {
            if (_input2.text == "|")
            {
                _input2.password = false;
            }
            else
            {
                _input2.password = true;
            }
        }
    }
    void CancelOnClickHandler(GameObject target)
    {
        // Restores the start view's user info before hiding this window.
        startView.ShowUserInfoAndLogo();
        NGUITools.SetActive(gameObject, false);
       
        
    }
    #endregion



}
