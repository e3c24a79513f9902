/*
 * Settings window with four on/off options. Each option is a two-button RadioButton where index 0
 * means on and 1 means off. Start copies the saved flags from CommonData.Login into local fields,
 * and picking an option updates its field, applying sound and help changes at once. The flags are
 * written back and saved to file only when the window closes and at least one differs. A tab
 * controller switches between these options and a SettingHelpView, and the go-back button asks for
 * confirmation before tearing down the session and loading the login scene.
 */
using UnityEngine;

public class SettingView : DNWindow
{
    public GameObject go_Close;
    public GameObject go_GOBack;
    public GameObject go_SoundEffect;
    public GameObject go_BackgroundEffect;
    public GameObject go_GravitySensing;
    public GameObject go_Help;
    public GameObject go_OKBtn;
    public GameObject go_SettingView;
    public SettingHelpView shv_HelpView;
    public TapButtonsController tbc_tapButtons;

    private RadioButton rb_SoundEffect;
    private RadioButton rb_BackgroundEffect;
    private RadioButton rb_GravitySensing;
    private RadioButton rb_Help;

    private bool m_bMuisicBgOn = true;
    private bool m_bMuisicClickOn = true;
    private bool m_bGravitySensorOn = true;
    private bool m_bHelpOn = true;

    /// <summary>
    /// Each of the four option objects must carry a RadioButton component, and tab clicks are
    /// routed to Switch.
    /// </summary>
    public override void LGAwake()
    {
        rb_SoundEffect = go_SoundEffect.GetComponent<RadioButton>();
        rb_BackgroundEffect = go_BackgroundEffect.GetComponent<RadioButton>();
        rb_GravitySensing = go_GravitySensing.GetComponent<RadioButton>();
        rb_Help = go_Help.GetComponent<RadioButton>();
        tbc_tapButtons.TapButtonsOnClick = Switch;
    }

    private void Start()
    {
        UIEventListener.Get(go_Close).onClick = CloseOnClickHandler;
        UIEventListener.Get(go_GOBack).onClick = GoBackOnClickHandler;
        UIEventListener.Get(go_OKBtn).onClick = CloseOnClickHandler;
        rb_SoundEffect.OnSelect = SoundEffectOnSelectHandler;
        rb_BackgroundEffect.OnSelect = BackgroundEffectOnSelectHandler;
        rb_GravitySensing.OnSelect = GravitySensingOnSelectHandler;
        rb_Help.OnSelect = HelpOnSelectHandler;

        // These copies are the working state; CommonData.Login keeps the previous values until
        // close, and CloseOnClickHandler compares against them.
        m_bMuisicBgOn = CommonData.Login.bMuisicBgOn;
        m_bMuisicClickOn = CommonData.Login.bMuisicClickOn;
        m_bGravitySensorOn = CommonData.Login.bGravitySensorOn;
        m_bHelpOn = CommonData.Login.bHelpBtnOn; 
    }

    private void GoBackOnClickHandler(GameObject target)
    {
        ConfigWindow.Show(string.Empty, LanguageManager.GetInstance().Get(3000012), ConfigWindowSelet);
    }

    private void Switch(int index)
    {
        if (index == 0)
        {
            NGUITools.SetActive(go_SettingView, true);
            NGUITools.SetActive(shv_HelpView.gameObject, false);
            // Re-marks the radio buttons from the working fields every time the settings tab
            // opens.
            init();
        }
        else if (index == 1)
        {
            NGUITools.SetActive(go_SettingView, false);
            NGUITools.SetActive(shv_HelpView.gameObject, true);
            shv_HelpView.Init();
        }
    }

    public override void Show(bool bopen)
    {
        if (bopen)
        {
            // Each time the window opens, it is first put back on tab 0, before base.Show runs.
            tbc_tapButtons.TapButtonByIndex(0);
        }

        base.Show(bopen);
    }

    private void ConfigWindowSelet(bool bselect)
    {
        if (bselect)
        {
            // Marks the next login as an account switch before the scene is replaced.
            LoginMainViewScript.CurrentLoginState = LoginState.LoginState_SwitchAccountLogin;

            WaitingView.Show();
            SocketManager.GetInstance().ResetAll();
            ResourcesManager.ClearAll();
            MusicPlayer.GetInstance().StopMusic();
            Application.LoadLevel("LoginXuy");

            // After the login scene is requested, also ends the mobile SDK session when
            // SDK.BeUCMobile or SDK.BeDKMobile is true.
            if (SDK.BeUCMobile())
            {
                SDK.UCSDK.exitSDK();
            }
            else if (SDK.BeDKMobile())
            {
                AndroidSDK.DKLogout();
            }
        }
    }

    private void CloseOnClickHandler(GameObject target)
    {
        // Hides first, then writes and saves only if a flag differs from CommonData.Login. For
        // example, toggling sound off and back on before closing returns the field to its saved
        // value, so nothing is written.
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

    private void SoundEffectOnSelectHandler(int index)
    {
        bool beOpen = GetBeOn(index);
        // Only a real change reaches MusicPlayer, so re-picking the current choice does nothing.
        if (m_bMuisicClickOn != beOpen)
        {
            m_bMuisicClickOn = beOpen;
            MusicPlayer.ShowClickMusic(m_bMuisicClickOn);
        } 
    }

    private void BackgroundEffectOnSelectHandler(int index)
    {
        bool beOpen = GetBeOn(index);
        if (m_bMuisicBgOn != beOpen)
        {
            m_bMuisicBgOn = beOpen;
            MusicPlayer.ShowbgMusic(m_bMuisicBgOn);
            MusicPlayer.GetInstance().RePlayMuisc();
        }
    }

    private void GravitySensingOnSelectHandler(int index)
    {
        bool beOpen = GetBeOn(index);
        if (m_bGravitySensorOn != beOpen)
        {
            // Has no immediate effect here; the flag reaches CommonData.Login only when the window
            // closes.
            m_bGravitySensorOn = beOpen;
        } 
    }

    private void HelpOnSelectHandler(int index)
    {
        bool beOpen = GetBeOn(index);
        if (m_bHelpOn != beOpen)
        {
            m_bHelpOn = beOpen; 
            SceneGameController.GetInstance().SetHelpShow(m_bHelpOn);
        }
    }
    
    public void init()
    {
        rb_BackgroundEffect.SelectButton(GetIndex(m_bMuisicBgOn));
        rb_SoundEffect.SelectButton(GetIndex(m_bMuisicClickOn));
        rb_GravitySensing.SelectButton(GetIndex(m_bGravitySensorOn));
        rb_Help.SelectButton(GetIndex(m_bHelpOn));
    }

    /// <summary>
    /// Maps a flag to a button: true gives 0 (on) and false gives 1 (off). GetBeOn reverses this,
    /// so any index other than 0, including -1, reads as off.
    /// </summary>
    public int GetIndex(bool bOn)
    {
        return bOn ? 0 : 1;
    }

    public bool GetBeOn(int index)
    {
        return index == 0;
    }
}
