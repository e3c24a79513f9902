/*
 * Runs the dungeon window. A 709 reply fills the checkpoint rows and selects the first one.
 * Selecting a checkpoint shows its name, description, attempts left and stars, and empties the
 * raiders list. The raiders button asks for 710 for the current checkpoint, and clicking a raider
 * row asks for 708 with its warid, which is replayed. Fight and Raiders do nothing until a
 * checkpoint is selected. Both lists reuse their rows through FillList. A row's index in its list
 * matches its entry in _checkpoints or _raiderWarIds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本窗口：709 取关卡列表，710 取所选关卡的攻略战报，708 取攻略战报回放；
/// 挑战关卡走 MainControll.SendBattleInfo（601，WATTYPE_FUBEN）。
/// </summary>
public class FBViewScript : DNWindow
{
    public GameObject go_Close;
    public GameObject go_Fight;
    public GameObject go_Raiders;
    public GameObject go_CheckpointList;
    public GameObject go_CheckpointItem;
    public GameObject go_RaidersList;
    public GameObject go_RaidersItem;
    public GameObject DLItem;
    public UILabel lab_Name;
    public UILabel lab_Description;
    public UILabel lab_Times;

    /// <summary>
    /// Set in LGAwake and cleared in OnDestroy, so GetInstance builds the window again after it is
    /// destroyed.
    /// </summary>
    private static FBViewScript m_instance = null;
    /// <summary>
    /// Star widget: five slots in one row, lit up to the selected checkpoint's star count.
    /// </summary>
    private DifficultyLevel dl;
    /// <summary>
    /// Shared layout for both lists: one column, rows 70 apart. FillList writes "num" into it
    /// before each AddListView.
    /// </summary>
    private Dictionary<string, int> _listData = new Dictionary<string, int>();
    /// <summary>
    /// Row objects; row i shows _checkpoints[i].
    /// </summary>
    private ArrayList _checkpointItems = new ArrayList();
    /// <summary>
    /// Row objects; row i holds _raiderWarIds[i].
    /// </summary>
    private ArrayList _raidersItems = new ArrayList();
    private List<CheckpointInfo> _checkpoints = new List<CheckpointInfo>();
    private List<int> _raiderWarIds = new List<int>();
    /// <summary>
    /// The selected checkpoint, or null when none is selected.
    /// </summary>
    private CheckpointInfo _current;

    /// <summary>
    /// 窗口还没有创建时从资源创建
    /// </summary>
    public static FBViewScript GetInstance()
    {
        if (m_instance == null)
        {
            // Loads the window object. Its LGAwake also stores m_instance.
            GameObject go = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_FBView);
            if (go == null)
            {
                Debug.LogError("can not find FBView");
                return null;
            }
            m_instance = go.GetComponent<FBViewScript>();
        }
        return m_instance;
    }

    public override void LGAwake()
    {
        m_instance = this;
        UIEventListener.Get(go_Close).onClick = CloseOnClickHandler;
        UIEventListener.Get(go_Fight).onClick = FightOnClickHandler;
        UIEventListener.Get(go_Raiders).onClick = RaidersOnClickHandler;

        // Layout for list rows, used by FillList.
        _listData["row"] = 0;
        _listData["cols"] = 1;
        _listData["width"] = 0;
        _listData["height"] = 70;
        _listData["direction"] = 0;

        // 星级：一行五颗
        Dictionary<string, int> lvData = new Dictionary<string, int>();
        lvData.Add("row", 1);
        lvData.Add("cols", 5);
        lvData.Add("width", 40);
        lvData.Add("height", 0);
        lvData.Add("itemwidth", 33);
        lvData.Add("itemheight", 32);
        dl = DifficultyLevel.GetDifficultyLevel();
        // Parents the star widget to the window with unit scale, so it sits at the local offset.
        dl.selfObject.transform.parent = gameObject.transform;
        dl.selfObject.transform.localPosition = new Vector3(-30, 115, 0);
        dl.selfObject.transform.localScale = new Vector3(1, 1, 1);
        dl.CreateLevel(lvData, DLItem, 0);

        Bind(OpManager.OP_FB_CHECKPOINTINFO, CheckpointInfoHandler);
        Bind(OpManager.OP_FB_RAIDERS, RaidersHandler);
        Bind(OpManager.OP_FB_BATTLEINFO, BattleInfoHandler);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_instance = null;
    }

    /// <summary>
    /// 打开时刷新关卡列表
    /// </summary>
    public override void Show(bool bopen)
    {
        base.Show(bopen);
        if (bopen)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["manorid"] = CommonData.CurrentManorId;
            // The window asks for a fresh checkpoint list every time it opens; each reply handler
            // closes WaitingView.
            SendOP(OpManager.OP_FB_CHECKPOINTINFO, dic, true);
        }
    }

    private void CloseOnClickHandler(GameObject target)
    {
        Show(false);
    }

    private void FightOnClickHandler(GameObject target)
    {
        if (_current == null)
        {
            return;
        }
        // The battle request for the current checkpoint goes through MainControll.SendBattleInfo,
        // not this window.
        MainControll.GetInstance().SendBattleInfo(WarType.WATTYPE_FUBEN, _current.copyid);
    }

    private void RaidersOnClickHandler(GameObject target)
    {
        if (_current == null)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["copyid"] = _current.copyid;
        SendOP(OpManager.OP_FB_RAIDERS, dic, true);
    }

    /// <summary>
    /// 709：checkpoints[{copyid,copyname,copydescription,picId,lefttimes,totaltimes,score,star,status,level}]
    /// </summary>
    private void CheckpointInfoHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") != 0)
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
            return;
        }
        // Cleared only after a successful reply; an error reply leaves the old list and selection
        // in place.
        _checkpoints.Clear();
        List<object> list = GetSafeListValue(msg, "checkpoints");
        if (list != null)
        {
            foreach (object o in list)
            {
                Dictionary<string, object> data = o as Dictionary<string, object>;
                CheckpointInfo info = new CheckpointInfo();
                info.copyid = GetSafeIntValue(data, "copyid");
                info.copyname = GetSafeStringValue(data, "copyname");
                info.copydescription = GetSafeStringValue(data, "copydescription");
                info.picId = GetSafeIntValue(data, "picId");
                info.lefttimes = GetSafeIntValue(data, "lefttimes");
                info.totaltimes = GetSafeIntValue(data, "totaltimes");
                info.score = GetSafeIntValue(data, "score");
                info.star = GetSafeIntValue(data, "star");
                info.status = GetSafeIntValue(data, "status");
                info.level = GetSafeIntValue(data, "level");
                _checkpoints.Add(info);
            }
        }
        // FillList may return a grown list, so the result is stored back.
        _checkpointItems = FillList(_checkpointItems, go_CheckpointList, go_CheckpointItem, _checkpoints.Count);
        for (int i = 0; i < _checkpoints.Count; i++)
        {
            GameObject obj = _checkpointItems[i] as GameObject;
            obj.GetComponentInChildren<UILabel>().text = _checkpoints[i].copyname;
            UIEventListener.Get(obj).onClick = CheckpointOnClickHandler;
        }
        // Hides raider rows left from the previous list. Size 0 never adds rows, so the result
        // need not be stored.
        FillList(_raidersItems, go_RaidersList, go_RaidersItem, 0);
        // The selection is cleared before the first checkpoint, if any, is selected. With an empty
        // list, Fight and Raiders stay inactive.
        _current = null;
        if (_checkpoints.Count > 0)
        {
            CheckpointOnClickHandler(_checkpointItems[0] as GameObject);
        }
    }

    private void CheckpointOnClickHandler(GameObject target)
    {
        // The clicked row's position gives the checkpoint. Hidden rows beyond the data are
        // rejected by the range check.
        int index = _checkpointItems.IndexOf(target);
        if (index < 0 || index >= _checkpoints.Count)
        {
            return;
        }
        _current = _checkpoints[index];
        lab_Name.text = _current.copyname;
        lab_Description.text = _current.copydescription;
        lab_Times.text = _current.lefttimes + "/" + _current.totaltimes;
        dl.UpdateLevel(_current.star);
        // A new checkpoint hides the raiders of the previous one until Raiders is pressed again.
        FillList(_raidersItems, go_RaidersList, go_RaidersItem, 0);
    }

    /// <summary>
    /// 710：raiders[{warid,name,star}]
    /// </summary>
    private void RaidersHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") != 0)
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
            return;
        }
        _raiderWarIds.Clear();
        List<object> list = GetSafeListValue(msg, "raiders");
        // A missing "raiders" list counts as empty, so all raider rows are hidden.
        int count = list == null ? 0 : list.Count;
        _raidersItems = FillList(_raidersItems, go_RaidersList, go_RaidersItem, count);
        for (int i = 0; i < count; i++)
        {
            Dictionary<string, object> data = list[i] as Dictionary<string, object>;
            _raiderWarIds.Add(GetSafeIntValue(data, "warid"));
            GameObject obj = _raidersItems[i] as GameObject;
            // The star value is clamped to 1..5, then used as a 0-based index into Victory. Star 0
            // gives index 0, star 3 index 2, and star 9 index 4.
            obj.GetComponentInChildren<UILabel>().text = GetSafeStringValue(data, "name") + " " + GameBaseConfig.Victory[Mathf.Clamp(GetSafeIntValue(data, "star"), 1, 5) - 1];
            UIEventListener.Get(obj).onClick = RaiderOnClickHandler;
        }
    }

    private void RaiderOnClickHandler(GameObject target)
    {
        // The row index also picks the warid saved at the same position.
        int index = _raidersItems.IndexOf(target);
        if (index < 0 || index >= _raiderWarIds.Count)
        {
            return;
        }
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // The saved warid is sent under the key "id".
        dic["id"] = _raiderWarIds[index];
        SendOP(OpManager.OP_FB_BATTLEINFO, dic, true);
    }

    /// <summary>
    /// 708：与 701 相同的战报，回放
    /// </summary>
    private void BattleInfoHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            // The battle data is built from the whole reply and replayed in the scene.
            BattleData bd = BattleData.LoadFromBattleJson(msg);
            SceneGameController.GetInstance().RePlayBattle(bd);
        }
    }

    /// <summary>
    /// 行只增不减，多余的隐藏
    /// </summary>
    private ArrayList FillList(ArrayList items, GameObject parent, GameObject item, int size)
    {
        // For example, with 3 rows and size 5, "num" is 2 and two rows are added. With size 2,
        // rows 0 and 1 are shown and row 2 is hidden.
        if (size > items.Count)
        {
            _listData["num"] = size - items.Count;
            items = PublicViewCreate.AddListView(_listData, parent, item, items);
        }
        for (int i = 0; i < items.Count; i++)
        {
            NGUITools.SetActive(items[i] as GameObject, i < size);
        }
        return items;
    }
}
