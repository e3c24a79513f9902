/*
 * Opens the game window that a task points to. LGAwake loads the TxtFiles/Task text asset as JSON
 * into a map keyed by task id. Result looks the id up, parses the entry's "window" string as a
 * WindowType and opens that window, using extra fields such as tag, type or building to pick the
 * tab or building. Result returns true when the window opened or the type has no branch, and false
 * when the id is unknown, the window object is missing or no suitable building exists, queuing
 * message 2000604 in the building cases. IsNeedResult only checks whether the id has an entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskResult : LGClass
{

    #region Properties
    /// <summary>
    /// Maps each task id, as a decimal string, to that task's JSON object. It is loaded only in
    /// LGAwake, so Result and IsNeedResult must not run before it.
    /// </summary>
    Dictionary<string, object> m_taskData;
    #endregion

    #region Behavior
    public override void LGAwake()
    {
        // The asset must exist under a Resources folder at TxtFiles/Task; otherwise txt is null
        // and reading its text throws.
        TextAsset txt = Resources.Load("TxtFiles/Task") as TextAsset;
        string str = txt.text;
        m_taskData = Json.Deserialize(str) as Dictionary<string, object>;
    }

    void Start()
    {
    }

    public bool Result(int id)
    {
        // Ids are matched as strings, so id 12 looks up the key "12".
        if (m_taskData.ContainsKey(id.ToString()))
        {
            Dictionary<string, object> taskData = DictionaryUnity.GetSafeDictionaryValue(m_taskData, id.ToString());
            if (taskData != null)
            {
                // window must exactly name a WindowType member, because Enum.Parse throws on an
                // unknown name and nothing here catches it.
                WindowType windowType = (WindowType)System.Enum.Parse(typeof(WindowType), DictionaryUnity.GetSafeStringValue(taskData, "window"));

                #region Result Handler
                switch (windowType)
                {
                    case WindowType.WindowType_ArchitectureView:
                        // A missing window object is logged and returns false without a message to
                        // the player. Opened views are moved to z -10 (TechnologyView to -100,
                        // GeneralView to -60) before being shown.
                        GameObject goArchitecture = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ArchitectureView);
                        if (goArchitecture == null)
                        {
                            Debug.LogError("can not fin Architecture");
                            return false;
                        }
                        goArchitecture.transform.localPosition = new Vector3(0, 0, -10);
                        ArchitechtureViewScript architecture = goArchitecture.GetComponent<ArchitechtureViewScript>();
                        // tag selects which tab the architecture view shows.
                        architecture.ShowTag(DictionaryUnity.GetSafeIntValue(taskData, "tag"));
                        break;
                    case WindowType.WindowType_ArenaView:
                        GameObject goArena = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ArenaView);
                        if (goArena == null)
                        {
                            Debug.LogError("can not find Arena");
                            return false;
                        }
                        goArena.transform.localPosition = new Vector3(0, 0, -10);
                        ArenaViewScript arenaViewScript = goArena.GetComponent<ArenaViewScript>();
                        arenaViewScript.Show(true);
                        arenaViewScript.init();
                        break;
                    case WindowType.WindowType_FBView:
                        GameObject goFB = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_FBView);
                        if (goFB == null)
                        {
                            Debug.LogError("can not find FBView");
                            return false;
                        }
                        goFB.transform.localPosition = new Vector3(0, 0, -10);
                        // FBView is shown through its singleton, and goFB is used only for the
                        // null check and the position.
                        FBViewScript.GetInstance().Show(true);
                        break;
                    case WindowType.WindowType_MyFriendView:
                        GameObject goMyFriend = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MyFriendView);
                        if (goMyFriend == null)
                        {
                            Debug.LogError("can not find MyFriendView");
                            return false;
                        }
                        goMyFriend.transform.localPosition = new Vector3(0, 0, -10);
                        MyFriendViewScript myFriendViewScript = goMyFriend.GetComponent(typeof(MyFriendViewScript)) as MyFriendViewScript;
                        myFriendViewScript.Show(true);
                        // init gets 1 when there are pending friend requests and 0 otherwise.
                        if (CommonData.FriendRequestNum == 0)
                        {
                            myFriendViewScript.init(0);
                        }
                        else
                        {
                            myFriendViewScript.init(1);
                        }
                        break;
                    case WindowType.WindowType_ShopView:
                        // The shop has no window lookup of its own: the main menu's
                        // ChongZhiBtnOnClickHandler is invoked with this component's GameObject as
                        // the sender.
                        GameObject goMainMenu = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
                        if (goMainMenu == null)
                        {
                            Debug.LogError("can not fin WindowType_MainMenuView");
                            return false;
                        }
                        MainMenuViewScript mainMenuViewScript = goMainMenu.GetComponent<MainMenuViewScript>();
                        mainMenuViewScript.ChongZhiBtnOnClickHandler(gameObject);  //storeService
                        break;
                    case WindowType.WindowType_TechnologyView:
                        GameObject goTechnologyView = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_TechnologyView);
                        if (goTechnologyView == null)
                        {
                            Debug.LogError("can not find TechnologyView");
                            return false;
                        }
                        goTechnologyView.transform.localPosition = new Vector3(0, 0, -100);
                        DragObject dragObject = null;
                        // type picks the building: 1 is Archer, 2 is Counselor and 3 is Escort.
                        // Any other value leaves dragObject null, and Result returns false with no
                        // message.
                        switch (DictionaryUnity.GetSafeIntValue(taskData, "type"))
                        {
                            case 1:
                                dragObject = DataManager.GetBuildingByType(BuildingType.Archer);
                                break;
                            case 2:
                                dragObject = DataManager.GetBuildingByType(BuildingType.Counselor);
                                break;
                            case 3:
                                dragObject = DataManager.GetBuildingByType(BuildingType.Escort);
                                break;
                            default: break;
                        }

                        if (dragObject != null)
                        {
                            // Status 0 opens the view on that building's id. Any other status
                            // queues message 2000604, hides the view and returns false.
                            if (dragObject.houseInfo.status == 0)
                            {
                                TechnologyViewScript script = goTechnologyView.GetComponent(typeof(TechnologyViewScript)) as TechnologyViewScript;
                                script.Show(true);
                                script.init(dragObject.houseInfo.id);
                            }
                            else
                            {
                                ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000604));
                                TechnologyViewScript script = goTechnologyView.GetComponent(typeof(TechnologyViewScript)) as TechnologyViewScript;
                                script.Show(false);
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                        break;
                    case WindowType.WindowType_BuildingUpView:
                        GameObject goBuildingUpView = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_BuildingUpView);
                        if (goBuildingUpView == null)
                        {
                            Debug.LogError("can not find BuildingUpView");
                            return false;
                        }
                        // building must name a BuildingType member, or Enum.Parse throws.
                        List<DragObject> lstDragObject = DataManager.GetBuildingsByType((BuildingType)System.Enum.Parse(typeof(BuildingType), DictionaryUnity.GetSafeStringValue(taskData, "building")));
                        bool isSuccess = false;
                        if (lstDragObject != null)
                        {
                            foreach (DragObject dragobject in lstDragObject)
                            {
                                // Housetypes 200 and 210 qualify when their status is not 1, and
                                // all others only when status is 0. Every qualifying building
                                // calls Show and init again, so the last one in the list decides
                                // what the view holds, while init's second argument always comes
                                // from the first building in the list.
                                if (dragobject.houseInfo.housetype == 200 || dragobject.houseInfo.housetype == 210)
                                {
                                    if (dragobject.houseInfo.status != 1)
                                    {
                                        isSuccess = true;
                                        goBuildingUpView.transform.localPosition = new Vector3(0, 0, -10);
                                        BuildingUpViewScript script = goBuildingUpView.GetComponent(typeof(BuildingUpViewScript)) as BuildingUpViewScript;
                                        script.Show(true);
                                        script.init(dragobject.houseInfo.id, lstDragObject[0].houseInfo.houseid);
                                    }
                                }
                                else if (dragobject.houseInfo.status == 0)
                                {
                                    isSuccess = true;
                                    goBuildingUpView.transform.localPosition = new Vector3(0, 0, -10);
                                    BuildingUpViewScript script = goBuildingUpView.GetComponent(typeof(BuildingUpViewScript)) as BuildingUpViewScript;
                                    script.Show(true);
                                    script.init(dragobject.houseInfo.id, lstDragObject[0].houseInfo.houseid);
                                }
                            }
                        }

                        // With a null list or no qualifying building, message 2000604 is queued,
                        // the view is hidden and Result returns false.
                        if (!isSuccess)
                        {
                            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000604));
                            BuildingUpViewScript script1 = goBuildingUpView.GetComponent(typeof(BuildingUpViewScript)) as BuildingUpViewScript;
                            script1.Show(false);
                            return false;
                        }
                        break;
                    case WindowType.WindowType_PlunderView:
                        GameObject goPulunder = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_PlunderView);
                        if (goPulunder == null)
                        {
                            Debug.LogError("can not find PlunderView");
                            return false;
                        }
                        goPulunder.transform.localPosition = new Vector3(0, 0, -10);
                        PlunderViewScript plunderViewScript = goPulunder.GetComponent<PlunderViewScript>();
                        plunderViewScript.Show(true);
                        plunderViewScript.init();
                        break;
                    case WindowType.WindowType_RecruiView:
                        GameObject goRecruitView = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_RecruiView);
                        if (goRecruitView == null)
                        {
                            Debug.LogError("can not find RecruiView");
                            return false;
                        }
                        List<DragObject> lstRecruitObject = null;
                        // type 1 to 6 picks Barrack, Shoot, Logistics, Cavalry, Godmachine or
                        // Immortals. Other values leave the list null, which leads to the failure
                        // message below.
                        switch (DictionaryUnity.GetSafeIntValue(taskData, "type"))
                        {
                            case 1:
                                lstRecruitObject = DataManager.GetBuildingsByType(BuildingType.Barrack);
                                break;
                            case 2:
                                lstRecruitObject = DataManager.GetBuildingsByType(BuildingType.Shoot);
                                break;
                            case 3:
                                lstRecruitObject = DataManager.GetBuildingsByType(BuildingType.Logistics);
                                break;
                            case 4:
                                lstRecruitObject = DataManager.GetBuildingsByType(BuildingType.Cavalry);
                                break;
                            case 5:
                                lstRecruitObject = DataManager.GetBuildingsByType(BuildingType.Godmachine);
                                break;
                            case 6:
                                lstRecruitObject = DataManager.GetBuildingsByType(BuildingType.Immortals);
                                break;
                        }
                        bool bRecruit = false;
                        if (lstRecruitObject != null)
                        {
                            foreach (DragObject dragobject in lstRecruitObject)
                            {
                                // Each status-0 building re-inits the view, so the last one wins;
                                // here both init arguments come from that same building.
                                if (dragobject.houseInfo.status == 0)
                                {
                                    bRecruit = true;
                                    goRecruitView.transform.localPosition = new Vector3(0, 0, -10);
                                    RecruiViewScript script = goRecruitView.GetComponent(typeof(RecruiViewScript)) as RecruiViewScript;
                                    script.Show(true);
                                    script.init(dragobject.houseInfo.id, dragobject.houseInfo.houseid);
                                }
                            }
                        }

                        if (!bRecruit)
                        {
                            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000604));
                            RecruiViewScript script1 = goRecruitView.GetComponent(typeof(RecruiViewScript)) as RecruiViewScript;
                            script1.Show(false);
                            return false;
                        }
                        break;
                    case WindowType.WindowType_CompleteData:
                        GameObject goCompleteData = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_CompleteData);
                        if (goCompleteData == null)
                        {
                            Debug.LogError("can not find CompleteData");
                            return false;
                        }
                        goCompleteData.transform.localPosition = new Vector3(0, 0, -10);
                        NGUITools.SetActive(goCompleteData, true);
                        // Touch is switched off while the data panel is up, and this branch
                        // activates the GameObject directly instead of calling a Show method.
                        TouchControler.isTouchAble = false;
                        GameObject goMainMenu1 = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
                        break;
                    case WindowType.WindowType_GeneralView:
                        GameObject goGeneralView = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_GeneralView);
                        if (goGeneralView == null)
                        {
                            Debug.LogError("can not find GeneralView");
                            return false;
                        }
                        goGeneralView.transform.localPosition = new Vector3(0, 0, -60);
                        GeneralViewScript generalScript = goGeneralView.GetComponent<GeneralViewScript>();
                        generalScript.Show(true);
                        break;
                    case WindowType.WindowType_MonarchInfoView:
                        GameObject goMonarchInfoView = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MonarchInfoView);
                        if (goMonarchInfoView == null)
                        {
                            Debug.LogError("can not find MonarchInfoView");
                            return false;
                        }
                        goMonarchInfoView.transform.localPosition = new Vector3(0, 0, -10);
                        MonarchInfoViewScript monarchInfoScript = goMonarchInfoView.GetComponent<MonarchInfoViewScript>();
                        // The monarch view is initialised for the current user, but Show is not
                        // called here. A missing component is skipped and still counts as success.
                        if (monarchInfoScript != null)
                        {
                            monarchInfoScript.init(CommonData.User.id);
                        }
                        break;
                    case WindowType.WindowType_GeneralRecView:
                        // GeneralRec is handed to MainControll without a window lookup, so this
                        // branch never returns false.
                        MainControll.GetInstance().ShowGeneralRec();
                        break;
                    // Window types without a branch do nothing and still return true.
                    default: break;
                }
                #endregion

                return true;
            }
        }
        // Reached for ids with no entry, or when the entry is not a dictionary.
        return false;
    }

    public bool IsNeedResult(int id)
    {
        // Does not check that the entry is a dictionary or that its window name parses, so Result
        // can still fail for an id that passes here.
        return m_taskData.ContainsKey(id.ToString());
    }
    #endregion
}
