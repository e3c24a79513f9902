/*
 * Drives one recruitment slot, which is either empty with a search button or shows a hero's name,
 * stars, price and recruit button, plus an animated hero sprite placed under a shared HeroParent.
 * Assigning HeroInfos switches between the two states, and MoneyType switches the currency icon.
 * Clicks are passed to the owning view through the delegate fields; the recruit click goes through
 * a confirmation dialog first. ChangeToHero plays a reveal that swaps sprite types on timed Invoke
 * calls, then assigns the hero and raises OnHeroAnimationFinish. bAnifinish blocks hero clicks
 * while the reveal runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralRecItem : LGClass
{
	/// <summary>
	/// The item passes itself, so the receiver can read its type and HeroInfos.
	/// </summary>
	public delegate void SearchHeroByType(GeneralRecItem item);
	public delegate void OnDragHeroDelegate(Vector2 deta);

	public SearchHeroByType OnSearchHero = null;
	public SearchHeroByType OnZhaoHero = null;
	public SearchHeroByType OnCancelHero = null;
	public OnDragHeroDelegate OnDragHero = null;

	public SearchHeroByType OnHeroAnimationFinish = null;

	public GameObject go_Find;
	public GameObject go_Zhao;
	public GameObject go_Cancel;

	public Transform HeroParent;
	public UILabel lblheroName;
	public UILabel lab_price;
	public GameObject go_Name;

	public GameObject go_starts;
	public List<GameObject> listGameObject;

	public GameObject go_MoneyIcon;
	public GameObject go_GoldIcon;
	
	public UILabel lab_time;
	public UILabel lab_description;

	private string ingotspic = "ingots";
	private string goldpic = "gold";
	
	/// <summary>
	/// Selects the placeholder sprite, the sprite position, the tip position and the empty-slot
	/// text; GeneralRecView also uses (int)type as this item's index in its slot list.
	/// </summary>
	public GeneralRecType type;

	private HeroInfo m_heroInfo;

	private string showMsg = string.Empty;
	private HeroSprite m_heroSprite;

	/// <summary>
	/// The setter redraws the whole slot, so assigning the same hero again still rebuilds its
	/// sprite.
	/// </summary>
	public HeroInfo HeroInfos
	{
		get
		{
			return m_heroInfo;
		}
		set
		{
			m_heroInfo = value;

			if (m_heroInfo == null)
			{
				SetNullHero();
			}
			else
			{
				SetHero(m_heroInfo);
			}
		}
	}

	public int Price
	{
		get
		{
			// Parses the label text back to a number, so it only works once the setter has written
			// a number; int.Parse throws on anything else.
			return int.Parse(lab_price.text);
		}
		set
		{
			lab_price.text = value.ToString();
		}
	}

	public int MoneyType
	{
		set
		{
			// 0 shows the gold icon and 1 the money icon; any other value leaves both icons as
			// they were.
			if (value == 0)
			{
				NGUITools.SetActive(go_MoneyIcon, false);
				NGUITools.SetActive(go_GoldIcon, true);
			}
			else if (value == 1)
			{
				NGUITools.SetActive(go_MoneyIcon, true);
				NGUITools.SetActive(go_GoldIcon, false);

			}
		} 
	}


	/// <summary>
	/// go_Find and go_Cancel are null-checked because some slots lack them, while go_Zhao, go_Name
	/// and go_starts are used directly.
	/// </summary>
	private void SetNullHero()
	{
		NGUITools.SetActive(go_starts, false);
		NGUITools.SetActive(go_Name, false);

		if (go_Find != null)
		{
			NGUITools.SetActive(go_Find, true);
		} // end if

		NGUITools.SetActive(go_Zhao, false);

		if (go_Cancel != null)
		{
			NGUITools.SetActive(go_Cancel, false);
		} // end if

		lblheroName.text = string.Empty;

		// Only three slot types get a placeholder sprite; for any other type the previous sprite
		// stays.
		switch (type)
		{
			case GeneralRecType.GeneralRecType_Normal:
				InitHeroAnimation(HeroTypes.HTYPE_GONGSHOU);
				break;
			case GeneralRecType.GeneralRecType_GuangJiao:
				InitHeroAnimation(HeroTypes.HTYPE_WUJI);
				break;
			case GeneralRecType.GeneralRecType_TianXia:
				InitHeroAnimation(HeroTypes.HTYPE_CESHI);
				break;
		} // end switch

	} // end SetNullHero





	private void SetHero(HeroInfo hero)
	{
		if (go_Find != null)
		{
			NGUITools.SetActive(go_Find, false);
		} // end if

		NGUITools.SetActive(go_Zhao, true);
		NGUITools.SetActive(go_Name, true);

		if (go_Cancel != null)
		{
			NGUITools.SetActive(go_Cancel, true);
		} // end if

		// Changes the shared HeroInfo itself: "AB" becomes "A  B", whose length is 4, so a later
		// call does not pad it again.
		if (hero.name.Length == 2) // 处理特殊英雄名字
		{
			string a = hero.name[0] + "  " + hero.name[1];
			hero.name = a;
		} // end if


		lblheroName.text = StringOption.GetHeroNameWithColor(hero);

		NGUITools.SetActive(go_starts, true);
		int starname = hero.star;
		// With star 3 and five star objects, objects 0 to 2 are shown and 3 and 4 are hidden.
		for (int i = 0; i < listGameObject.Count; i++)
		{
			if (i < starname)
			{
				NGUITools.SetActive(listGameObject[i], true);
			}
			else
			{
				NGUITools.SetActive(listGameObject[i], false);
			} // end if
		} // end for

		// Heroes listed in HeroSpecialInfo, keyed by heroid as a string, get a sprite chosen by
		// heroid; all others get one chosen by their type.
		if (!BattleGameObjectManager.HeroSpecialInfo.ContainsKey(hero.heroid.ToString()))
		{
			InitHeroAnimation((HeroTypes) hero.type);
		}
		else
		{
			InitHeroAnimation((HeroTypes) hero.heroid);
		}
	} // end SetHero


	/// <summary>
	/// A type with no case keeps Vector3.zero.
	/// </summary>
	private Vector3 GetHeroPosition()
	{
		Vector3 result = Vector3.zero;

		switch (type)
		{
			case GeneralRecType.GeneralRecType_Normal:
				result = new Vector3(-20f, -100f, 20f);
				break;
			case GeneralRecType.GeneralRecType_GuangJiao:
				result = new Vector3(275f, -100f, 20f);
				break;
			case GeneralRecType.GeneralRecType_TianXia:
				result = new Vector3(570f, -100f, 20f);
				break;
			case GeneralRecType.GeneralRecType_BigHero:
				result = new Vector3(-315f, -100f, 20f);
				break;

		} // end switch

		return result;
	} // end GetHeroPosition
	#region events handle
	public override void LGAwake()
	{
		// The hero sprite gets the same click handler in InitHeroAnimation, so clicking either the
		// item or the sprite opens the tip.
		UIEventListener.Get(gameObject).onClick = OnClickHero;

		if (go_Find != null)
		{
			UIEventListener.Get(go_Find).onClick = OnClickFind;
		} // end if


		if (go_Cancel != null)
		{
			UIEventListener.Get(go_Cancel).onClick = OnClickCancel;
		} // end if


		UIEventListener.Get(go_Zhao).onClick = OnClickZhao;

		NGUITools.SetActive(go_starts, false);
	} // end awake


	private void OnClickZhao(GameObject go)
	{
		string msg = string.Empty;
		// Needs HeroInfos to be set. The text is chosen by the hero's moneyType and formatted with
		// the price as {0} and the name label as {1}.
		if (HeroInfos.moneyType == 1)
		{
			msg = LanguageManager.GetInstance().Get(2000376);
		}
		else
		{
			msg = LanguageManager.GetInstance().Get(2000375);
		} // end if


		msg = string.Format(msg, Price, lblheroName.text);

		ConfigWindow.Show(string.Empty, msg, new ConfigWindowSeletDelegate(ZhaoMuConfigSeletDelegate));
	} // end OnClickZhao



	private void ZhaoMuConfigSeletDelegate(bool bselect)
	{
		if (bselect)
		{
			if (OnZhaoHero != null)
			{
				OnZhaoHero(this);
			} // end if
		} // end if
	} // end ZhaoMuConfigSeletDelegate





	private void OnClickCancel(GameObject go)
	{
		if (OnCancelHero != null)
		{
			OnCancelHero(this);
		} // end if
	} // end OnClickCancel




	private void OnClickFind(GameObject go)
	{
		if (OnSearchHero != null)
		{
			OnSearchHero(this);
		} // end if
	}


	/// <summary>
	/// Set to false by ChangeToHero and back to true by the last ChangeHero step.
	/// </summary>
	bool bAnifinish = true;

	private void OnClickHero(GameObject go)
	{
		if (bAnifinish)
		{
			if (m_heroInfo != null)
			{
				if (type == GeneralRecType.GeneralRecType_GuangJiao)
				{
					// The GuangJiao slot opens the tip at x 300; every other type opens it at x 0.
					GeneralTipScript.ShowView(m_heroInfo, new Vector3(300f, 0f, -100f));
				}
				else
				{
					GeneralTipScript.ShowView(m_heroInfo, new Vector3(0f, 0f, -100f));
				}
			} // end if

			if (m_heroSprite != null)
			{
				m_heroSprite.ShowIdealAnmation();
			} // end if

			// Clears every pending Invoke on this component and then schedules StartHide again, so
			// repeated clicks restart the one-second delay.
			CancelInvoke();

			if (null != m_tween)
			{
				m_tween.enabled = false;
			}
			
			Invoke("StartHide", 1f);
			
		} // end if
	} // end OnClickHero



	/// <summary>
	/// Stores its result in showMsg. With no hero, the text id is chosen by slot type, and for a
	/// type with no case the id stays 0. With a hero, the text is the colored name plus a fixed
	/// text.
	/// </summary>
	private string GetShowMsgLanguage(bool beHeroOn)
	{
		if (!beHeroOn) // 如果没有英雄
		{
			int dictionaryid = 0;
			switch (type)
			{
				case GeneralRecType.GeneralRecType_Normal:
					dictionaryid = 3000015;
					break;
				case GeneralRecType.GeneralRecType_GuangJiao:
					dictionaryid = 3000016;
					break;
				case GeneralRecType.GeneralRecType_TianXia:
					dictionaryid = 3000017;
					break;
			} // end switch

			showMsg = LanguageManager.GetInstance().Get(dictionaryid);

			return showMsg;
		} // end if
		

		int dictionaryid2 = 3000018;

		showMsg = StringOption.GetHeroNameWithColor(m_heroInfo) + "  " + LanguageManager.GetInstance().Get(dictionaryid2);

		return showMsg;

	} // end GetShowMsgLanguage
	#endregion

	#region animation
	/// <summary>
	/// The old sprite disappears before a new one is created, so the slot shows one sprite at a
	/// time.
	/// </summary>
	public void InitHeroAnimation(HeroTypes type)
	{
		if (m_heroSprite != null)
		{
			m_heroSprite.Disappear();
		} // end if

		m_heroSprite = BattleSoldierManager.GetInstance().CreateHeroByHeroInfo((int) type, HeroParent.gameObject) as HeroSprite;
		m_heroSprite.SetStroageSize();

		m_heroSprite.SoldierInfos = new SoldierInfo();
		m_heroSprite.SoldierInfos.HeroType = type;

		// 添加一个拖动滚动面板
		UIDragPanelContents heroDrag = m_heroSprite.gameObject.AddComponent<UIDragPanelContents>();
		UIDraggablePanel panel = this.gameObject.transform.parent.gameObject.GetComponent<UIDraggablePanel>();
		heroDrag.draggablePanel = panel;
		UIEventListener.Get(m_heroSprite.gameObject).onClick = OnClickHero;

		if (m_heroSprite == null)
		{
			Debug.LogError("m_heroSprite  is null");
			return;
		} // end if

		m_heroSprite.gameObject.transform.localPosition = GetHeroPosition();
		// The sprite's own nomalScale is enlarged by a factor of 1.3.
		m_heroSprite.gameObject.transform.localScale = Vector3.one * m_heroSprite.nomalScale * 1.3f;

		m_heroSprite.RestAnimation();
	} // end InitHeroAnimation

	/// <summary>
	/// Step counters for the reveal: m_totalShowNum is how many swaps to play, and m_currentShowNum
	/// is the swap reached so far.
	/// </summary>
	private int m_totalShowNum = 0;
	private int m_currentShowNum = 0;

	private TweenAlpha m_tween = null;

	public void ChangeToHero(HeroInfo heroInfo)
	{
		if (go_Find != null)
		{
			NGUITools.SetActive(go_Find, false);

		}
		
		if (go_Cancel != null)
		{
			NGUITools.SetActive(go_Cancel, false);
			
		}
		NGUITools.SetActive(go_Zhao, false);
		m_heroInfo = heroInfo;
		int heroType = heroInfo.type;
		// A hero of type 3 gives 12 swaps. Counting starts at -1, so the first ChangeHero call
		// shows swap 0.
		m_totalShowNum = 10 + heroType - 1;
		m_currentShowNum = -1;
		Invoke("ChangeHero", 0.3f);
		bAnifinish = false;

	} // end ChangeToHero



	private void ChangeHero()
	{
		MusicPlayer.GetInstance().PlayClickSound();

		// Each call advances one step. While below the total, it shows sprite type step % 5 + 1,
		// cycling through types 1 to 5, and schedules the next call.
		m_currentShowNum = m_currentShowNum + 1;
		if (m_currentShowNum >= m_totalShowNum)
		{
			// Goes through the HeroInfos setter so that SetHero replaces the cycling sprite with
			// the real hero and shows the buttons and stars.
			HeroInfos = m_heroInfo;
			
			bAnifinish = true;;
			
			if (OnHeroAnimationFinish != null)
			{
				OnHeroAnimationFinish(this);
			} // end if
			if(null!= BeginnersGuideController.GetInstance() && BeginnersGuideController.GetInstance().b_isGuide)
			{
				BeginnersGuideController.GetInstance().HideMarsk(false);
			}
		}
		else
		{
			// Clears a StartHide that may still be pending from an earlier click.
			CancelInvoke();
			InitHeroAnimation((HeroTypes) (m_currentShowNum % 5 + 1));

			// The delay is 0.3 s until three steps remain. With type 3 (total 12), step 9 waits
			// 0.35 s, step 10 waits 0.4 s and step 11 waits 0.45 s, so the cycling slows before
			// the reveal.
			int detaNum = m_totalShowNum - m_currentShowNum;
			if (detaNum > 3)
			{
				Invoke("ChangeHero", 0.3f);
			}
			else
			{
				Invoke("ChangeHero", 0.3f + (4 - detaNum) * 0.05f);
			} // end if
		} // end if

	} // end ChangeHero

	#endregion

} // end GeneralRecItem
