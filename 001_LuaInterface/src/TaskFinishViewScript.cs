/*
 * Shows the task-completion popup. UpdateData fills in the task name, up to five numeric resource
 * rewards and the item and equipment reward slots. Show opens the window with a scale-up animation
 * and spinning lights, and Update drives a stream of fireworks. Item and equipment dictionaries
 * are merged into one list tagged with type 0 or 1, and each slot keeps its entry in its
 * TaskItemScript so a click can build the matching tip. fireCount is shared by three places:
 * Update spawns fireworks while it is under 150, OnCompleteFireDrop lowers it, and the cancel
 * handler destroys the fireworks and resets it before closing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TaskFinishViewScript : DNWindow {

    #region Properties

    public GameObject Cancel;
    public UILabel Name;

    /// <summary>
    /// Reward slots. Each slot's GameObject name must parse as an integer, because the click
    /// handler uses it as the slot index to place the tip.
    /// </summary>
    public List<GameObject> m_ItemList;

    public UILabel lbl_gold;
    public UILabel lbl_food;
    public UILabel lbl_money;
    public UILabel lbl_exp;
    public UILabel lbl_heroExp;

    public GameObject go_Gold;
    public GameObject go_Food;
    public GameObject go_Money;
    public GameObject go_Exp;
    public GameObject go_HeroExp;

    public GameObject pre_FireWork;  //烟花预制
    public GameObject go_FireWorks;     //烟花集体
    public List<GameObject> list_FireWorks;     //烟花集体
    /// <summary>
    /// Number of live fireworks. It is passed by ref to FireWorks.GenerateFireWorks and lowered in
    /// OnCompleteFireDrop, and Update stops spawning once it reaches 150.
    /// </summary>
    private int fireCount = 0;

    public List<GameObject> go_LightList;

    #endregion

    private System.Random ran = new System.Random();

    /// <summary>
    /// Rewards from the item list (type 0) come first, then the equipment list (type 1), and slot i
    /// shows entry i.
    /// </summary>
    private List<Dictionary<string, object>> list_RewardItem = new List<Dictionary<string, object>>();

    #region Behavior

    /// <summary>
    /// LGAwake was called when the script instance is being loaded.
    /// </summary>
    public override void LGAwake()
    {
        UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;

        for (int i = 0; i < m_ItemList.Count; i++)
        {
            // Every slot shares one handler, which tells the slots apart by the clicked
            // GameObject's name.
            UIEventListener.Get(m_ItemList[i]).onClick = ItemOnClickHandler;
        }
    }


    private bool m_IsShowView = false;
    /// <summary>
    /// Time the open animation began; Update scales the window from 0.7 to 1 over the following
    /// half second.
    /// </summary>
    private float m_StartTime = 0.0f;

    //Update Panel according to Dictionary
    public void UpdateData(Dictionary<string, object> dic)
    {
        MusicPlayer.GetInstance().ShowUpMusic();    //播放胜利音效
        Name.text = GetSafeStringValue(dic, "taskname");

        // reward is read with the indexer, so a dic without that key throws. Its first five values
        // feed gold, food, money, exp and hero exp, in that order.
        List<object> reward = dic["reward"] as List<object>;
        for (int i = 0; i < reward.Count; i++)
        {
            if (reward.Count > 4)
            {
                // The position is reset before the five calls, so visible icons pack from -130 in
                // steps of 100 and zero rewards are skipped. For example, rewards 500, 0, 20, 0,
                // 10 put gold at -130, money at -30 and hero exp at 70.
                startPosition = -130;
                SetRewardItemPosi(go_Gold, lbl_gold, (int)reward[0]);
                SetRewardItemPosi(go_Food, lbl_food, (int)reward[1]);
                SetRewardItemPosi(go_Money, lbl_money, (int)reward[2]);
                SetRewardItemPosi(go_Exp, lbl_exp, (int)reward[3]);
                SetRewardItemPosi(go_HeroExp, lbl_heroExp, (int)reward[4]);
            }
            else
            {
                Debug.LogWarning("reward.Count < 5");
            }
        }
        
        list_RewardItem.Clear();

        List<object> itemList = GetSafeListValue(dic, "item");
        if (itemList != null)
        {
            foreach (Dictionary<string,object> itemDic in itemList)
            {
                // The type key is written into the caller's own dictionary, and the slot reads it
                // back later in ItemOnClickHandler.
                itemDic["type"] = 0;
                list_RewardItem.Add(itemDic);
            }
        }

        itemList = GetSafeListValue(dic, "equipment");
        if (itemList != null)
        {
            foreach (Dictionary<string, object> itemDic in itemList)
            {
                itemDic["type"] = 1;
                list_RewardItem.Add(itemDic);
            }
        }

        // Slots past the reward count are hidden, and rewards past the slot count are not shown.
        int count = 0;
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            if (i < list_RewardItem.Count)
            {
                NGUITools.SetActive(m_ItemList[i], true);
                Dictionary<string, object> dicInfo = list_RewardItem[i];
                TaskItemScript script = m_ItemList[i].GetComponent<TaskItemScript>();
                script.dic_taskInfo = dicInfo;

                if ((int)dicInfo["type"] == 0)
                {
                    int itemId = GetSafeIntValue(dicInfo, "itemid");
                    script.bg.spriteName = IconHelper.GetItemBgImageByItemId(itemId);
                    script.spr_Select.spriteName = IconHelper.GetItemIconNameByItemId(itemId);
                }
                else if ((int)dicInfo["type"] == 1)
                {
                    int equipmentid = GetSafeIntValue(dicInfo, "equipmentid");
                    script.bg.spriteName = IconHelper.GetItemBgImageByItemId(equipmentid);
                    script.spr_Select.spriteName = IconHelper.GetItemIconNameByItemId(equipmentid);
                }
                script.bg.MakePixelPerfect();
                script.spr_Select.MakePixelPerfect();
                count++;
            }
            else
            {
                NGUITools.SetActive(m_ItemList[i], false);
            }
        }

        // Centres small reward sets: one slot at x 120, two at 50 and 180. Any other count, zero
        // included, resets the first three slots to 0, 120 and 240.
        if (count == 1)
        {
            m_ItemList[0].transform.localPosition = new Vector3(120f, 0f, 0f);
        }
        else if (count == 2)
        {
            m_ItemList[0].transform.localPosition = new Vector3(50f, 0f, 0f);
            m_ItemList[1].transform.localPosition = new Vector3(180f, 0f, 0f);
        }
        else
        {
            m_ItemList[0].transform.localPosition = new Vector3(0f, 0f, 0f);
            m_ItemList[1].transform.localPosition = new Vector3(120f, 0f, 0f);
            m_ItemList[2].transform.localPosition = new Vector3(240f, 0f, 0f);
        }

        GameObject go = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
        MainMenuViewScript script1 = go.GetComponent<MainMenuViewScript>();
    }

    /// <summary>
    /// 重置资源按钮的位置
    /// </summary>
    private int startPosition = 0;
    /// <summary>
    /// Shows a resource icon and its amount only when num is positive. It places the icon at the
    /// running startPosition and advances that position by 100 for the next one.
    /// </summary>
    private void SetRewardItemPosi(GameObject go, UILabel label, int num)
    {
        if (num > 0)
        {
            label.text = num.ToString();
            go.transform.localPosition = new Vector3(startPosition, go.transform.localPosition.y, go.transform.localPosition.z);
            startPosition += 100;
            NGUITools.SetActive(go, true);
        }
        else
        {
            NGUITools.SetActive(go, false);
        }
    }

    void ItemOnClickHandler(GameObject target)
    {
        // The slot's name is its index, and the tip is placed at x = (index + 1) * 100, so a slot
        // named "2" puts the tip at 300, 80.
        int index = int.Parse(target.name);
        TaskItemScript script = target.GetComponent<TaskItemScript>();
        int type = (int)script.dic_taskInfo["type"];
        Dictionary<string, string> dic = new Dictionary<string, string>();
        if (type == 0)
        {
            int itemid = GetSafeIntValue(script.dic_taskInfo, "itemid");
            dic["name"] = PackageItem.GetNameByItemID(itemid);
            dic["itemid"] = itemid.ToString();
            dic["description"] = PackageItem.GetDescriptionByItemID(itemid);
            Vector3 pos = new Vector3((index + 1) * 100, 80f, 0f);
            TipViewScript.GetInstance().ShowView(dic, false, pos);
        }
        else if (type == 1)
        {
            int equipmentid = GetSafeIntValue(script.dic_taskInfo, "equipmentid");
            dic["name"] = PackageItem.GetNameByItemID(equipmentid);
            dic["itemid"] = equipmentid.ToString();
            dic["description"] = PackageItem.GetDescriptionByItemID(equipmentid);
            string str = string.Empty;
            // property is set only when effectbase exists. Its lines come first, followed by the
            // effects lines, each ending in a newline.
            List<object> list = GetSafeListValue(script.dic_taskInfo, "effectbase");
            if (list != null)
            {
                foreach (string s in list)
                {
                    str += (s + "\n");
                }
                list = GetSafeListValue(script.dic_taskInfo, "effects");
                if (list != null)
                {
                    foreach (string s in list)
                    {
                        str += (s + "\n");
                    }
                }
                dic["property"] = str;
            }

            // str is reused here: the property text is already stored, and info now gets two
            // language-prefixed lines.
            str = LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(equipmentid.ToString()) + "\n";
            // Characters 1 and 2 of the id give the shown value, so the id needs at least three
            // digits. For example, 1050301 shows 05, while 1003001 gives "00" and shows 0.
            string mm = equipmentid.ToString().Substring(1, 2);
            str += (LanguageManager.GetInstance().Get(2000203) + ((mm == "00") ? "0" : mm) + "\n");
            dic["info"] = str;

            Vector3 pos = new Vector3((index + 1) * 100, 80f, 0f);
            TipViewScript.GetInstance().ShowView(dic, true, pos);
        }
    }

    void CancelOnClickHandler(GameObject target)
    {
        // Fireworks are disallowed before the objects are destroyed so Update spawns no new ones,
        // and fireCount is then zeroed to match.
        AllowFireWork = false;
        foreach (GameObject go in list_FireWorks)
        {
            Destroy(go);
        }
        fireCount = 0;
        Show(false);
    }

    bool isOpen = false;

    public override void Show(bool bopen)
    {
        isOpen = bopen;
        // Fireworks are turned on when opening and off when closing.
        AllowFireWork = bopen;
        base.Show(bopen);      
        if (bopen)
        {
            m_IsShowView = true;
            // Scale and start time are reset on each open so Update replays the pop-in from 0.7.
            gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
            m_StartTime = Time.time;

            int index = 0;
            foreach (GameObject item in go_LightList)
            {
                item.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
                // Each light is tinted opaque white and turned 100 degrees further around z over
                // 10 seconds, with the target wrapped into the 0 to 360 range.
                iTween.RotateTo(item, new Vector3(0f, 0f, (item.transform.eulerAngles.z + 100f) % 360), 10f);
                index++;
            }
        }
        else
        {
            // Any close through this method notifies MainControll, including the one from the
            // cancel button.
            MainControll.GetInstance().TaskFinishViewCloseHandler();
        }
    }

    bool AllowFireWork = true;
    private void Update()
    {
        if (m_IsShowView)
        {
            // Vector3.Lerp clamps its factor to 0..1, so at 0.25 seconds the scale is 0.85, and
            // from 0.5 seconds on it stays at 1.
            gameObject.transform.localScale = Vector3.Lerp(new Vector3(0.7f, 0.7f, 1f), new Vector3(1.0f, 1.0f, 1.0f), (Time.time - m_StartTime) * 2);
            if ((Time.time - m_StartTime) >= 0.5f)
            {
                m_IsShowView = false;
            }
        }

        if (isOpen)
        {
            // This is set on every frame while the window is open, and nothing in this class sets
            // it back to true.
            TouchControler.isTouchAble = false;
        }

        #region FireWorks

        if (AllowFireWork && fireCount < 150)
        {
            // fireCount is passed by ref so the generator can raise it as it spawns, while the 150
            // check bounds the number of live fireworks.
            FireWorks.GenerateFireWorks(go_FireWorks, pre_FireWork, gameObject, list_FireWorks, ref fireCount);
        }
        #endregion
    }

    //烟花落地之后调用
    private void OnCompleteFireDrop(GameObject go)
    {
        // Lowering the count lets Update spawn a replacement while fireworks are still allowed.
        fireCount--;
        Destroy(go);
    }

    private Quaternion rotation = new Quaternion();

    #endregion
}
