/*
 * Shows the task tab: a scrolling task list and the selected task's details, namely name,
 * difficulty stars, description, resource rewards, item rewards and a go button. Show(true)
 * requests the list only while CommonData.CacheData.bNeedTaskUpdate is set. The reply clears that
 * flag, fills and grows the TaskMenuItem pool, and picks a first task through
 * TaskItemOnClickHandler, the same method row clicks use. Reward icon clicks open a tip chosen by
 * reward type. The go button asks tr_taskResult to act on the selected task and hides the reward
 * window when that returns true.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class RewardTaskView : DNMonoBehaviour
{

    #region 控件定义

    public GameObject go_taskItemPrefab;
    public int taskItemSpacing;

    public UIDraggablePanel udp_draggablePanel;
    public UILabel lab_taskName;
    public List<UISprite> starList;
    public UILabel lab_description;
    public string str_starLightSpriteName;
    public string str_starDarkSpriteName;
    public UILabel lab_Money;
    public UILabel lab_Food;
    public UILabel lab_Exp;

    public GameObject go_toDoTask;

    public TaskResult tr_taskResult;

    public List<RewardItem> rewardItems;
    #endregion

    #region 属性

    /// <summary>
    /// Row pool that grows and is never trimmed; rows beyond the current task count are hidden.
    /// </summary>
    private List<TaskMenuItem> taskItems;
    /// <summary>
    /// Set only by TaskItemOnClickHandler and read by the go button handler, which relies on a task
    /// having been selected.
    /// </summary>
    private TaskMenuItem m_currentTaskItem;

    #endregion

    #region  生命周期函数

    public override void LGAwake()
    {
        Bind(OpManager.OP_TASK_LIST, TaskListSerResultHandler);
    }
    // Use this for initialization
    void Start()
    {
        foreach (var item in rewardItems)
        {
            UIEventListener.Get(item.gameObject).onClick = RewardItemOnClickHandler;
        }
        UIEventListener.Get(go_toDoTask).onClick = ToDoTaskOnClickHandler;

    }
    /// <summary>
    /// 任务列表返回
    /// </summary>
    private void TaskListSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();

        if (msg.ContainsKey("tasks"))
        {
            // Clearing the flag stops later openings of the tab from re-requesting until it is set
            // again.
            CommonData.CacheData.bNeedTaskUpdate = false;
            List<object> tasks = msg["tasks"] as List<object>;
            int taskNum = tasks.Count;
            // An empty list creates no rows, only an empty taskItems; the selection below reads
            // taskItems[0] only when there are tasks.
            if (taskNum == 0)
            {
                MainControll.GetInstance().HideGuide();
                CreateItemList(0);
            }
            else if (taskItems == null || taskItems.Count < taskNum)
            {
                CreateItemList(taskNum);
            }
            // Rows past taskNum are hidden; the others are shown and reloaded.
            for (int i = 0; i < taskItems.Count; i++)
            {
                if (i >= taskNum)
                {
                    NGUITools.SetActive(taskItems[i].gameObject, false);
                }
                else
                {
                    NGUITools.SetActive(taskItems[i].gameObject, true);
                    taskItems[i].LoadDataFormJson(tasks[i] as Dictionary<string, object>);
                }
            }

            // The first-login guide points at the panel once, then the flag is cleared so later
            // replies skip it.
            if (MainControll.GetInstance().b_isFristLogin)
            {
                MainControll.GetInstance().ShowGuide(new Vector3(195, -170, -20), GuideDirection.Down,false);
                MainControll.GetInstance().b_isFristLogin = false;
            }

            // With no tasks the go-to button and the rewards are hidden. Task 100001 is skipped
            // for the first selection when a second task exists.
            if (taskNum == 0)
            {
                NGUITools.SetActive(go_toDoTask, false);
                foreach (var rewardItem in rewardItems)
                {
                    NGUITools.SetActive(rewardItem.gameObject, false);
                }
            }
            else if (taskItems[0].taskData.taskID == 100001 && taskNum > 1)
            {
                TaskItemOnClickHandler(taskItems[1].gameObject);
            }
            else
            {
                TaskItemOnClickHandler(taskItems[0].gameObject);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    #endregion

    #region 打开/隐藏

    public void Show(bool isFrist)
    {

        NGUITools.SetActive(gameObject, true);
        if (isFrist)
        {
            // If the flag is clear, nothing is sent and the rows from the last reply stay on
            // screen.
            if (CommonData.CacheData.bNeedTaskUpdate)
            {
                // The go button stays hidden while loading; only a selection whose task passes
                // IsNeedResult shows it again.
                NGUITools.SetActive(go_toDoTask, false);
                Dictionary<string, object> taskListDic = new Dictionary<string, object>();
                taskListDic["tab"] = 1;
                taskListDic["manorid"] = CommonData.CurrentManorId;
                SendOP(OpManager.OP_TASK_LIST, taskListDic, true);
            }
          
        }
        else
        {
            // Returning to a tab already loaded in this opening only hides the guide.
            MainControll.GetInstance().HideGuide();
        }
    }

    public void Hide()
    {
        NGUITools.SetActive(gameObject, false);
    }

    #endregion

    /// <summary>
    /// 创建列表项
    /// </summary>
    /// <param name="num">个数</param>
    private void CreateItemList(int num)
    {
        if (taskItems == null)
        {
            taskItems = new List<TaskMenuItem>();
        }
        if (taskItems.Count < num)
        {
            int count = num - taskItems.Count;
            for (int i = count, j = 0; j < i; j++)
            {
                GameObject go = NGUITools.AddChild(udp_draggablePanel.gameObject, go_taskItemPrefab);
                go.transform.localPosition = new Vector3(0, (num - count) * -1 * taskItemSpacing, 0);
                taskItems.Add(go.GetComponent<TaskMenuItem>());
                count--;
                // Each new row is wired to the same handler the list reply uses for its first
                // selection.
                UIEventListener.Get(go).onClick = TaskItemOnClickHandler;

            }
        }
    }

    /// <summary>
    /// Selects the row whose GameObject is target and unselects all others; if none matches, every
    /// row is unselected and the details stay unchanged.
    /// </summary>
    private void TaskItemOnClickHandler(GameObject target)
    {
        foreach (var item in taskItems)
        {
            if (item.gameObject == target)
            {
                item.Select();
                m_currentTaskItem = item;
                lab_taskName.text = item.taskData.name;
                for (int i = 0; i < starList.Count; i++)
                {
                    // Difficulty lights that many stars from the left; difficult 3 with 5 stars
                    // lights stars 0 to 2 and darkens 3 and 4.
                    if (i < item.taskData.difficult)
                    {
                        starList[i].spriteName = str_starLightSpriteName;
                    }
                    else
                    {
                        starList[i].spriteName = str_starDarkSpriteName;
                    }
                }
                lab_description.text = item.taskData.explain;
                // rewardResource slots 0, 1 and 3 feed the money, food and exp labels; slot 2 is
                // not shown.
                lab_Money.text = item.taskData.rewardResource[0].ToString();
                lab_Food.text = item.taskData.rewardResource[1].ToString();
                lab_Exp.text = item.taskData.rewardResource[3].ToString();
                if (tr_taskResult.IsNeedResult(item.taskData.taskID))
                {
                    NGUITools.SetActive(go_toDoTask, true);
                }
                else
                {
					MainControll.GetInstance().HideGuide();
                    NGUITools.SetActive(go_toDoTask, false);
                }
                if (item.taskData.items.Count > 0)
                {
                    // The first items fill the reward icons in order and spare icons are hidden;
                    // items beyond the icon count are not shown.
                    for (int i = 0; i < rewardItems.Count; i++)//加载任务奖励列表
                    {
                        if (i < item.taskData.items.Count)
                        {
                            rewardItems[i].init(item.taskData.items[i] as Dictionary<string, object>);
                            NGUITools.SetActive(rewardItems[i].gameObject, true);
                        }
                        else
                        {
                            NGUITools.SetActive(rewardItems[i].gameObject, false);
                        }
                    }
                }
                else
                {
                    foreach (var rewardItem in rewardItems)
                    {
                        NGUITools.SetActive(rewardItem.gameObject, false);
                    }
                }
            }
            else
            {
                item.Unselect();
            }

        }
    }

    /// <summary>
    /// Builds a tip for the clicked reward icon by its type; equipment tips appear 40 units above
    /// the icon, soldier and item tips 100 units below.
    /// </summary>
    private void RewardItemOnClickHandler(GameObject target)
    {
        foreach (var item in rewardItems)
        {
            if (item.gameObject == target)
            {
                Dictionary<string, string> data = new Dictionary<string, string>();

                switch (item.type)
                {
                    #region 装备类型
                    case RewardItem.ItemType.Equip:
                        data["name"] = PackageItem.GetNameByItemID(item.equipmentID);
                        data["itemid"] =  item.equipmentID.ToString();
                        data["description"] = PackageItem.GetDescriptionByItemID(item.equipmentID);

                        string inbattlepoint = String.Empty;
                        // Property text gets one line per effectBase entry, then one per effects
                        // entry, and the effects lines are added only when effectBase is non-null.
                        if (item.effectBase != null)
                        {
                            foreach (var ads in item.effectBase)
                            {
                                inbattlepoint =inbattlepoint + ads + "\n";
                            }
                            if (item.effects != null)
                            {
                                foreach (string ads in item.effects)
                                {
                                    inbattlepoint = inbattlepoint + ads + "\n"; 
                                }
                            }
                            data["property"] = inbattlepoint  ;
                        }

						// inbattlepoint is reassigned here, so "info" holds only the troop-type
						// and level lines.
						inbattlepoint = LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(item.equipmentID.ToString()) + "\n" ;           //兵种
                        Debug.Log(item.equipmentID.ToString() );
						// The level is characters 1 and 2 of the id's decimal text, so the id
						// needs at least three digits; "00" is shown as "0", while "07" stays
						// "07".
						string level = item.equipmentID.ToString().Substring(1,2);       //等级
						inbattlepoint =inbattlepoint + LanguageManager.GetInstance().Get(2000203) + (level == "00" ? "0" : level) + "\n";
						data["info"] = inbattlepoint;

                        Vector3 equipitempos = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y + 40, -1 * 180);
                        TipViewScript.GetInstance().ShowView(data, true, equipitempos);
                        break;
                    #endregion
                    #region 士兵类型
                    case RewardItem.ItemType.Solider:
                        data["name"] = item.soldierName;
                        data["description"] = item.soldierDepict;
                        data["property"] = LanguageManager.GetInstance().Get(1000182) + item.soldierNum;
                        Vector3 Soldierpos = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y - 100, -1 * 180);
                        TipViewScript.GetInstance().ShowView(data, false, Soldierpos);
                        break;
                    #endregion
                    #region 物品类型
                    case RewardItem.ItemType.Item:
                        data["name"] = PackageItem.GetNameByItemID(item.itemID);
                        data["itemid"] = item.itemID.ToString();
                        data["description"] = PackageItem.GetDescriptionByItemID(item.itemID);
                        Vector3 itempos = new Vector3(target.transform.localPosition.x, target.transform.localPosition.y - 100, -1 * 180);
                        TipViewScript.GetInstance().ShowView(data, false, itempos);
                        break;
                    #endregion
                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// 去做任务按钮
    /// </summary>
    /// <param name="target"></param>
    private void ToDoTaskOnClickHandler(GameObject target)
    {
        // On success the whole reward window is hidden and TouchControler.isTouchAble is set to
        // false.
        if (tr_taskResult.Result(m_currentTaskItem.taskData.taskID))
        {
            GameObject rewardWindowGo = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_RewardView);
            RewardViewScript rewardWindowScript = rewardWindowGo.GetComponent<RewardViewScript>();
            rewardWindowScript.Show(false);
            TouchControler.isTouchAble = false;
        }

    }

}
