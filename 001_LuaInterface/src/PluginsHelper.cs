/*
 * Keeps a single PluginsHelper component on a GameObject named _Helper and turns string callbacks
 * into calls on public delegates or into login-flow steps. GetInstance finds or creates that
 * object and component on demand. OnDestroy clears the static reference, so the next call builds a
 * new one. The private handlers are not called inside the class. Each parses its argument and then
 * either invokes a delegate that other code assigns (charge, 91 login and logout, version) or
 * drives LoginMainViewScript and the logout sequence directly.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PluginsHelper : MonoBehaviour
{
    private static PluginsHelper m_instance;

    public PluginsHelper()
    {

    }

    public static PluginsHelper GetInstance()
    {
        if (m_instance == null)
        {
            GameObject pluginHelper = GameObject.Find("_Helper");
            Debug.Log((pluginHelper == null) + "  PluginsHelper GetInstance()****************************");
            if (pluginHelper == null)
            {
                pluginHelper = new GameObject("_Helper");
                // DontDestroyOnLoad is applied only when the object is created here; a
                // pre-existing _Helper keeps whatever lifetime it already had.
                GameObject.DontDestroyOnLoad(pluginHelper);
                m_instance = pluginHelper.AddComponent<PluginsHelper>();
            }
            else
            {
                m_instance = pluginHelper.GetComponent<PluginsHelper>();
                if (m_instance == null)
                {
                    m_instance = pluginHelper.AddComponent<PluginsHelper>();
                }
            }
        }

        return m_instance;
    }

    #region 充值


    public delegate void ChargeHanderDelegate(string productString, int pId);
    public ChargeHanderDelegate OnCharge;

    private void ChargeFinish(string s)
    {
        try
        {
            // Expects "product,id": for "gem_pack,3" the handler receives ("gem_pack", 3). With
            // fewer than two parts nothing is called, and extra parts are ignored.
            string[] split = s.Split(new char[] { ',' });
            if (split.Length > 1 && OnCharge != null)
            {
                string productString = split[0];
                int pId = int.Parse(split[1]);
                OnCharge(productString, pId);
            }
        }
        catch (Exception)
        {
            // A non-integer id, or an exception thrown by the handler itself, ends up here and
            // reports an empty product with id 1.
            if (OnCharge != null)
            {
                OnCharge(string.Empty, 1);
            }
        }
    }
    #endregion

    #region 91登陆
    private void LoginSuccess91(string userId)
    {
        Debug.Log("LoginSuccess91");
        string name = "LG91" + userId;
        if (OnLoginResult91 != null)
        {
            // Login fields are written only when a result handler is assigned. The password is
            // whatever StringOption.GetMD5String derives from the user id, and the name passed on
            // is the user id prefixed with LG91.
            CommonData.Login.userId = userId;
            CommonData.Login.password = StringOption.GetMD5String(userId);
            OnLoginResult91(name, true);
        }
    }


    private void LoginFailed91()
    {
        Debug.Log("LoginFailed91");
        if (OnLoginResult91 != null)
        {
            OnLoginResult91(string.Empty, false);
        }
    }

    public delegate void LoginResult91Delegate(string userId, bool beSuccessed);
    public LoginResult91Delegate OnLoginResult91;
    #endregion

    #region 当乐登陆
    private void LoginDK(string data)
    {
        // Reads sid and uid from the JSON object text and hands them, in that order, to
        // LoginMainViewScript.GetInstance().DKLogin.
        var dic = Json.Deserialize(data) as Dictionary<string, object>;
        LoginMainViewScript.GetInstance().DKLogin(DictionaryUnity.GetSafeStringValue(dic, "sid"), DictionaryUnity.GetSafeStringValue(dic, "uid"));
    }
    #endregion

    #region 当乐登出
    private void DKLogout()
    {
        // The login state is set first so the value is already in place when the LoginBelvorio
        // scene starts. The socket, cached resources and music are all reset before
        // Application.LoadLevel switches scenes.
        LoginMainViewScript.CurrentLoginState = LoginState.LoginState_SwitchAccountLogin;
        WaitingView.Show();
        SocketManager.GetInstance().ResetAll();
        ResourcesManager.ClearAll();
        MusicPlayer.GetInstance().StopMusic();
        Application.LoadLevel("LoginBelvorio");
    }
    #endregion

    #region 91退出
    private void LoginOut91(string par)
    {
        if (OnLoginOut != null)
        {
            OnLoginOut();
        }

    }
    public NoParamsDelegate OnLoginOut;
    #endregion

    #region IOS接收版本号
    private void SetVersion(string par)
    {
        if (OnIOSSetVersion != null)
        {
            OnIOSSetVersion(par);
        }
    }
    public IOSSetVersionDelegate OnIOSSetVersion;
    #endregion

    #region c#callback
    public delegate void NoParamsDelegate();
    public delegate void IOSSetVersionDelegate(string version);
    #endregion

    void OnDestroy()
    {
        // Clears the static reference only when it points at this component, so destroying a
        // duplicate leaves the live instance registered.
        if (GetInstance() == this)
        {
            m_instance = null;
        }
        Debug.Log("PluginsHelper  OnDestroy ****************************");
    }
}
