/*
 * Fills the column of hero head slots and tracks which hero is selected. InitUI fills the slots
 * from a hero list, locks the slots past CommonData.heroNumLimit, and picks the first hero when
 * none is selected. A click on a slot holding a hero updates hi_CurrentHero and notifies
 * HeadButtonOnClick. Other scripts reach the selection through the static GetInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralListController : MonoBehaviour {
	public GeneralHeadItemScript ghis_HeadItemPrefab;
	public List<GeneralHeadItemScript> ghis_HeadItemList;
	public UILabel lab_Title;
	public GameObject m_CurrentSelectHero;
	
	public HeroInfo hi_CurrentHero;
	
	public delegate void HeadButtonOnClickDelegate(HeroInfo hero);
	public HeadButtonOnClickDelegate HeadButtonOnClick;
	
	GeneralHeadItemScript preSelectHero;
	private static GeneralListController instance;
	private int herosCount = 0;
	private Dictionary<string,int> m_listData = new Dictionary<string, int>();

	/// <summary>
	/// Finds and caches the scene instance on first use; logs an error and returns null if there is
	/// none.
	/// </summary>
	public static GeneralListController GetInstance()
	{
		if(instance == null)
		{
			instance = FindObjectOfType(typeof(GeneralListController)) as GeneralListController;
			
			if(instance == null)
			{
				Debug.LogError("can not find GeneralListController");
			}
		}
		return instance;
	}
	
	void Start () {
		foreach(GeneralHeadItemScript ghis in ghis_HeadItemList)
		{
			UIEventListener.Get(ghis.gameObject).onClick = GeneralHeadItemOnClickHandler;
		}
		
		m_listData.Add("row",0);
		m_listData.Add("cols",1);
		m_listData.Add("width",0);
		m_listData.Add("height",120);
		m_listData.Add("direction",0);
	}
	public void InitUI(List<HeroInfo> heroList)
	{
		for(int i = 0; i < ghis_HeadItemList.Count; i++)
		{
			// E.g. 3 heroes, a limit of 5 and 8 slots: slots 0–2 show heroes, 3–4 are empty and
			// 5–7 are locked.
			if(i < heroList.Count){
				ghis_HeadItemList[i].SetData(heroList[i]);
			}else if(i < CommonData.heroNumLimit ){
				ghis_HeadItemList[i].setEmptyData(false);
			}else{
				ghis_HeadItemList[i].setEmptyData(true);
			}
		}
		if(heroList.Count > 0){
			if(hi_CurrentHero == null){
				hi_CurrentHero = heroList[0];
				m_CurrentSelectHero = ghis_HeadItemList[0].gameObject;
			}else
			{
				// Reads the hero again from the already selected slot, so a refreshed list
				// replaces the old HeroInfo.
				hi_CurrentHero = m_CurrentSelectHero.GetComponent<GeneralHeadItemScript>().m_HeroData;
			}
		}
	}
	
	public void UpdateData()
	{
		for(int i = 0 ; i < ghis_HeadItemList.Count; i ++)
		{
			GeneralHeadItemScript gh = ghis_HeadItemList[i];
			if(gh != null)
			{
				if(i < CommonData.Heros.Count)
				{//如果数据中有英雄，那么取出数据赋给它
					gh.SetData(CommonData.Heros[i]);
				}
				
			}
		}
		// Replays the click on the selected slot so listeners receive the refreshed hero.
		GeneralHeadItemOnClickHandler(m_CurrentSelectHero);
	}
	
	private void GeneralHeadItemOnClickHandler(GameObject target)
	{
		// The slot is remembered even when empty, but hi_CurrentHero changes only for a slot
		// holding a hero.
		m_CurrentSelectHero = target;
		GeneralHeadItemScript ghis = target.GetComponent<GeneralHeadItemScript>();
		if(ghis != null && ghis.GetData() != null)
		{
			hi_CurrentHero = ghis.GetData();
			if (HeadButtonOnClick != null)
			{
				HeadButtonOnClick(hi_CurrentHero);
			}
			preSelectHero = ghis;
		}
	}
}
