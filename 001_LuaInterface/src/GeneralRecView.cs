/*
 * Runs the recruitment window, whose four GeneralRecItem slots are filled from server replies. The
 * list reply fills slots by position, and the big-hero reply always writes slot 3. Opening the
 * window clears every slot and requests both lists. A search sends OP_GENERAL_UPDATE; its success
 * sets m_beZhaoshow, so the next list reply plays a reveal on only the searched slot while a top
 * mask is shown. Recruit and cancel both send OP_GENERAL_RECRUI and refresh afterwards. The
 * replies carry no slot, so each handler finds its slot through m_currentSearchType, which the
 * last request set. Update scrolls the hero sprites with the panel and counts down the big-hero
 * timer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GeneralRecView : DNWindow
{
	#region member values
	/// <summary>
	/// Order matters: handlers index slots by (int)GeneralRecType and treat index 3 as the big-hero
	/// slot.
	/// </summary>
	public List<GameObject> heroItems;
	/// <summary>
	/// Filled lazily by HeroItemScripts. Handlers and Update read this field directly, so it stays
	/// null until the getter runs, which Show(true) does first.
	/// </summary>
	private List<GeneralRecItem> m_heroItemScripts;
	
	public Transform UIMainTransform;
	
	public Transform HeroParent;
	
	public GameObject go_close;
	
	public GameObject go_topMask;
	
	/// <summary>
	/// True from a successful search until the next list reply, which then reveals only the
	/// searched slot.
	/// </summary>
	private bool m_beZhaoshow = false;

	public UIDraggablePanel udgp_dragPanel;
	public GameObject go_moreLeft;
	public GameObject go_moreRight;
	
	/// <summary>
	/// Set from bigheroendtime in the big-hero reply; Update counts down to it.
	/// </summary>
	DateTime endTime;
	
	
	public List<string> str_buttonName;

	/// <summary>
	/// Set by search, recruit and cancel, and read by the replies. If a second request goes out
	/// before a reply arrives, that reply is applied to the later request's slot.
	/// </summary>
	private GeneralRecType m_currentSearchType;

	#endregion

	#region encapsulate class member values
	/// <summary>
	/// Each slot is wired once: it gets the shared HeroParent and delegates pointing back at this
	/// view's handlers.
	/// </summary>
	public List<GeneralRecItem> HeroItemScripts
	{
		get
		{
			if (m_heroItemScripts == null)
			{
				m_heroItemScripts = new List<GeneralRecItem>();
				foreach (GameObject go in heroItems)
				{
					GeneralRecItem script = go.GetComponent<GeneralRecItem>();
					script.HeroParent = this.HeroParent;
					script.OnSearchHero = OnSearchHero;
					script.OnZhaoHero = OnZhaoHero;
					script.OnCancelHero = OnCancelHero;
					script.OnDragHero = OnDragHero;
					script.OnHeroAnimationFinish = OnHeroAnimationFinish;
					m_heroItemScripts.Add(script);
				} // end foreach
			} // end if

			return m_heroItemScripts;
		} // end get
	} // end HeroItemScripts
	#endregion

	#region handle user operate
	private void OnDragHero(Vector2 deta)
	{
	} // end OnDragHero

	/// <summary>
	/// Request the server common interface
	/// </summary>
	private void OnCancelHero(GeneralRecItem item)
	{
		m_currentSearchType = item.type;

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["manorid"] = CommonData.CurrentManorId;
		dict["id"] = item.HeroInfos.id;
		// Cancel sends recruit 1 and recruit sends recruit 0; ZhaoResultHandler branches on the
		// recruit value the reply carries.
		dict["recruit"] = 1;
		SendOP(OpManager.OP_GENERAL_RECRUI, dict);
	} // end OnCancelHero



	private void OnZhaoHero(GeneralRecItem item)
	{
		m_currentSearchType = item.type;

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["manorid"] = CommonData.CurrentManorId;
		dict["id"] = item.HeroInfos.id;
		dict["recruit"] = 0;
		SendOP(OpManager.OP_GENERAL_RECRUI, dict);
	} // end OnZhaoHero


	private void OnSearchHero(GeneralRecItem item)
	{
		GeneralRecType type = item.type;
		SearchHero(type);
	}




	private void OnHeroAnimationFinish(GeneralRecItem item)
	{
		NGUITools.SetActive(go_topMask, false);
	} // end OnHeroAnimationFinish



	#endregion

	#region Lanague life cycle functions
	public override void LGAwake()
	{
		UIEventListener.Get(go_close).onClick = OnClose;

		// All four replies are bound here, and each one writes into m_heroItemScripts.
		Bind(OpManager.OP_GENERAL_LIST, new SocketEventManager.RecvMsgEventHandler(ListServerResultHandler));
		Bind(OpManager.OP_GENERAL_UPDATE, new SocketEventManager.RecvMsgEventHandler(UpdateServerResultHandler));
		Bind(OpManager.OP_GENERAL_RECRUI, new SocketEventManager.RecvMsgEventHandler(ZhaoResultHandler));
		Bind(OpManager.OP_GENERAL_BIGHERO, new SocketEventManager.RecvMsgEventHandler(BigHeroServerResultHandler));

		NGUITools.SetActive(go_topMask, false);
	} // end awake

	void Update()
	{
		// The sprites sit under HeroParent rather than under the slots, so copying the panel's
		// position makes them scroll with the list. Between x -200 and -157 the arrows keep their
		// previous state.
		HeroParent.transform.localPosition = this.udgp_dragPanel.panel.transform.localPosition;

		if (HeroParent.transform.localPosition.x > -157)
		{
			NGUITools.SetActive(go_moreRight, true);
			NGUITools.SetActive(go_moreLeft, false);
		}
		else if (HeroParent.transform.localPosition.x < -200)
		{
			NGUITools.SetActive(go_moreRight, false);
			NGUITools.SetActive(go_moreLeft, true);
		} // end if

		// The time left is endTime minus now plus CommonData.TimeOffset. A result of 26 h 5 min
		// shows as 02:05:00, because t.Hours drops whole days.
		DateTime now = DateTime.Now;
		TimeSpan t = endTime - now;
		t += CommonData.TimeOffset;
		if (t.TotalSeconds > 0)
		{
			// 大英雄
			m_heroItemScripts[3].lab_time.text = (t.Hours).ToString("D2") + ":" + t.Minutes.ToString("D2") + ":" + t.Seconds.ToString("D2");
		}
		else if (m_hasRefresh && Time.time - m_refreshTime > 5f)
		{
			GetHeroList();
			m_hasRefresh = false;
			m_refreshTime = Time.time;
		} // end if
	} // end Update



	void OnClose(GameObject go)
	{
		Show(false);
	}

	void OnSwitch(GameObject target)
	{
		NGUITools.SetActive(gameObject, false);
		ResourcesManager.currentMainPanelTransform = ResourcesManager.MainScenePanelTransform;
		MainControll.GetInstance().ShowAllHeros();
	} // end OnSwitch
	#endregion

	#region request server handle

	public override void Show (bool bopen)
	{
		// Opening sets the panel transforms, resets every slot to its empty state, cancels any
		// pending reveal and requests fresh data. Closing restores the main scene panel.
		base.Show (bopen);
		if (bopen)
		{
			ResourcesManager.currentMainPanelTransform = UIMainTransform;
			ResourcesManager.HireScenePanelTransform = UIMainTransform;
			NGUITools.SetActive(go_topMask, false);
			foreach (GeneralRecItem item in HeroItemScripts)
			{
				item.HeroInfos = null;
			}
			
			m_beZhaoshow = false;
			GetHeroList();
			// GetHeroList already requests the big hero, so opening sends that request twice.
			GetBigHero();

			if(null != BeginnersGuideController.GetInstance() && BeginnersGuideController.GetInstance().b_isGuide)
			{
				BeginnersGuideController.GetInstance().ResetParent(true);
			}
		}
		else
		{
			ResourcesManager.currentMainPanelTransform = ResourcesManager.MainScenePanelTransform;

			if(null != BeginnersGuideController.GetInstance() && BeginnersGuideController.GetInstance().b_isGuide)
			{
				BeginnersGuideController.GetInstance().ResetParent(false);
			}
		}
	}



	/// <summary>
	/// Request the server common interface
	/// </summary>
	public void GetBigHero()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["manorid"] = CommonData.CurrentManorId;
		SendOP(OpManager.OP_GENERAL_BIGHERO, dict);
	} // end GetBigHero



	/// <summary>
	/// Request the server common interface
	/// </summary>
	private void GetHeroList()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["manorid"] = CommonData.CurrentManorId;

		SendOP(OpManager.OP_GENERAL_LIST, dict);
		// Both lists are always requested together, so a big-hero reply follows every list
		// refresh.
		SendOP(OpManager.OP_GENERAL_BIGHERO, dict);
	} // end GetHeroList



	private void ZhaoResultHandler(int receiveOP, Dictionary<string, object> msg)
	{
		// On success the acted-on slot is cleared; a recruit (recruit 0) also shows a message, and
		// both cases refresh. On failure the slot is only cleared and refreshed when the reply
		// carries recruit 1.
		int ret = GetSafeIntValue(msg, "ret");
		if (ret == 0)
		{
			int recruit = GetSafeIntValue(msg, "recruit");
			int index = (int) m_currentSearchType; 

			m_heroItemScripts[index].HeroInfos = null;
			if (recruit == 0)
			{
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000377));
				GetHeroList();
			}
			else
			{
				GetHeroList();
				
			} // end if
		}
		else
		{
			if(msg.ContainsKey("recruit"))
			{
				int recruit = GetSafeIntValue(msg, "recruit");
				if(recruit ==1)
				{
					int index = (int) m_currentSearchType; 
					m_heroItemScripts[index].HeroInfos = null;
					GetHeroList();
				}
				
			}
			
		} // end if
	} // end ZhaoResultHandler



	private void ListServerResultHandler(int receiveOP, Dictionary<string, object> msg)
	{

		int ret = GetSafeIntValue(msg, "ret");
		if (ret == 0)
		{
			
			m_neInited = true;
			List<object> heros = GetSafeListValue(msg, "heroes");
			if (heros == null)
			{
				Debug.LogError("can not find heroes");
				return;
			} // end if

			// Normal redraw: entry i goes to slot i, so the reply must not hold more entries than
			// there are slots.
			if (!m_beZhaoshow)
			{
				bool  bhave = false ;
				for (int i = 0; i < heros.Count; i++)
				{
					Dictionary<string, object> item = heros[i] as Dictionary<string, object>;

					// An entry without an id is an empty slot priced by moneysearch. Slot 0 then
					// uses money type 1 and all others use type 0.
					if (!item.ContainsKey("id"))
					{
						m_heroItemScripts[i].HeroInfos = null;

						Debug.Log(GetSafeIntValue(item, "moneysearch"));
						m_heroItemScripts[i].Price = GetSafeIntValue(item, "moneysearch");
						if (i == 0)
						{
							m_heroItemScripts[i].MoneyType = 1;
						}
						else
						{
							m_heroItemScripts[i].MoneyType = 0;
						}
					}
					else
					{
						HeroInfo hero = HeroInfo.LoadFromJson(item);
						
						m_heroItemScripts[i].HeroInfos = hero;
						m_heroItemScripts[i].Price = GetSafeIntValue(item, "money");
						m_heroItemScripts[i].MoneyType = GetSafeIntValue(item, "moneytype"); // (0：酒币 1：元宝)
						// A hero in any slot other than 2 lets a running beginners' guide advance.
						if(i != 2 )
						{
							bhave = true;
						}
						
					} // end if
				} // end foreach

				if(bhave)
				{
					if(null != BeginnersGuideController.GetInstance() && BeginnersGuideController.GetInstance().b_isGuide)
					{
						BeginnersGuideController.GetInstance().NextStep();
						BeginnersGuideController.GetInstance().HideMarsk(false);
					}
				}
			
				
			}
			else
			{
				// Reveal branch: only the searched slot is touched, and heros must contain an
				// entry at that index.
				int index = (int) m_currentSearchType;
				// The reveal is played once; the next list reply redraws every slot again.
				m_beZhaoshow = false;
				Dictionary<string, object> item = heros[index] as Dictionary<string, object>;
					
				if (!item.ContainsKey("id"))
				{
					m_heroItemScripts[index].HeroInfos = null;

					Debug.Log(GetSafeIntValue(item, "moneysearch"));
					m_heroItemScripts[index].Price = GetSafeIntValue(item, "moneysearch");
				}
				else
				{
					m_heroItemScripts[index].Price = GetSafeIntValue(item, "money");
					m_heroItemScripts[index].MoneyType = GetSafeIntValue(item, "moneytype"); // (0：酒币 1：元宝)
					HeroInfo hero = HeroInfo.LoadFromJson(item);
					// Unlike the normal branch, the hero goes through ChangeToHero rather than the
					// setter, so the slot animates before showing it.
					m_heroItemScripts[index].ChangeToHero(hero);

					// Stays up until the slot's reveal finishes and OnHeroAnimationFinish hides
					// it.
					NGUITools.SetActive(go_topMask, true);
				} // end if
			} // end if
		} // end if
		
	} // end ListServerResultHandler



	private void BigHeroServerResultHandler(int receiveOP, Dictionary<string, object> msg)
	{
		
		int ret = GetSafeIntValue(msg, "ret");
		
		if (ret == 0)
		{
			List<object> heros = GetSafeListValue(msg, "heroes");
			if (heros == null)
			{
				Debug.LogError("can not find heroes");
				return;
			} // end if
			
			if (!m_beZhaoshow)
			{
				bool  bhave = false ;
				// Every entry writes slot 3, so only the last entry remains visible.
				for (int i = 0; i < heros.Count; i++)
				{
					Dictionary<string, object> item = heros[i] as Dictionary<string, object>;
					
					if (!item.ContainsKey("id"))
					{
						m_heroItemScripts[3].HeroInfos = null;
						
						Debug.Log(GetSafeIntValue(item, "moneysearch"));
						m_heroItemScripts[3].Price = GetSafeIntValue(item, "moneysearch");

					  	m_heroItemScripts[3].MoneyType = 0;
						
					}
					else
					{
						HeroInfo hero = HeroInfo.LoadFromJson(item);
						
						m_heroItemScripts[3].HeroInfos = hero;
						// The price comes from the message-level bigherocost, not from the entry,
						// and the search and cancel buttons are hidden for this slot.
						m_heroItemScripts[3].Price = GetSafeIntValue(msg,"bigherocost");
						m_heroItemScripts[3].MoneyType = GetSafeIntValue(item, "moneytype"); // (0：酒币 1：元宝)
						NGUITools.SetActive(m_heroItemScripts[3].go_Find,false);
						NGUITools.SetActive(m_heroItemScripts[3].go_Cancel,false);
						endTime = MathCal.ConvertTimestampToDateTime<int>(GetSafeIntValue(msg, "bigheroendtime"));
					}
				}
				
				if(bhave)
				{
					if(null != BeginnersGuideController.GetInstance() && BeginnersGuideController.GetInstance().b_isGuide)
					{
						BeginnersGuideController.GetInstance().NextStep();
						BeginnersGuideController.GetInstance().HideMarsk(false);
					}
				}
			} // end if
			
			// Set on every successful reply, including during a reveal; this is what allows
			// Update's five-second refresh.
			m_hasRefresh = true;
			
		} // end if
		
	} // end BigHeroServerResultHandler


	void SearchHero(GeneralRecType type)
	{
		// Remembers the slot so the reveal branch of the list reply knows which slot to animate.
		m_currentSearchType = type; 
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["manorid"] = CommonData.CurrentManorId;
		dict["type"] = (int) type;
		
		SendOP(OpManager.OP_GENERAL_UPDATE, dict);
	}


	private void UpdateServerResultHandler(int receiveOP, Dictionary<string, object> msg)
	{
		
		int ret = GetSafeIntValue(msg, "ret");
		if (ret == 0)
		{
			// The flag must be set before the list request goes out, because the reply reads it to
			// choose the reveal branch.
			m_beZhaoshow = true;
			GetHeroList();
		} // end if
		
	} // end UpdateServerResultHandler
	
	private bool m_hasRefresh = false;
	private bool m_neInited = false;
	/// <summary>
	/// Time.time of the last automatic refresh; it starts at 0, so the first one may run at once.
	/// </summary>
	private float m_refreshTime = 0 ; //没服务器不断返回 数据则每间隔5s刷新一下数据
	
	#endregion
} // end GeneralRecView
