/*
 * Hero picker window that builds one row per hero from a SoldierInfo list, tracks the selected row
 * and passes its hero to OnSelectHero when btnOK is pressed. Init destroys the rows of any earlier
 * call, then AddHeroItems builds new rows through PublicViewCreate.CreateListView and selects the
 * first. Row clicks and SetHeroSelect both go through HeroItemOnClick, which moves the selection
 * flag from the current row to the chosen one, so m_currentSelect must already hold a row when a
 * click arrives.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class HeroSelectViewScript : DNWindow{

	public GameObject HeroItem;
    public GameObject List;

    public GameObject btnOK;

    private HeroItemScript m_currentSelect;

    private Dictionary<string, int> _listData = new Dictionary<string, int>();
    private ArrayList m_heroItemList = new ArrayList();
    public OnSelectHeroDelegate OnSelectHero;


	void Start () {
	    UIEventListener.Get(btnOK).onClick = OnSelectOne;
	}

    private void OnClose(GameObject go)
    {
        Show(false);
    }

    private void OnSelectOne(GameObject go)
    {
        // With no subscriber the press does nothing and the window stays open; otherwise the
        // current row's hero is handed over and the window is hidden.
        if (OnSelectHero != null)
        {
            OnSelectHero(m_currentSelect.Hero);
            Show(false);
        }
    }

    public void Init(List<SoldierInfo> heroList)
    {
        // Old rows are destroyed before the list is cleared, so calling Init again does not leave
        // earlier rows in the scene.
        if (m_heroItemList.Count>0)
        {
            foreach (GameObject heroitem in m_heroItemList)
            {
                Destroy(heroitem);
            }
        }
        m_heroItemList.Clear();
        AddHeroItems(heroList);
    }

    public void SetHeroSelect(int id)
    {
        foreach (GameObject heroitem in m_heroItemList)
        {
            HeroItemScript nHeroItemScript = heroitem.GetComponent<HeroItemScript>();
            // A matching row is selected through HeroItemOnClick and every other row is cleared;
            // if no row matches, all rows end unselected while m_currentSelect still refers to the
            // last chosen row.
            if (nHeroItemScript.Hero.SoliderId == id)
                HeroItemOnClick(nHeroItemScript);
            else
                nHeroItemScript.BSelected = false;
        }
    }
    /// <summary>
    /// 添加英雄单元
    /// </summary>
    /// <param name="heroList">英雄列表</param>
	private void AddHeroItems(List<SoldierInfo> heroList)
	{
        // One row per hero in a single column, e.g. 5 heroes give 5 rows; width 600 and height 90
        // are passed to the list factory as layout values.
        _listData["row"] = heroList.Count;
        _listData["cols"] = 1;
        _listData["width"] = 600;
        _listData["height"] = 90;
        _listData["direction"] = 0;
        m_heroItemList = PublicViewCreate.CreateListView(_listData, List, HeroItem);

        int num = 0;
        foreach (GameObject heroitem in m_heroItemList)
        {
            HeroItemScript nHeroItemScript = heroitem.GetComponent<HeroItemScript>();
            // Objects beyond the hero count get no hero and are deactivated; only rows with a hero
            // are shown.
            if (num < heroList.Count)
            {
                SoldierInfo nHero = heroList[num];
                nHeroItemScript.Hero = nHero;
                nHeroItemScript.OnSelectHero = HeroItemOnClick;
                nHeroItemScript.BSelected = false;
                // The first hero becomes the default selection, so pressing OK without clicking
                // picks heroList[0].
                if (num == 0)
                {
                    m_currentSelect = nHeroItemScript;
                    m_currentSelect.BSelected = true;
                    
                }
                num++;
                NGUITools.SetActive(heroitem, true);
            }
            else
                NGUITools.SetActive(heroitem, false);
        }
	}

    private void HeroItemOnClick(HeroItemScript selectHero)
    {
        // The old row is cleared before the new one is flagged, so clicking the row that is
        // already selected leaves it selected.
        m_currentSelect.BSelected = false;
        m_currentSelect = selectHero;
        m_currentSelect.BSelected = true;
    }

    /// <summary>
    /// Gives the background sprite a fixed tint while hovered and resets it to white when hover
    /// ends.
    /// </summary>
    private void HeroItemOnHover(GameObject bg,bool state)
    {
        if (state)
        {
            Color32 color = new Color32(0xBD,0xEA,0xFD,0xFF);
            bg.GetComponent<UISprite>().color = color;
        }
        else
        {
            bg.GetComponent<UISprite>().color = Color.white;
        }
    }

    /// <summary>
    /// Signature for handing the chosen SoldierInfo to the caller.
    /// </summary>
    public delegate void OnSelectHeroDelegate(SoldierInfo hero);
}
