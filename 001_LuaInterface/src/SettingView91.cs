/*
 * Settings window whose four options are LGRadioButton toggles that report a bool directly. Start
 * looks up the toggles, wires the buttons, copies the saved flags from CommonData.Login and marks
 * the toggles through init. Changes update the working fields and apply sound and help at once,
 * while closing saves the fields to CommonData.Login and to file only if any differs. Going back
 * asks for confirmation, then resets sockets, resources and music and loads the login scene.
 */
using UnityEngine;  

class SettingView91 : DNWindow
{
    public GameObject go_Close;
    public GameObject go_GOBack;
    public GameObject go_RadioSoundEffect;
    public GameObject go_RadioBackgroundEffect;
    public GameObject go_RadioGravitySensing;
    public GameObject go_RadioHelp;
    public GameObject go_OKBtn;
    public GameObject go_Platform;
    public GameObject go_BBS;
    public GameObject go_Report;

    private LGRadioButton rb_SoundEffect;
    private LGRadioButton rb_BackgroundEffect;
    private LGRadioButton rb_GravitySensing;
    private LGRadioButton rb_Help;

    private bool m_bMuisicBgOn = true;
    private bool m_bMuisicClickOn = true;
    private bool m_bGravitySensorOn = true;
    private bool m_bHelpOn = true;

    /// <summary>
    /// The component lookups happen here rather than in LGAwake, so the toggle fields stay null
    /// until Start has run and init cannot be called earlier.
    /// </summary>
    private void Start()
    {
        rb_SoundEffect = go_RadioSoundEffect.GetComponent<LGRadioButton>();
        rb_BackgroundEffect = go_RadioBackgroundEffect.GetComponent<LGRadioButton>();
        rb_GravitySensing = go_RadioGravitySensing.GetComponent<LGRadioButton>();
        rb_Help = go_RadioHelp.GetComponent<LGRadioButton>();

        UIEventListener.Get(go_GOBack).onClick = GoBackOnClickHandler;
        UIEventListener.Get(go_OKBtn).onClick = CloseOnClickHandler;
        UIEventListener.Get(go_Platform).onClick = PlatformClickHandler;
        UIEventListener.Get(go_BBS).onClick = BBSOnClickHandler;
        UIEventListener.Get(go_Report).onClick = ReportOnClickHandler;
        rb_SoundEffect.OnSelectChange = SoundEffectOnSelectHandler;
        rb_BackgroundEffect.OnSelectChange = BackgroundEffectOnSelectHandler;
        rb_GravitySensing.OnSelectChange = GravitySensingOnSelectHandler;
        rb_Help.OnSelectChange = HelpOnSelectHandler;

        // Working copies; CommonData.Login keeps the saved values for the comparison on close.
        m_bMuisicBgOn = CommonData.Login.bMuisicBgOn;
        m_bMuisicClickOn = CommonData.Login.bMuisicClickOn;
        m_bGravitySensorOn = CommonData.Login.bGravitySensorOn;
        m_bHelpOn = CommonData.Login.bHelpBtnOn;
        init();
    }

    private void PlatformClickHandler(GameObject target)
    {
        // These three buttons only open SDK pages and leave the settings untouched.
        SDK.EnterPlatform();
    }

    private void BBSOnClickHandler(GameObject target)
    {
        SDK.EnterAppBBS();
    }

    private void ReportOnClickHandler(GameObject target)
    {
        SDK.UserFeedback();
    }

    private void GoBackOnClickHandler(GameObject target)
    {
        ConfigWindow.Show(string.Empty, LanguageManager.GetInstance().Get(3000012), ConfigWindowSelet);
    }

    private void ConfigWindowSelet(bool bselect)
    {
        // Only a confirmed choice tears down the session: it shows the waiting view, resets
        // sockets, clears resources, stops music and then loads the login scene.
        if (bselect)
        {
            LoginMainViewScript.CurrentLoginState = LoginState.LoginState_SwitchAccountLogin;

            WaitingView.Show();
            SocketManager.GetInstance().ResetAll();
            ResourcesManager.ClearAll();
            MusicPlayer.GetInstance().StopMusic();
            Application.LoadLevel("LoginXuy");
        } 
    }

    private void CloseOnClickHandler(GameObject target)
    {
        // Hides first, then writes all four flags and saves only when at least one differs from
        // CommonData.Login. Toggling a setting off and on again before closing therefore saves
        // nothing.
        this.Show(false);
        if (CommonData.Login.bGravitySensorOn != m_bGravitySensorOn
            || CommonData.Login.bMuisicBgOn != m_bMuisicBgOn
            || CommonData.Login.bMuisicClickOn != m_bMuisicClickOn
            || CommonData.Login.bHelpBtnOn != m_bHelpOn)
        {
            CommonData.Login.bGravitySensorOn = m_bGravitySensorOn;
            CommonData.Login.bMuisicBgOn = m_bMuisicBgOn;
            CommonData.Login.bMuisicClickOn = m_bMuisicClickOn;
            CommonData.Login.bHelpBtnOn = m_bHelpOn;
            CommonData.Login.WriteToFile();
        }
    }

    private void OkBtnOnClickHandler(GameObject target)
    {
        this.Show(false);
    }

    private void SoundEffectOnSelectHandler(bool beOpen)
    {
        // Only a change reaches MusicPlayer.
        if (m_bMuisicClickOn != beOpen)
        {
            m_bMuisicClickOn = beOpen;
            MusicPlayer.ShowClickMusic(m_bMuisicClickOn);
        } 
    }

    private void BackgroundEffectOnSelectHandler(bool beOpen)
    {
        if (m_bMuisicBgOn != beOpen)
        {
            m_bMuisicBgOn = beOpen;
            MusicPlayer.ShowbgMusic(m_bMuisicBgOn);
            MusicPlayer.GetInstance().RePlayMuisc();
        }
    }

    private void GravitySensingOnSelectHandler(bool beOpen)
    {
        if (m_bGravitySensorOn != beOpen)
        {
            m_bGravitySensorOn = beOpen; 
        }
        // Toolbar visibility follows every call, whether or not the flag changed.
        SDK.ShowToolBar(beOpen);
    }

    private void HelpOnSelectHandler(bool beOpen)
    {
        if (m_bHelpOn != beOpen)
        {
            m_bHelpOn = beOpen; 
            // Help visibility is applied at once through SceneGameController.
            SceneGameController.GetInstance().SetHelpShow(m_bHelpOn);
        }
    }
    
    public void init()
    {
        // The BeSelect setter only updates the mark and never raises OnSelectChange, so marking
        // the toggles does not run the handlers or replay music.
        rb_BackgroundEffect.BeSelect = m_bMuisicBgOn;
        rb_SoundEffect.BeSelect = m_bMuisicClickOn;
        rb_GravitySensing.BeSelect = m_bGravitySensorOn;
        rb_Help.BeSelect = m_bHelpOn;
    }

    public int GetIndex(bool bOn)
    {
        return bOn ? 0 : 1;
    }

    public bool GetBeOn(int index)
    {
        return index == 0;
    }
}
