/*
 * Shows the building menu as a horizontally paged grid of ArchitectureItem cells and reports the
 * player's choice. InitData groups the server's house list into m_dic by tabs / 100, sorts each
 * group, then shows tab 1; InitKuodiData fills expandList, which ShowTab(4) displays. ShowTab
 * reuses or creates cells two rows high, so each page of four cells spans two columns. Press, drag
 * and the arrow buttons share m_currentPage and m_showPage, and they tween the whole list so the
 * current page lines up with its start position. A click goes to OnSelectArchitetureHander, or for
 * an expansion through a confirmation to a server request and OnSelectExpandHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class ArchitectureList : DNMenuList
{
	#region define 
	public delegate void SelectArchitetureIndexDelegate(Architeture a);
	public delegate void SelectExpandDelegate();
	
	/// <summary>
	/// Listeners for the chosen building and for a confirmed expansion; either may be left null.
	/// </summary>
	public SelectArchitetureIndexDelegate OnSelectArchitetureHander;
	public SelectExpandDelegate OnSelectExpandHandler;

    /// <summary>
    /// Column and row spacing in local units; one page of two columns moves the list by 2 *
    /// itemWidth.
    /// </summary>
    public int itemWidth = 440;
    public int itemHeight = 166;

    /// <summary>
    /// Captured in Start; every page target and every ShowTab reset is measured from it.
    /// </summary>
    private Vector3 m_orgPosition;
	private Vector3 m_currentPosition;
	private Transform m_transform;
	private TweenPosition m_tweenPosition;
    /// <summary>
    /// m_bPressed gates dragging; m_bMoving records that a drag happened since the last press, so
    /// the click that follows is swallowed.
    /// </summary>
    private bool m_bPressed = false;
    private bool m_bMoving = false;
    private float m_totalX = 0f;

	public GameObject m_prefabItem;
    public GameObject go_leftMore;
	public GameObject go_rightMore;
	
	#endregion 
	/// <summary>
	/// Buildings grouped by tab number (tabs / 100), each list sorted by tabs; rebuilt by InitData.
	/// </summary>
	private Dictionary<int, List<Architeture>> m_dic = new Dictionary<int,List<Architeture>>();
	
	private int userCanExpand;
	
	private List<ArchitetureExpand> expandList = new List<ArchitetureExpand>();

	/// <summary>
	/// Zero-based index of the last page of the shown tab.
	/// </summary>
	private int m_showPage;
	
	private int m_currentPage;

	private int m_tabIndex;

	/// <summary>
	/// The base LGAwake creates m_items, which Start and ShowTab add to, so this call has to stay.
	/// </summary>
	public override void LGAwake()
	{
		base.LGAwake();
		
	}
	
	
	// Use this for initialization
	public override void Start ()
	{
		// The prefab's own component becomes m_items[0], so the first cell reuses the prefab
		// object and stays hidden until ShowTab fills it. This Start replaces the base one, so
		// m_goItems is not read, and each cell's handler is set in ShowTab instead.
		ArchitectureItem a = m_prefabItem.GetComponent<ArchitectureItem>();
		m_items.Add(a);

		NGUITools.SetActive(m_prefabItem, false);

        UIEventListener.Get(go_leftMore).onClick = LeftMoreOnClickHandler;
        UIEventListener.Get(go_rightMore).onClick = RightMoreOnClickHandler;

        m_transform = gameObject.transform;
		m_orgPosition = m_transform.localPosition;
		m_currentPosition = m_orgPosition;
	}

	/// <summary>
	/// Always returns to page 0 and the start position; indices 0 to 3 read m_dic, 4 reads
	/// expandList, and any other value only resets the position.
	/// </summary>
	public void ShowTab(int index)
	{
		m_tabIndex = index;
        m_currentPage = 0;
		m_transform.localPosition = m_orgPosition;
		m_currentPosition = m_orgPosition;

		if(index < 4)
		{
			List<Architeture> listArchi = null;
			if(m_dic.TryGetValue(index, out listArchi))
			{
				int itemCount = listArchi.Count;

				// Four cells per page: 8 items give 8/4-1 = 1 (pages 0 and 1), 9 give 9/4 = 2, and
				// 0 gives -1, which is clamped to 0.
				m_showPage = listArchi.Count % 4 == 0 ? listArchi.Count / 4 - 1 : listArchi.Count / 4;
				if(m_showPage < 0)
				{
					m_showPage = 0;
				}
				
				// m_currentPage was just set to 0, so the left arrow is hidden, and the right one
				// shows only when there is a second page.
				if(m_currentPage == 0)
				{
					NGUITools.SetActive(go_leftMore, false);
				}
				else
				{
					NGUITools.SetActive(go_leftMore, true);
				}
				
				if(m_currentPage == m_showPage)
				{
					NGUITools.SetActive(go_rightMore, false);
				}
				else
				{
					NGUITools.SetActive(go_rightMore, true);
				}
				
				for(int i = 0; i < itemCount; i ++)
				{
					// Cells are reused by position; a new clone is made only when m_items is
					// shorter than the item count.
					if(m_items.Count-1 < i)
					{
						GameObject obj = NGUITools.AddChild(gameObject, m_prefabItem);
						float x,y;
						if(i%2==0)//奇数排
						{
							// Even i goes on the top row and odd i on the row below, in column i /
							// 2; e.g. i = 5 with the default sizes gives x = 880, y = -166.
							x = (int)(i*0.5f)*itemWidth;
							y = 0;
						}
						else//偶数排
						{
							x = (int)(i*0.5f)*itemWidth;
							y = 0-itemHeight;	
						}
						obj.transform.localPosition = new Vector3(x,y,0);
						ArchitectureItem item = obj.GetComponent<ArchitectureItem>();
						// The index matches the cell's place in m_items, which SelectIndexDelegate
						// uses to look up the tab's sorted list.
						item.index = i;
						item.TheArchiteture = listArchi[i];
						
						m_items.Add(item);

						// Cells that cannot be built get no click handler but keep press and drag,
						// so the page can still be swiped from them.
						if(item.TheArchiteture.canBeBuild)
							item.onSelectedHander = new DNMenuItem.SelectIndexDelegate(SelectIndexDelegate);
						else
							item.onSelectedHander = null;
						UIEventListener.Get(item.gameObject).onPress = PressDelegate;
						UIEventListener.Get(item.gameObject).onDrag = DragDelegate;
					}
					else
					{
						// A reused cell keeps its index and position; only its data, handlers and
						// visibility change.
						ArchitectureItem item = (ArchitectureItem)m_items[i];
						NGUITools.SetActive(item.gameObject,true);
						item.TheArchiteture = listArchi[i];

						if(item.TheArchiteture.canBeBuild)
							item.onSelectedHander = new DNMenuItem.SelectIndexDelegate(SelectIndexDelegate);
						else
                            item.onSelectedHander = null;
						UIEventListener.Get(item.gameObject).onPress = PressDelegate;
						UIEventListener.Get(item.gameObject).onDrag = DragDelegate;
					}
					
				}

				// Cells beyond this tab's count stay in m_items but are hidden, ready for a longer
				// tab.
				if(m_items.Count > itemCount)
				{
					for(int i = itemCount; i < m_items.Count; i ++)
					{
						ArchitectureItem item = (ArchitectureItem)m_items[i];
						NGUITools.SetActive(item.gameObject, false );
					}
				}
			
			}
					
		}
		else if(index == 4)
		{
           
            // Same paging and layout as the building tabs, but the cells show expansion levels and
            // a click goes to SelectExpandDelgate when canExpand is 1.
            int itemCount = expandList.Count;
	
            m_showPage = expandList.Count % 4 == 0 ? expandList.Count / 4 - 1 : expandList.Count / 4;
            if (m_showPage < 0)
            {
                m_showPage = 0;
            }
            
            if (m_currentPage == 0)
            {
                NGUITools.SetActive(go_leftMore, false);
            }
            else
            {
                NGUITools.SetActive(go_leftMore, true);
            }
            
            if (m_currentPage == m_showPage)
            {
                NGUITools.SetActive(go_rightMore, false);
            }
            else
            {
                NGUITools.SetActive(go_rightMore, true);
            }
            
            for (int i = 0; i < itemCount; i++)
            {
                if (m_items.Count - 1 < i)
                {
                    GameObject obj = NGUITools.AddChild(gameObject, m_prefabItem);
                    float x, y;
                    if (i % 2 == 0)//奇数排
                    {
                        x = (int)(i * 0.5f) * itemWidth;
                        y = 0;
                    }
                    else//偶数排
                    {
                        x = (int)(i * 0.5f) * itemWidth;
                        y = 0 - itemHeight;
                    }
                    obj.transform.localPosition = new Vector3(x, y, 0);
                    ArchitectureItem item = obj.GetComponent<ArchitectureItem>();
                    item.index = i;
                    item.TheExpand = expandList[i];
                    
                    m_items.Add(item);

                    if (item.TheExpand.canExpand == 1)
                        item.onSelectedHander = new DNMenuItem.SelectIndexDelegate(SelectExpandDelgate);
                    else
                        item.onSelectedHander = null;
                    UIEventListener.Get(item.gameObject).onPress = PressDelegate;
                    UIEventListener.Get(item.gameObject).onDrag = DragDelegate;
                }
                else
                {
                    ArchitectureItem item = (ArchitectureItem)m_items[i];
                    NGUITools.SetActive(item.gameObject, true);
                    item.TheExpand = expandList[i];

                    if (item.TheExpand.canExpand == 1)
                        item.onSelectedHander = new DNMenuItem.SelectIndexDelegate(SelectExpandDelgate);
                    else
                        item.onSelectedHander = null;
                    UIEventListener.Get(item.gameObject).onPress = PressDelegate;
                    UIEventListener.Get(item.gameObject).onDrag = DragDelegate;
                }
                
            }
            
            if (m_items.Count > itemCount)
            {
                for (int i = itemCount; i < m_items.Count; i++)
                {
                    ArchitectureItem item = (ArchitectureItem)m_items[i];
                    NGUITools.SetActive(item.gameObject, false);
                }
            }
		}
	}
	
	//初始化数据，分类数据
	public void InitData(Dictionary<string, object> data)
	{
		// The groups are cleared, and the shared CommonData cache is replaced outright, so it only
		// holds this response's buildings.
		m_dic.Clear();
		List<object> houses =  DictionaryUnity.GetSafeKeyValue(data, "houses") as List<object>;

		CommonData.CacheData.dicArchiteture = new Dictionary<int,Architeture>();

		foreach (Dictionary<string, object> item in houses)
		{
			Architeture architeture = new Architeture();
			// Values are unboxed straight to int, so these fields must arrive as boxed ints. A
			// "can" value of 1 marks the building as not buildable; any other value marks it
			// buildable.
			architeture.type = (int)DictionaryUnity.GetSafeKeyValue(item, "buildtype");
			architeture.buildingID = DictionaryUnity.GetSafeIntValue(item, "buildid");
			architeture.canBeBuild = (int)DictionaryUnity.GetSafeKeyValue(item, "can") == 1 ? false : true;
			architeture.requireFoodNum = (int)DictionaryUnity.GetSafeKeyValue(item, "food");
			architeture.requireGoldNum = (int)DictionaryUnity.GetSafeKeyValue(item, "gold");
			architeture.requireJiuNum = (int)DictionaryUnity.GetSafeKeyValue(item, "emoney");
			architeture.reason = DictionaryUnity.GetSafeKeyValue(item, "reason").ToString();
			architeture.tabs = (int)DictionaryUnity.GetSafeKeyValue(item, "tabs");
			// Optional add list: entry 0 is extra people and entry 1 is extra hp; without it both
			// stay 0.
			if(item.ContainsKey("add"))
			{
				List<object> addlist = DictionaryUnity.GetSafeListValue(item, "add");
				architeture.addPeople = (int)addlist[0];
				architeture.addhp = (int)addlist[1];
			}
			// Keyed by buildingID, so a repeated ID keeps the last record.
			CommonData.CacheData.dicArchiteture[architeture.buildingID] = architeture;
			// E.g. tabs 203 lands in tab 2, and the full value then orders it after 201 within
			// that tab.
			int tabType = architeture.tabs/100;
			List<Architeture> list;
			if(!m_dic.TryGetValue(tabType, out list))
			{
				list = new List<Architeture>();
				list.Add(architeture);
				m_dic[tabType] = list;
			}
			else
			{
				list.Add(architeture);
			}
		}
		 //排序
		foreach (KeyValuePair<int, List<Architeture>> item in m_dic)
		{
			List<Architeture> list = item.Value;
			list.Sort(delegate(Architeture a,Architeture b)
			{
				return a.tabs.CompareTo(b.tabs);
			});
		}

		//默认显示农田
		ShowTab(1);
		
	}

	/// <summary>
	/// Fills expandList without redrawing; the cells change the next time ShowTab(4) runs. A
	/// missing list leaves expandList empty.
	/// </summary>
	public void InitKuodiData(Dictionary<string, object> data)
	{
		expandList.Clear();
		userCanExpand = DictionaryUnity.GetSafeIntValue(data, "canexpand");
		List<object> dataList = DictionaryUnity.GetSafeListValue(data, "list");
		if (dataList != null)
		{
			foreach (Dictionary<string, object> item in dataList)
			{
				ArchitetureExpand architeture = new ArchitetureExpand();
				architeture.farmExpandLev = DictionaryUnity.GetSafeIntValue(item, "farmexpandlev");
				architeture.size = DictionaryUnity.GetSafeIntValue(item, "size");
				architeture.upgradeRequire = DictionaryUnity.GetSafeListValue(item, "upgraderequire");
				architeture.canExpand = DictionaryUnity.GetSafeIntValue(item, "canexpand");
				architeture.reason = DictionaryUnity.GetSafeStringValue(item, "reason");
				expandList.Add(architeture);
			}
		}
		
	}

	/// <summary>
	/// itemIndex is the cell's index into the current tab's sorted list. If a drag happened since
	/// the last press, the click is consumed and m_bMoving is cleared instead of selecting.
	/// </summary>
	public void SelectIndexDelegate(int itemIndex)
	{
		Debug.Log(itemIndex);
		
		List<Architeture> listArchi = null;
		if (m_totalX < 10f && m_dic.TryGetValue(m_tabIndex, out listArchi))
		{
			Architeture architeture = listArchi[itemIndex];
			if (OnSelectArchitetureHander != null)
			{
                if (!m_bMoving)
                {
                    OnSelectArchitetureHander(architeture);
                }
                else
                {
                    m_bMoving = false;
                }
			}
		}
	}
	
	//扩地的回调
	
	public void SelectExpandDelgate(int index)
	{
        // The cell index is ignored. During the beginner guide the expansion is confirmed at once;
        // otherwise a confirmation window calls ConfirmExpand with the player's answer.
        if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
        {
            ConfirmExpand(true);
        }
        else
        {
            ConfigWindow.Show(LanguageManager.GetInstance().Get(2000453), null, ConfirmExpand);
        }		
	}
	
    /// <summary>
    /// Sends the expansion request first, then notifies the listener; a false answer does nothing.
    /// </summary>
    private void ConfirmExpand(bool select)
    {
        if (select)
        {
            TerrainController.GetInstance().SendExpandMessage();
            if (OnSelectExpandHandler != null)
            {
                OnSelectExpandHandler();
            }
        }
    }

    #region 拖动控制
    /// <summary>
    /// Pressing clears the moving flag; releasing picks the page and tweens to it.
    /// </summary>
    public void PressDelegate(GameObject go, bool state)
    {
        if (state)
        {
            m_bPressed = true;
            m_bMoving = false;
        }
        else
        {
            m_bPressed = false;

            // On release, moving past three quarters of an item width beyond a page edge snaps one
            // page forward or back, and at most one page per release. This uses local position,
            // as the target does.
            if (m_orgPosition.x - (m_currentPage*2 + 1) * itemWidth > m_transform.localPosition.x - itemWidth / 4 * 3 && m_currentPage < m_showPage)
            {
                // With the start at x 0, width 440 and 440 / 4 * 3 = 330 in integer maths, page 0
                // advances once x < -110. From page 1, which rests at -880, it goes back once x >
                // -770.
                m_currentPage++;
            }
            else if (m_orgPosition.x - ((m_currentPage-1)*2 + 1) * itemWidth < m_transform.localPosition.x + itemWidth / 4 * 3 && m_currentPage > 0)
            {
                m_currentPage--;
            }

            if (m_currentPage == 0)
            {
                NGUITools.SetActive(go_leftMore, false);
            }
            else
            {
                NGUITools.SetActive(go_leftMore, true);
            }

            if (m_currentPage == m_showPage)
            {
                NGUITools.SetActive(go_rightMore, false);
            }
            else
            {
                NGUITools.SetActive(go_rightMore, true);
            }

            // E.g. page 2 with width 440 targets 1760 units left of the start; the tween runs 0.3
            // s at constant speed.
            Vector3 targetPos = m_orgPosition - new Vector3(m_currentPage * 2 * itemWidth, 0, 0);
            m_tweenPosition = TweenPosition.Begin(m_transform.gameObject, 0.3f, targetPos);
            m_tweenPosition.method = UITweener.Method.Linear;
        }
    }

    private void OnFinished(UITweener tween)
    {
        m_tweenPosition.enabled = false;
    }

    /// <summary>
    /// Only x moves, by the raw drag delta, and only between press and release.
    /// </summary>
    public void DragDelegate(GameObject go, Vector2 delta)
    {
        //引导中不允许拖动
        if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
        {
            return;
        }
        if (m_bPressed)
        {
            m_bMoving = true;
            Vector3 v = m_transform.localPosition;
            v.x += delta.x;
            m_transform.localPosition = v;
        }
	}

    /// <summary>
    /// Steps one page left, clamped at 0, then refreshes the arrows and tweens as on release.
    /// </summary>
    private void LeftMoreOnClickHandler(GameObject target)
    {
        if (m_currentPage > 0)
        {
            m_currentPage--;
        }

        if (m_currentPage == 0)
        {
            NGUITools.SetActive(go_leftMore, false);
        }
        else
        {
            NGUITools.SetActive(go_leftMore, true);
        }

        if (m_currentPage == m_showPage)
        {
            NGUITools.SetActive(go_rightMore, false);
        }
        else
        {
            NGUITools.SetActive(go_rightMore, true);
        }

        Vector3 targetPos = m_orgPosition - new Vector3(m_currentPage*2 * itemWidth, 0, 0);
        m_tweenPosition = TweenPosition.Begin(m_transform.gameObject, 0.3f, targetPos);
        m_tweenPosition.method = UITweener.Method.Linear;
    }

    /// <summary>
    /// Steps one page right, clamped at m_showPage, with the same arrow refresh and tween.
    /// </summary>
    private void RightMoreOnClickHandler(GameObject target)
    {
        if (m_currentPage < m_showPage)
        {
            m_currentPage++;
        }

        if (m_currentPage == 0)
        {
            NGUITools.SetActive(go_leftMore, false);
        }
        else
        {
            NGUITools.SetActive(go_leftMore, true);
        }

        if (m_currentPage == m_showPage)
        {
            NGUITools.SetActive(go_rightMore, false);
        }
        else
        {
            NGUITools.SetActive(go_rightMore, true);
        }

        Vector3 targetPos = m_orgPosition - new Vector3(m_currentPage*2 * itemWidth, 0, 0);

        m_tweenPosition = TweenPosition.Begin(m_transform.gameObject, 0.3f, targetPos);
        m_tweenPosition.method = UITweener.Method.Linear;
    }
    #endregion
}
