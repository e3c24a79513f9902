/*
 * A menu entry that switches between selected and unselected looks and holds a TaskInfo parsed
 * from a dictionary. Select and Unselect swap all three background sprites to the configured
 * names, resize each one, and set the label to white or black. LoadDataFormJson builds a fresh
 * TaskInfo from the dictionary. It gathers reward ids and tags equipment, soldier and item entries
 * with a type before merging them into one list, then shows the task name.
 */
using UnityEngine;
using System.Collections.Generic;

public class TaskMenuItem : MonoBehaviour {

    public UILabel lab_taskName;

    public UISprite spr_labelBG;
    public UISprite spr_addoneBG;
    public UISprite spr_scrollBG;

    public string str_selectLabelBGSpriteName;
    public string str_unselectLabelBGSpriteName;

    public string str_selectAddoneBGSpriteName;
    public string str_unselectAddoneBGSpriteName;

    public string str_selectScrollBGSpriteName;
    public string str_unselectScrollBGSpriteName;

    public TaskInfo taskData;

	// Use this for initialization
	void Start () {
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    
    public void Select()
    {
        this.spr_labelBG.spriteName = str_selectLabelBGSpriteName;
        // MakePixelPerfect follows each swap so the sprite is resized to the newly named image.
        this.spr_labelBG.MakePixelPerfect();

        this.spr_addoneBG.spriteName = str_selectAddoneBGSpriteName;
        this.spr_addoneBG.MakePixelPerfect();

        this.spr_scrollBG.spriteName = str_selectScrollBGSpriteName;
        this.spr_scrollBG.MakePixelPerfect();

        this.lab_taskName.color = Color.white;
    }

    public void Unselect()
    {
        this.spr_labelBG.spriteName = str_unselectLabelBGSpriteName;
        this.spr_labelBG.MakePixelPerfect();

        this.spr_addoneBG.spriteName = str_unselectAddoneBGSpriteName;
        this.spr_addoneBG.MakePixelPerfect();

        this.spr_scrollBG.spriteName = str_unselectScrollBGSpriteName;
        this.spr_scrollBG.MakePixelPerfect();

        this.lab_taskName.color = Color.black;
    }

    public void LoadDataFormJson(Dictionary<string, System.Object> data)
    {
        this.taskData = new TaskInfo();
        this.taskData.id = DictionaryUnity.GetSafeIntValue(data, "id");
        this.taskData.taskID = DictionaryUnity.GetSafeIntValue(data, "taskid");
        this.taskData.status = DictionaryUnity.GetSafeIntValue(data, "status");

        // Any nonzero isget counts as true.
        if (DictionaryUnity.GetSafeIntValue(data, "isget") == 0)
        {
            this.taskData.isGet = false;
        }
        else
        {
            this.taskData.isGet = true;
        }

        this.taskData.name = DictionaryUnity.GetSafeStringValue(data, "taskname");
        this.taskData.difficult = DictionaryUnity.GetSafeIntValue(data, "taskstar");
        this.taskData.explain = DictionaryUnity.GetSafeStringValue(data, "taskexplain"); 
 
        // 奖励
        this.taskData.rewardResource = new List<int>();
        List<System.Object> reward = DictionaryUnity.GetSafeListValue(data, "reward");
        if (null != reward)
        {
            // Each reward entry must be a boxed int, because the unboxing cast throws otherwise.
            foreach (int id in reward)
            {
                this.taskData.rewardResource.Add(id);
            }
        }

       

        // Three kinds of entries share one list and are told apart by the type key written into
        // each dictionary: 0 for equipment, 1 for soldier, 2 for item.
        this.taskData.items = new List<object>();

        if (data.ContainsKey("equipment"))
        {
            List<System.Object> equiplist = data["equipment"] as List<System.Object>;
            // A missing key skips its block, but a present key must hold a list of dictionaries.
            foreach (Dictionary<string, System.Object> equip in equiplist)
            {
                // Writes into the caller's dictionary, so the input data is changed as well.
                equip["type"] = 0;
                this.taskData.items.Add(equip);
            }
        }

        if (data.ContainsKey("soldier"))
        {
            List<System.Object> soldierlist = data["soldier"] as List<System.Object>;
            foreach (Dictionary<string, System.Object> soldier in soldierlist)
            {
                soldier["type"] = 1;
                this.taskData.items.Add(soldier);
            }
        }

        if (data.ContainsKey("item"))
        {
            List<System.Object> itemlist = data["item"] as List<System.Object>;
            foreach (Dictionary<string, System.Object> item in itemlist)
            {
                item["type"] = 2;
                this.taskData.items.Add(item);   
            }
        }

        this.lab_taskName.text = this.taskData.name; 
    }
}
