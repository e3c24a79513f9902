/*
 * Tabbed help panel. Clicking a TaskMenuItem selects it and shows the slider and view at the same
 * index, while every other tab is deselected and hidden. Init opens the first tab.
 */
using UnityEngine;
using System.Collections.Generic;
using GameData;
public class SettingHelpView : MonoBehaviour
{
    public List<TaskMenuItem> tmi_taskMenu;
    public List<GameObject> go_viewList;
    public List<GameObject> go_SliderList;
	void Start ()   
    {
        foreach (TaskMenuItem taskitem in tmi_taskMenu)
        {
            UIEventListener.Get(taskitem.gameObject).onClick = TaskItemOnClickHandler;
        }
	}

    void TaskItemOnClickHandler(GameObject target)
    {
        // go_SliderList and go_viewList are read by menu position, so each must be at least as
        // long as tmi_taskMenu.
        for (int i = 0; i < tmi_taskMenu.Count;i++ )
        {
            if (tmi_taskMenu[i].gameObject == target)
            {
                tmi_taskMenu[i].Select();
                NGUITools.SetActive(go_SliderList[i], true);
                NGUITools.SetActive(go_viewList[i].gameObject, true);
            }
            else
            {
                tmi_taskMenu[i].Unselect();
                NGUITools.SetActive(go_SliderList[i], false);
                NGUITools.SetActive(go_viewList[i].gameObject, false);
            }
        }
    }

    public void Init()
    {
        // Requires a non-empty tmi_taskMenu.
        TaskItemOnClickHandler(tmi_taskMenu[0].gameObject);
    }
}
