/*
 * Window with a tab menu that switches between a hero view and a soldier view, plus a close
 * button. Awake builds a 3 by 4 grid of soldier items and subscribes Switch to the menu. Start
 * then simulates a click on the first tab, which shows the hero view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MyArmyViewScript : DNWindow
{
    public GameObject Cancel;

    public PublicMenu1Script Pms;

	public GameObject SoldierView;

	public GameObject HeroView;
	
	public GameObject SoldierList;

	public GameObject SoldierItem;

	ArrayList _soldierList;

	void Awake ()
    {
		UIEventListener.Get (Cancel).onClick = CancelOnClickHandler;
        Dictionary<string, int> solder = new Dictionary<string, int>();
		solder["row"] = 3;
		solder["cols"] = 4;
		solder["width"] = 145;
		solder["height"] = 135;
		
		_soldierList = PublicViewCreate.CreateListView(solder, SoldierList, SoldierItem);
		
		// Uses += so any other subscribers to the menu stay attached.
		Pms.ItemClickHandler += Switch;
	}

	void Start ()
    {
		Pms.ItemOnClickHandler(Pms.m_items[0]);
	}

    public void Switch(int index)
    {
        // Index 0 is heroes and 1 is soldiers; other indexes change nothing.
        switch (index)
        {
            case 0:
                NGUITools.SetActive(HeroView, true);
                NGUITools.SetActive(SoldierView, false);
                break;
            case 1:
                NGUITools.SetActive(HeroView, false);
                NGUITools.SetActive(SoldierView, true);
                break;
        }
    }

    void CancelOnClickHandler (GameObject target)
	{
        Show(false);
	}

    /// <summary>
    /// Hides the base Show with new and only forwards to it.
    /// </summary>
    new public void Show(bool show)
    {
        base.Show(show);
    }
}
