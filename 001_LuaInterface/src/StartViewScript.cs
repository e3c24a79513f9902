/*
 * Runs the start screen. Start binds the buttons: Play, Switch, Help and Register clicks are
 * passed on through public events, the login button slides a server-list panel open or shut, and
 * the about button fades an about panel in while a click on its background fades it out.
 * initServiceIP fills the list from CommonData.ipInfoList, and choosing a row saves that server to
 * CommonData and closes the panel. Update keeps the version label equal to GameInfo.versionString.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class StartViewScript : DNMonoBehaviour
{
    public GameObject PlayBtn;
    public GameObject UserSwitchBtn;
    public GameObject HelpBtn;
    public GameObject go_LoginBtn;
    public UILabel lab_LoginLab;
    public GameObject go_LoginBg;
    public GameObject go_AboutBtn;
    public GameObject go_MoreBtn;
    public GameObject go_RegisterBtn;
    public GameObject go_AboutBg;
    public GameObject lab_AboutText;
    public GameObject go_ServiceList;
    public GameObject go_PreService;
    public GameObject go_Scroll;
    public GameObject go_UserInfo;
    public UILabel lab_Time;
    public UILabel lab_Version;
    /// <summary>
    /// True while the server-list panel is open; the login button toggles it and choosing a server
    /// clears it.
    /// </summary>
    public bool IsVisible = false;

    public UILabel _name;
    public UISprite spIcon;

    public delegate void PlayDelegate();
    public delegate void SwitchDelegate();
    public delegate void OptionDelegate();
    public delegate void HelpDelegate();
    public delegate void RegisterDelegate();

    /// <summary>
    /// Each event is raised by its button handler only when something has subscribed.
    /// </summary>
    public event PlayDelegate PlayOnClickHandler;
    public event SwitchDelegate SwitchOnClickHandler;
    public event OptionDelegate OptionOnClickHandler;
    public event HelpDelegate HelpOnClickHandler;
    public event RegisterDelegate RegisterOnClickHanlder;

    /// <summary>
    /// Row objects are kept between initServiceIP calls and handed back to AddListView, whose
    /// returned list replaces this one.
    /// </summary>
    public ArrayList serviceList = new ArrayList ();
    /// <summary>
    /// Layout settings for AddListView, rewritten on each initServiceIP call.
    /// </summary>
    private Dictionary<string, int> _serviceData = new Dictionary<string, int> ();

    public override void LGAwake()
    {
    }
    // Use this for initialization
    void Start()
    {
        UIEventListener.Get(PlayBtn).onClick = playBtnOnClickHandler;
        UIEventListener.Get(UserSwitchBtn).onClick = switchBtnOnClickHandler;
        UIEventListener.Get(HelpBtn).onClick = helpBtnOnClickHandler;
        UIEventListener.Get(go_LoginBtn).onClick = loginBtnOnClickHandler;
        UIEventListener.Get(go_AboutBtn).onClick = aboutBtnOnClickHandler;
        UIEventListener.Get(go_AboutBg).onClick = aboutBgOnClickHandler;
        UIEventListener.Get (go_MoreBtn).onClick = MoreOnClickHandler;
        UIEventListener.Get (go_RegisterBtn).onClick = RegisterOnClickHandler;

        // The about background starts without a working collider so it takes no clicks while
        // hidden; showing the panel turns it on.
        go_AboutBg.GetComponent<BoxCollider>().enabled = false;

    }

    void Update()
    {
        // Assigning only on change avoids setting the label text every frame.
        if (GameInfo.versionString != lab_Version.text)
        {
            lab_Version.text = GameInfo.versionString;
        }
    }

    void aboutBtnOnClickHandler(GameObject target)
    {
        // Alpha 255 fades the background and text in over half a second; enabling the collider
        // lets a click on the background close the panel again.
        Color32 FullColor = new Color32(255, 255, 255, 255);
        TweenColor.Begin(go_AboutBg, 0.5f, FullColor);
        TweenColor.Begin(lab_AboutText, 0.5f, FullColor);
        go_AboutBg.GetComponent<BoxCollider>().enabled = true;
    }

    void aboutBgOnClickHandler(GameObject target)
    {
        // The same fade with alpha 0, and the collider goes off so the hidden panel stops catching
        // clicks.
        Color32 FullColor = new Color32(255, 255, 255, 0);
        TweenColor.Begin(go_AboutBg, 0.5f, FullColor);
        TweenColor.Begin(lab_AboutText, 0.5f, FullColor);
        go_AboutBg.GetComponent<BoxCollider>().enabled = false;
    }

    void MoreOnClickHandler (GameObject target)
    {
              // This does nothing unless BeSELMELINVersion is set. It calls an OpenURL method on the
              // current Android activity, so it needs that method to exist there.
              if (VersionDefine.BeSELMELINVersion)
              {
                  AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                  AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
                  jo.Call("OpenURL", "http://g.10086.cn/a/");
              }
    }

    void RegisterOnClickHandler (GameObject target)
    {
        if (RegisterOnClickHanlder != null)
            RegisterOnClickHanlder();
    }

    void loginBtnOnClickHandler(GameObject target)
    {
        // Opening slides the panel to y -150 and shows the scroll list; closing slides it down to
        // y -435 and hides the list.
        if (IsVisible == false)
        {
            iTween.MoveTo(go_LoginBg, iTween.Hash("position", new Vector3(0, -150, 0), "islocal", true, "easetype", iTween.EaseType.linear));
            NGUITools.SetActive(go_Scroll, true);
            IsVisible = true;
        }
        else
        {
            iTween.MoveTo(go_LoginBg, iTween.Hash("position", new Vector3(0, -435, 0), "islocal", true, "easetype", iTween.EaseType.linear));
            NGUITools.SetActive(go_Scroll, false);
            IsVisible = false;
        }
    }

    void loginLabOnClickHandler (GameObject target)
    {
        // Clicks on rows are ignored while the panel is closed.
        if (IsVisible)
        {
            lab_LoginLab.text = target.GetComponent<UILabel> ().text;
            iTween.MoveTo(go_LoginBg, iTween.Hash("position", new Vector3(0, -435, 0), "islocal", true, "easetype", iTween.EaseType.linear));
            NGUITools.SetActive(go_Scroll, false);
            // Each row carries a ServiceItemScript whose ipInfo was filled in by initServiceIP;
            // the label ends up showing that server's name.
            ServiceItemScript info = target.GetComponent<ServiceItemScript>();
            lab_LoginLab.text = info.ipInfo.serverName;

            // 记录玩家选择的服务器信息
            CommonData.currentIpInfo = info.ipInfo;
            // lastServerID keeps the chosen server's id alongside the current IP info.
            CommonData.Login.lastServerID = info.ipInfo.serverID;
            IsVisible = false;
        }
    }

    void playBtnOnClickHandler(GameObject target)
    {
        if (PlayOnClickHandler != null)
            PlayOnClickHandler();
    }

    void switchBtnOnClickHandler(GameObject target)
    {
        if (SwitchOnClickHandler != null)
            SwitchOnClickHandler();
    }

    void optionBtnOnClickHandler(GameObject target)
    {
        if (OptionOnClickHandler != null)
            OptionOnClickHandler();
    }

    void helpBtnOnClickHandler(GameObject target)
    {
        if (HelpOnClickHandler != null)
            HelpOnClickHandler();
    }

    public void UpdateName(string name, int icon)
    {
        _name.text = name;
        spIcon.spriteName = UserInfo.GetHeadNameByPicId(icon);
    }

    public void initServiceIP()
    {
        // One column with rows 40 high; these keys are passed to PublicViewCreate.AddListView.
        _serviceData["row"] = 0;
        _serviceData["cols"] = 1;
        _serviceData["width"] = 0;
        _serviceData["height"] = 40;
        _serviceData["direction"] = 0;
        _serviceData["itemwidth"] = 25;
        _serviceData["itemheight"] = 25;

        // Only the missing rows are requested: with 5 servers and 3 rows already made, num is 2.
        _serviceData["num"] = CommonData.ipInfoList.Count - serviceList.Count;
        serviceList = PublicViewCreate.AddListView (_serviceData, go_ServiceList, go_PreService, serviceList);

        // Every row gets the selection handler; rows beyond the server count are hidden and keep
        // whatever ipInfo they had.
        for (int i = 0; i < serviceList.Count; i++)
        {
            GameObject ips = serviceList [i] as GameObject;
            UIEventListener.Get(ips).onClick = loginLabOnClickHandler;
            if (i < CommonData.ipInfoList.Count)
            {
                NGUITools.SetActive (ips, true);
                ips.transform.localPosition = new Vector3(ips.transform.localPosition.x, ips.transform.localPosition.y, -1);
                ServiceItemScript item = ips.GetComponent<ServiceItemScript>();
                item.ipInfo = CommonData.ipInfoList[i];
                ips.GetComponent<UILabel>().text = CommonData.ipInfoList[i].serverName;
            }
            else
            {
                NGUITools.SetActive (ips, false);
            }
        }

        // The label shows the saved server, or nothing when none has been chosen.
        if (CommonData.currentIpInfo != null)
        {
            lab_LoginLab.text = CommonData.currentIpInfo.serverName;
        }
        else
        {
            lab_LoginLab.text = string.Empty;
        }
    }

    /// <summary>
    /// The user info and the switch button are shown and hidden together.
    /// </summary>
    public void ShowUserInfoAndLogo()
    {
        NGUITools.SetActive(go_UserInfo, true);
        NGUITools.SetActive(UserSwitchBtn, true);
    }

    public void HideUserInfoAndLogo()
    {
        NGUITools.SetActive(go_UserInfo, false);
        NGUITools.SetActive(UserSwitchBtn, false);
    }
}
