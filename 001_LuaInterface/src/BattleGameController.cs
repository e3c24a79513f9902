using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Singleton controller for the battle screen. It hides itself on wake and binds the server replies
/// it handles. It passes battle data to the array controller and the battle UI, and tracks castle
/// HP and soldier counts. When a castle falls or a side's count reaches zero, it runs BattleWin,
/// then ShowWinWindow, then ShowBattleResult. The result animation's finish callback,
/// ResoutShowFinish, opens the report window, whose buttons lead back to BattleEnd or LookAgain.
/// </summary>
class BattleGameController : DNMonoBehaviour
{
    [DllImport("dllWarPublic", CallingConvention = CallingConvention.Cdecl, EntryPoint = "OnWallDllFunction")]
    static extern System.IntPtr OnWallDllFunction(string data);

    public delegate void BattleEndCallDelegate();
    /// <summary>
    /// Set to true by BattleWin and reset to false by ShowBattle. BattleStart reads it to decide
    /// whether the troops must be cleared and reloaded from CommonData.CurrentBattleData before
    /// another start.
    /// </summary>
    private bool bPlayed = false;

    /// <summary>
    /// One-shot callback. BattleEnd invokes it and then sets it to null, so a handler given to
    /// SetBattleEndCall runs at most once.
    /// </summary>
    event BattleEndCallDelegate BattleEndCallHander = null;

    public GameObject Gong;

    public GameObject go_arrayController;
    BattleArrayController m_arrayController = null;
    /// <summary>
    /// Lazily fetches and caches the component from go_arrayController. While the lookup finds no
    /// component, each access repeats the GetComponent call.
    /// </summary>
    public BattleArrayController arrayController
    {
        get
        {
            if (m_arrayController == null)
            {
                m_arrayController = go_arrayController.GetComponent<BattleArrayController>();
            }
            return m_arrayController;
        }
    }

    public GameObject battleResult;
    /// <summary>
    /// Created the first time ShowBattleResult runs and reused after that. ResetBattleResult only
    /// deactivates it.
    /// </summary>
    BattleResult m_battleResultScript = null;

    public GameObject go_battleUI;
    BattleUI m_battleUI;
    public BattleUI battleUI
    {
        get
        {
            if (m_battleUI == null)
            {
                m_battleUI = go_battleUI.GetComponent<BattleUI>();
            }
            return m_battleUI;
        }
    }

    public GameObject go_battleBeforeAnimation;
    BattleBeforeAnimation m_battleBeforeAnimation;
    public BattleBeforeAnimation battleBeforeAnimation
    {
        get
        {
            if (m_battleBeforeAnimation == null)
            {
                m_battleBeforeAnimation = go_battleBeforeAnimation.GetComponent<BattleBeforeAnimation>();
            }
            return m_battleBeforeAnimation;
        }
    }
    /// <summary>
    /// Assigned by LGAwake or GetInstance and cleared by OnDestroy. ShowBattle, PlayCartoon,
    /// RePlayBattle and BattleEnd activate or deactivate the object through this reference rather
    /// than through this.
    /// </summary>
    static private BattleGameController m_instance = null;

    /// <summary>
    /// Report window, created on first need in ResoutShowFinish and then re-parented and reused.
    /// </summary>
    ZhanBaoWindow zhanbao = null;

    /// <summary>
    /// Cleared every time Type is assigned. When it is true, ShowWinWindow skips the result and
    /// report screens and goes straight to BattleEnd.
    /// </summary>
    public bool beFirstCartoon = false;
    /// <summary>
    /// 类型
    /// </summary>
    WarType m_type;
    /// <summary>
    /// Setting the type also pushes it to the array controller and the battle UI. That only happens
    /// when the arrayController getter finds a component, so go_arrayController must be assigned
    /// before Type is set.
    /// </summary>
    public WarType Type
    {
        set
        {
            beFirstCartoon = false;
            m_type = value;
            if (arrayController != null)
            {
                arrayController.Type = m_type;
                battleUI.Type = m_type;
            }
        }
        get
        {
            return m_type;
        }
    }

    /// <summary>
    /// 战斗倍速
    /// </summary>
    float m_gameSpeed;
    /// <summary>
    /// Negative values are ignored. Any accepted value also becomes Time.timeScale for the whole
    /// game: 2 doubles scaled time and 0 freezes it. This is why BattleEnd, BattleWin,
    /// ShowWinWindow and ShowBattleResult all reset it to 1.
    /// </summary>
    public float GameSpeed
    {
        set
        {
            if (value >= 0f)
            {
                m_gameSpeed = value;
                Time.timeScale = m_gameSpeed;
            }
        }
        get
        {
            return m_gameSpeed;
        }
    }
    /// <summary>
    /// 战斗id
    /// </summary>
    int m_battleid;
    /// <summary>
    /// Kept here and copied into the array controller whenever it resolves.
    /// </summary>
    public int Battleid
    {
        set
        {
            m_battleid = value;
            if (arrayController != null)
                arrayController.BattleId = m_battleid;
        }
        get
        {
            return m_battleid;
        }
    }

    /// <summary>
    /// Server war id, taken from the replies to OP_WAR_ARENA_CHALLENGE and OP_BATTLE_REPORTINFO.
    /// ShowWinWindow sends it back with OP_WAR_End after a win.
    /// </summary>
    int warId;
    /// <summary>
    /// 己方士兵
    /// </summary>
    Dictionary<int, SoldierSprite> m_mySoldier;
    /// <summary>
    /// Created empty on first read when unset. BattleWin and StopAllsoldiers iterate it to drive
    /// the player's surviving soldiers.
    /// </summary>
    public Dictionary<int, SoldierSprite> MySoldier
    {
        set
        {
            m_mySoldier = value;
        }
        get
        {
            if (m_mySoldier == null)
            {
                m_mySoldier = new Dictionary<int, SoldierSprite>();
            }
            return m_mySoldier;
        }
    }

    /// <summary>
    /// 敌方士兵
    /// </summary>
    Dictionary<int, SoldierSprite> m_eremySoldier;
    public Dictionary<int, SoldierSprite> EremySoldier
    {
        set
        {
            m_eremySoldier = value;
        }
        get
        {
            if (m_eremySoldier == null)
            {
                m_eremySoldier = new Dictionary<int, SoldierSprite>();
            }
            return m_eremySoldier;
        }
    }

    /// <summary>
    /// Current and starting castle HP per side. Left is the player's side, since losing the left
    /// castle calls BattleWin(false).
    /// </summary>
    int m_LHP = 0;
    int m_RHP = 0;
    int m_TotalLHP = 0;
    int m_TotalRHP = 0;

    /// <summary>
    /// Sets both the current and total HP, so each castle starts full. The battle UI draws the left
    /// bar when the flag is true and the right bar when it is false.
    /// </summary>
    public void InitLeftAndRightHP(int lhp, int rhp)
    {
        m_TotalLHP = lhp;
        m_LHP = lhp;
        m_TotalRHP = rhp;
        m_RHP = rhp;
        battleUI.SetCastleHP(m_LHP, m_TotalLHP, true);
        battleUI.SetCastleHP(m_RHP, m_TotalRHP, false);
    }

    /// <summary>
    /// Subtracts harm from one castle, clamps it at 0 and declares the other side the winner.
    /// Example: m_LHP is 30 and harm is 50, so m_LHP becomes -20, is clamped to 0 and
    /// BattleWin(false) runs. The UI then shows 0 out of m_TotalLHP. BattleWin, which opens the
    /// results, runs before the HP bar is updated.
    /// </summary>
    public void CastleAddHArm(int harm, bool bLeft)
    {
        if (bLeft)
        {
            m_LHP -= harm;
            if (m_LHP <= 0)
            {
                m_LHP = 0;
                BattleWin(!bLeft);
            }
            battleUI.SetCastleHP(m_LHP, m_TotalLHP, bLeft);
        }
        else
        {
            m_RHP -= harm;
            if (m_RHP <= 0)
            {
                m_RHP = 0;
                BattleWin(!bLeft);
            }
            battleUI.SetCastleHP(m_RHP, m_TotalRHP, bLeft);
        }
    }
    int m_mySoldierNum;
    /// <summary>
    /// Any assignment of 0 or less, including an initial one, ends the battle as a loss through
    /// BattleWin(false).
    /// </summary>
    public int MySoldierNum
    {
        set
        {
            m_mySoldierNum = value;
            if (m_mySoldierNum <= 0)
            {
                BattleWin(false);
            }
        }
        get
        {
            return m_mySoldierNum;
        }
    }

    int m_eremySoldierNum;
    /// <summary>
    /// Any assignment of 0 or less ends the battle as a win through BattleWin(true).
    /// </summary>
    public int EremySoldierNum
    {
        set
        {
            m_eremySoldierNum = value;
            if (m_eremySoldierNum <= 0)
            {
                BattleWin(true);
            }
        }
        get
        {
            return m_eremySoldierNum;
        }
    }
    /// <summary>
    /// Builds the battle window on first use. It detaches the window to the scene root, names it
    /// "battle" and places it at z 1000. If the window or its controller cannot be found, it logs
    /// an error and returns null; otherwise it returns the cached instance.
    /// </summary>
    public static BattleGameController GetInstance()
    {
        if (m_instance == null)
        {
            GameObject go = ResourcesManager.GetWindowObject(WindowType.WindowType_Battle);
            if (go == null)
            {
                Debug.LogError("can not Add battle");
                return null;
            }
            go.transform.parent = null;
            go.gameObject.name = "battle";
            go.transform.localPosition = new Vector3(0, 0, 1000);
            m_instance = go.GetComponent<BattleGameController>();
            if (m_instance == null)
            {
                Debug.LogError("can not find BattleGameController");
                return null;
            }
            Debug.Log("BattleGameController add Successfully");
        }
        return m_instance;
    }

    /// <summary>
    /// Starts hidden until ShowBattle, PlayCartoon or RePlayBattle activates it. The network
    /// handlers are bound once here for the object's lifetime.
    /// </summary>
    public override void LGAwake()
    {
        m_instance = this;
        NGUITools.SetActive(this.gameObject, false);

        RegisterNet();
    }

    void Start()
    {

    }


    /// <summary>
    /// Clearing the static reference lets the next GetInstance build a fresh battle window.
    /// </summary>
    void OnDestroy()
    {
        m_instance = null;
    }


    //战斗准备界面的行为函数
    private void GoBack()
    {
        BattleEnd();

    }

    //播放战报事件行为函数
    private void LookAgain()
    {
        ResetBattleResult();
        MusicPlayer.GetInstance().PlayBattle();
        NGUITools.SetActive(zhanbao.gameObject, false);
        battleUI.SwitchToBattleing();
        arrayController.ReplayBattle();
    }

    /// <summary>
    /// 重设战报
    /// </summary>
    private void ResetBattleResult()
    {
        if (m_battleResultScript != null)
        {
            NGUITools.SetActive(m_battleResultScript.gameObject, false);
        }
    }

    /// <summary>
    /// 载入战斗战报窗口
    /// </summary>
    /// <param name="battle"></param>
    public void ShowBattle(BattleData battle)
    {
        // Hidden first so that a result from an earlier battle does not show over the new one.
        ResetBattleResult();
        NGUITools.SetActive(m_instance.gameObject, true);
        battleUI.Reset();

        // Both panel references now point at the battle UI. BattleEnd later points
        // currentMainPanelTransform back to the main scene panel.
        ResourcesManager.BattleScenePanelTransform = battleUI.transform;
        ResourcesManager.currentMainPanelTransform = battleUI.transform;

        // A new battle has not been played yet, so the first BattleStart uses the freshly loaded
        // data without reloading.
        bPlayed = false;
        if (zhanbao != null)
        {
            NGUITools.SetActive(zhanbao.gameObject, false);
        }
        arrayController.ResetAllBattleInfos(battle);
        battleUI.RemoveAllHarmLabel();
        // For battles with dialogue, the heroes and army stay hidden until the talk ends and
        // OnPlayFBTalkEnd shows them again.
        if (battle.beTalked == true)
        {
            NGUITools.SetActive(arrayController.hersAndArmy, false);
            battleUI.OnTalkEnd = new BattleUI.TalkEndDelegate(OnPlayFBTalkEnd);
            battleUI.ShowTalk(battle.leftWord, battle.rightWord, battle.beLeftFirst);
        }
    }
    public void OnPlayFBTalkEnd()
    {
        NGUITools.SetActive(arrayController.hersAndArmy, true);
        battleUI.TalkEndFBShow();
    }
    /// <summary>
    /// Loads troops from the earlier battle data and then plays the dialogue with both hero
    /// portraits. The hero ids are read after SetTroopInfoWithFormerData, so this call order must
    /// stay.
    /// </summary>
    public void PlayCartoon(BattleData data)
    {
        NGUITools.SetActive(m_instance.gameObject, true);
        arrayController.SetTroopInfoWithFormerData(data);
        battleUI.OnTalkEnd = new BattleUI.TalkEndDelegate(OnPlayCartoonTalkEnd);
        int rightHeroId = arrayController.RightHeroId;
        int leftHeroId = arrayController.BattleData.Heroid;
        battleUI.ShowTalk(leftHeroId, rightHeroId, data.leftWord, data.rightWord, data.beLeftFirst);
    }
    public void OnPlayCartoonTalkEnd()
    {
        battleUI.TalkEndCartoonShow();
    }

    /// <summary>
    /// Replays earlier battle data. The screen is activated and any open report is hidden before
    /// the array controller rebuilds the fight.
    /// </summary>
    public void RePlayBattle(BattleData data)
    {
        ResetBattleResult();
        NGUITools.SetActive(m_instance.gameObject, true);
        if (zhanbao != null)
        {
            NGUITools.SetActive(zhanbao.gameObject, false);
        }

        arrayController.ReplayBattleFromFormer(data);
        battleUI.RemoveAllHarmLabel();
    }

    /// <summary>
    /// Restarts the current replay in place. It neither activates the screen nor hides the report
    /// window, so the screen is expected to be showing already.
    /// </summary>
    public void ReplayAgain()
    {
        ResetBattleResult();
        arrayController.ReplayAgain();
        battleUI.RemoveAllHarmLabel();
    }

    /// <summary>
    /// 准备开战前
    /// </summary>
    public void BattleStart()
    {
        // Types not listed here, including the default case, make BattleStart do nothing.
        switch (m_type)
        {
            case WarType.WATTYPE_FUBEN:
            case WarType.WATTYPE_JINGJICHANG:
            case WarType.WATTYPE_SLAVE:
            case WarType.WATTYPE_MINE:

                {
                    // On a second start after BattleWin, the troops left from the last fight are
                    // cleared and the current battle data is reloaded, so the fight starts from
                    // its initial state.
                    if (bPlayed == true)
                    {
                        arrayController.ClearBattleInfos();
                        arrayController.ResetAllBattleInfos(CommonData.CurrentBattleData);
                    }

                    arrayController.BattleStart();
                }
                break;
            case WarType.WATTYPE_LUEDUO:
                {
                    arrayController.BattleStart();
                }
                break;
            case WarType.WATTYPE_SELF:
            case WarType.WATTYPE_JJCHBUZHEN:
                {
                    arrayController.BattleStart();
                }
                break;
            default:
                break;
        }

    }

    public void PlayBattle()
    {

    }
    /// <summary>
    /// 战斗结束
    /// </summary>
    public void BattleEnd()
    {
        // Resets the speed, clears the troops, hides the screen and returns the main panel to the
        // main scene. Then it fires the end callback, if one is set, exactly once.
        GameSpeed = 1.0f;
        arrayController.ClearBattleInfos();
        NGUITools.SetActive(m_instance.gameObject, false);

        ResourcesManager.currentMainPanelTransform = ResourcesManager.MainScenePanelTransform;
        if (BattleEndCallHander != null)
        {
            BattleEndCallHander();
            BattleEndCallHander = null;
        }
    }
    /// <summary>
    /// Replaces any earlier handler instead of adding to it. Passing null removes the pending
    /// callback.
    /// </summary>
    public void SetBattleEndCall(BattleEndCallDelegate call)
    {
        if (call != null)
        {
            BattleEndCallHander = call.Invoke;
        }
        else
        {
            BattleEndCallHander = null;
        }
    }
    /// <summary>
    /// Stores the outcome in the settlement when one exists. Surviving winners play their win
    /// action and surviving losers stand. The battle is then marked as played and the result window
    /// is shown. isMine true means the player's soldiers won.
    /// </summary>
    private void BattleWin(bool isMine)
    {

        if (arrayController.BattleData.BattleSettlement != null)
            arrayController.BattleData.BattleSettlement.isWin = isMine;
        Debug.Log(isMine);

        if (isMine)
        {
            foreach (KeyValuePair<int, SoldierSprite> sd in MySoldier)
            {
                SoldierSprite ss = sd.Value;

                if (ss.BDead == false)
                {
                    ss.Win();
                }
            }
            foreach (KeyValuePair<int, SoldierSprite> sd in EremySoldier)
            {
                SoldierSprite ss = sd.Value;
                if (ss.BDead == false)
                {
                    ss.Stand();
                }

            }
        }
        else
        {
             foreach (KeyValuePair<int, SoldierSprite> sd in EremySoldier)
            {
                SoldierSprite ss = sd.Value;

                if (ss.BDead == false)
                {
                    ss.Win();
                }
            }
            foreach (KeyValuePair<int, SoldierSprite> sd in MySoldier)
            {
                SoldierSprite ss = sd.Value;
                if (ss.BDead == false)
                {
                    ss.Stand();
                }

            }
        }
        GameSpeed = 1.0f;
        bPlayed = true;

        ShowWinWindow();
    }
    /// <summary>
    /// Skips null entries and dead soldiers, then halts everything the remaining soldiers on both
    /// sides are doing.
    /// </summary>
    public void StopAllsoldiers()
    {
        foreach (KeyValuePair<int, SoldierSprite> sd in MySoldier)
        {
            SoldierSprite ss = sd.Value;
            if (ss != null)
            {
                if (ss.BDead == false)
                {
                    ss.StopAll();
                }
            }
        }

        foreach (KeyValuePair<int, SoldierSprite> sd in EremySoldier)
        {
            SoldierSprite ss = sd.Value;
            if (ss != null)
            {
                if (ss.BDead == false)
                {
                    ss.StopAll();
                }
            }
        }
    }

    /// <summary>
    /// 显示战报
    /// </summary>
    public void ShowWinWindow()
    {
        // For the first cartoon battle, no result or report is shown; the battle simply ends.
        if (beFirstCartoon == true)
        {
            BattleEnd();
            return;
        }
        GameSpeed = 1.0f;
        MusicPlayer.GetInstance().StopBattleMusic();

        Debug.Log(arrayController.BattleData == null);
        Debug.Log(arrayController.BattleData.BattleSettlement == null);
        //胜利的情况
        if (arrayController.BattleData.BattleSettlement.isWin)
        {
            // For the four server-backed war types, a win is reported with OP_WAR_End. beNotice is
            // then cleared, so showing the result again for the same data does not send it a
            // second time.
            if((m_type == WarType.WATTYPE_FUBEN || m_type == WarType.WATTYPE_JINGJICHANG || m_type == WarType.WATTYPE_SLAVE|| m_type == WarType.WATTYPE_MINE)
				&& arrayController.BattleData.beNotice)
            {
                Dictionary<string, object> p = new Dictionary<string, object>();
                p["warid"] = warId;
                SendOP(OpManager.OP_WAR_End, p);
                arrayController.BattleData.beNotice = false;
            }
            
            MusicPlayer.GetInstance().ShowWinMusic();
        }
        else
        {
            MusicPlayer.GetInstance().ShowLoseMusic();
        }
        ShowBattleResult(arrayController.BattleData.BattleSettlement.star, arrayController.BattleData.BattleSettlement.isWin);
    }
    /// <summary>
    /// The first call instantiates the result prefab under the battle UI and hooks its
    /// animation-finished event to ResoutShowFinish. Later calls re-parent, reposition and
    /// reactivate the same object. Both paths place it at local z -50 with unit scale before
    /// playing the star count and win flag.
    /// </summary>
    private void ShowBattleResult(int star, bool bewin)
    {
        GameSpeed = 1.0f;
        if (m_battleResultScript == null)
        {
            GameObject go = NGUITools.AddChild(battleUI.gameObject, battleResult);
            m_battleResultScript = go.GetComponent<BattleResult>();
            m_battleResultScript.OnAnimationFinish = new BattleResult.AnimationFinish(ResoutShowFinish);
            m_battleResultScript.gameObject.transform.localPosition = new Vector3(0, 0, -50);
            m_battleResultScript.gameObject.transform.localScale = new Vector3(1, 1, 1);
            m_battleResultScript.ShowResult(star, bewin);
        }
        else
        {
            m_battleResultScript.gameObject.transform.parent = battleUI.gameObject.transform;
            m_battleResultScript.gameObject.transform.localPosition = new Vector3(0, 0, -50);
            m_battleResultScript.gameObject.transform.localScale = new Vector3(1, 1, 1);
            NGUITools.SetActive(m_battleResultScript.gameObject, true);
            m_battleResultScript.ShowResult(star, bewin);
        }


    }
    /// <summary>
    /// Runs when the result animation finishes. For the Replay type nothing more happens. For all
    /// other types the report window is filled from the settlement and slid with iTween from local
    /// y 700 to 20 over one second, with "stateChange" sent to this object when the slide
    /// completes. Then the battle UI enters its end state and the manor messages are refreshed.
    /// </summary>
    private void ResoutShowFinish()
    {
        if (m_type != WarType.WATTYPE_Replay)
        {
            if (zhanbao == null)
            {
                GameObject go = ResourcesManager.GetWindowObject(WindowType.WindowType_BattlefieldReport);
                go.transform.parent = battleUI.gameObject.transform;
                go.transform.localPosition = new Vector3(0, 0, -80);
                zhanbao = go.GetComponent<ZhanBaoWindow>();
                if (zhanbao != null)
                {
                    zhanbao.goAll.transform.localPosition = new Vector3(0, 700, 0);
                    zhanbao.OnCloseClick = new ZhanBaoWindow.OnBtnClick(GoBack);
                    zhanbao.OnLookBackClick = new ZhanBaoWindow.OnBtnClick(LookAgain);

                    zhanbao.InitWithZhanBao(arrayController.BattleData.BattleSettlement, ReportType.RT_BattleReport);
                    NGUITools.SetActive(zhanbao.gameObject, true);
                    NGUITools.SetActive(zhanbao.goMask, true);
                    NGUITools.SetActive(zhanbao.go_Extra, false);
                    Hashtable ht = new Hashtable();
                    ht.Add("y", 20);
                    ht.Add("time", 1.0f);
                    ht.Add("islocal", true);
                    ht.Add("onComplete", "stateChange");
                    ht.Add("onCompleteTarget", gameObject);
                    iTween.MoveTo(zhanbao.goAll, ht);
                }
            }
            else
            {
                // When the window is reused, the button callbacks, parent, position, scale and
                // start height are all set again, because the window may have been moved or
                // re-bound since it was last shown.
                zhanbao.OnCloseClick = new ZhanBaoWindow.OnBtnClick(GoBack);
                zhanbao.OnLookBackClick = new ZhanBaoWindow.OnBtnClick(LookAgain);
                zhanbao.gameObject.transform.parent = battleUI.gameObject.transform;
                zhanbao.gameObject.transform.localPosition = new Vector3(0, 0, -80);
                zhanbao.gameObject.transform.localScale = new Vector3(1, 1, 1);
                zhanbao.goAll.transform.localPosition = new Vector3(0, 700, 0);
                zhanbao.InitWithZhanBao(arrayController.BattleData.BattleSettlement, ReportType.RT_BattleReport);
                NGUITools.SetActive(zhanbao.gameObject, true);
                NGUITools.SetActive(zhanbao.goMask, true);
                NGUITools.SetActive(zhanbao.go_Extra, false);
                Hashtable ht = new Hashtable();
                ht.Add("y", 20);
                ht.Add("time", 1.0f);
                ht.Add("islocal", true);
                ht.Add("onComplete", "stateChange");
                ht.Add("onCompleteTarget", gameObject);
                iTween.MoveTo(zhanbao.goAll, ht);
            }

            battleUI.BattleEnd();
            SceneGameController.GetInstance().UpdateManorsMessage();
        }
    }
    /// <summary>
    /// Both saved-array methods pass the slot index straight to the array controller.
    /// </summary>
    public void SetSavedBattleArray(int index)
    {
        arrayController.SetBattleArrayBysavedIndex(index);
    }
    public void SaveBattleArray(int index)
    {
        arrayController.SaveBattleArrayBysavedIndex(index);
    }
    /// <summary>
    /// Maps each server reply to its handler. The challenge reply leads to the OP_WAR_OBJ request,
    /// whose reply BeginBattle handles. The troop-set replies end the screen.
    /// </summary>
    private void RegisterNet()
    {
        Bind(OpManager.OP_WAR_OBJ, BeginBattle);
        Bind(OpManager.OP_WAR_ARENA_CHALLENGE, WarIdBattle);
        Bind(OpManager.OP_BATTLEFIELD_TROOP_SET, TroopSet);
        Bind(OpManager.OP_WAR_TROOP_SET, RecvLveDuoBattle);
        Bind(OpManager.OP_BATTLE_GETINFO, DealGetBattleInfo);
        Bind(OpManager.OP_BATTLE_REPORTINFO, DealBattleReportInfo);
    }


    /// <summary>
    /// 挑战信息发送
    /// </summary>
    /// <param name="dic"></param>
    public void SendAreaChallenge(Dictionary<string, object> dic)
    {

        switch (m_type)
        {
            case WarType.WATTYPE_FUBEN:
            case WarType.WATTYPE_JINGJICHANG:
            case WarType.WATTYPE_SLAVE:
            case WarType.WATTYPE_MINE:
                {
                    SendOP(OpManager.OP_WAR_ARENA_CHALLENGE, dic);
                    battleBeforeAnimation.Show();
                }
                break;
            case WarType.WATTYPE_SELF:
            case WarType.WATTYPE_JJCHBUZHEN:
                {
                    Dictionary<string, object> desc = new Dictionary<string, object>();
                    if (m_type == WarType.WATTYPE_SELF)
                    {
                        desc["type"] = 0;
                    }
                    else
                    {
                        desc["type"] = 1;
                    }

                    desc["userid"] = CommonData.User.id;
                    desc["cityid"] = CommonData.CurrentManorId;
                    Dictionary<string, object> tempDic = new Dictionary<string, object>();
                    tempDic = dic["battlefield"] as Dictionary<string, object>;
                    if (tempDic != null)
                    {
                        desc["ltroops"] = tempDic["ltroops"];
                    }
                    desc["heroid"] = (int)tempDic["heroid"];
                    desc["herostate"] = (int)tempDic["herostate"];
                    SendOP(OpManager.OP_BATTLEFIELD_TROOP_SET, desc);
                }
                break;
            case WarType.WATTYPE_LUEDUO:
                {
                    // Returns without sending when BReceivedOP reports false for the plunder
                    // troop-set op.
                    if (!BReceivedOP(OpManager.OP_WAR_TROOP_SET))
                    {
                        return;
                    }
                    Dictionary<string, object> desc = new Dictionary<string, object>();
                    desc["type"] =3;
                    desc["userid"] = CommonData.User.id;
                    desc["attackcity"] = CommonData.CurrentManorId;
                    desc["attackeid"] = CommonData.lveDuoInfo.attackedUserid;
                    desc["defdendcity"] = CommonData.lveDuoInfo.defdendcity;
                    Dictionary<string, object> tempDic = new Dictionary<string, object>();
                    tempDic = dic["battlefield"] as Dictionary<string, object>;
                    if (tempDic != null)
                    {
                        desc["ltroops"] = tempDic["ltroops"];
                    }
                    desc["heroid"] = (int)tempDic["heroid"];
                    desc["Herostate"] = (int)tempDic["herostate"];
                    SendOP(OpManager.OP_WAR_TROOP_SET, desc);
                }
                break;

            default:
                break;
        }
    }
    /// <summary>
    /// Reply to the challenge. On success it stores the war id, requests the full battle object and
    /// switches the UI to fighting. On failure it queues the server's errmsg and returns the UI to
    /// its pre-battle state.
    /// </summary>
    private void WarIdBattle(int receiveOP, Dictionary<string, object> msg)
    {
        battleBeforeAnimation.Hide();
        if ((int)msg["ret"] == 0)
        {
            warId = (int)msg["warid"];
            Dictionary<string, object> p = new Dictionary<string, object>();
            p["id"] = warId;
            SendOP(OpManager.OP_WAR_OBJ, p);
            battleUI.SwitchToBattleing();
            arrayController.TweenhersAndArmy();
        }
        else
        {
            string temp = GetSafeStringValue(msg, "errmsg");
            ErrorMsgManager.AddErrmsg(temp);
            battleUI.BackToBattleBefore();
        }
    }
    /// <summary>
    /// Same success path as WarIdBattle, but a non-zero ret is ignored, with no error shown and no
    /// UI change.
    /// </summary>
    private void DealBattleReportInfo(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            warId = (int)msg["warid"];
            Dictionary<string, object> p = new Dictionary<string, object>();
            p["id"] = warId;
            SendOP(OpManager.OP_WAR_OBJ, p);
            battleUI.SwitchToBattleing();
            arrayController.TweenhersAndArmy();
        }
    }
    /// <summary>
    /// The raw reply is saved before ret is checked, so failed replies are stored too. On success,
    /// drag state is cleared, the message is merged into the current BattleData and the soldiers
    /// are deployed from it.
    /// </summary>
    private void BeginBattle(int receiveOP, Dictionary<string, object> msg)
    {
        arrayController.SaveBattleData(Json.Serialize(msg));
        if ((int)msg["ret"] == 0)
        {
            //清空拖拽理赔
            arrayController.ResetAllDrag();
            arrayController.BattleData.ReplaceBattleInfo(msg);
            //开始排兵
            arrayController.SoldierBeginBattleWithBattleData(arrayController.BattleData);

        }
        else
        {
            ConfigWindow.Show("no data", null);
        }
    }
    /// <summary>
    /// A successful layout save clears drag state and closes the battle screen, which also fires
    /// any pending end callback. A failure only queues the error message.
    /// </summary>
    private void TroopSet(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            //jjc战斗完成
            arrayController.ResetAllDrag();

            BattleEnd();
        }
        else
        {
            string temp = GetSafeStringValue(msg, "errmsg");
            ErrorMsgManager.AddErrmsg(temp);
        }
    }
    /// <summary>
    /// Same handling as TroopSet, for the plunder layout reply.
    /// </summary>
    private void RecvLveDuoBattle(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            //掠夺战斗完成
            arrayController.ResetAllDrag();
            BattleEnd();
        }
        else
        {
            string temp = GetSafeStringValue(msg, "errmsg");
            ErrorMsgManager.AddErrmsg(temp);
        }
    }

    /// <summary>
    /// 排兵界面 归位所有己方士兵
    /// </summary>
    public void ClearMyArray()
    {
        arrayController.ClearMyArray();
    }

    /// <summary>
    /// The waiting view is closed whatever the result. A successful reply is only logged.
    /// </summary>
    private void DealGetBattleInfo(int receiveOP, Dictionary<string, object> msg)
    {
		WaitingView.Close();

        if ((int)msg["ret"] == 0)
        {
            Debug.Log("beforeData:  \n" + Json.Serialize(msg));
        }
    }

  
}
