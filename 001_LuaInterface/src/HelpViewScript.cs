/*
 * Shows a help window with six topics. Each topic button calls ShowPage, which hides all pages and
 * scroll areas, shows the chosen pair and marks the button's sprite as selected. currentItem
 * remembers the last button chosen so the next call can unmark it. init() opens the Resource
 * topic. Close hides the window and turns touch input back on through TouchControler.
 */
using UnityEngine;

public class HelpViewScript : DNWindow {
	
	public enum PageType
	{
		Resource,
		Solider,
		Hero,
		Battle,
		City,
		Plunder,
	}
	
	public GameObject go_ResourcePage;
	public GameObject go_SoliderPage;
	public GameObject go_HeroPage;
	public GameObject go_BattlePage;
	public GameObject go_CityPage;
	public GameObject go_PlunderPage;
	
	public GameObject go_ResourceScroll;
	public GameObject go_SoliderScroll;
	public GameObject go_HeroScroll;
	public GameObject go_BattleScroll;
	public GameObject go_CityScroll;
	public GameObject go_PlunderScroll;
	
	public GameObject go_ResourceItem;
	public GameObject go_SoliderItem;
	public GameObject go_HeroItem;
	public GameObject go_BattleItem;
	public GameObject go_CityItem;
	public GameObject go_PlundeItem;
	
	public GameObject go_CloseBtn;
	
	private GameObject currentItem;
	
	public UILabel lbl_qq;
	
	public override void LGAwake ()
	{
		UIEventListener.Get(go_CloseBtn).onClick = OnSelectCancel;
		UIEventListener.Get(go_ResourceItem).onClick = OnSelectResourceItem;
		UIEventListener.Get(go_SoliderItem).onClick = OnSelectSoliderItem;
		UIEventListener.Get(go_HeroItem).onClick = OnSelectHeroItem;
		UIEventListener.Get(go_BattleItem).onClick = OnSelectBattleItem;
		UIEventListener.Get(go_CityItem).onClick = OnSelectCityItem;
		UIEventListener.Get(go_PlundeItem).onClick = OnSelectPlunderItem;
		
		// The label is filled once on awake from the qq field of CommonData.currentIpInfo, so
		// later changes to that field do not show.
		lbl_qq.text = CommonData.currentIpInfo.qq;
		
	}
	
	public void init(){
		// The handler ignores its argument, so passing the page object here has no effect.
		OnSelectResourceItem(go_ResourcePage);
	}
	
	void OnSelectCancel(GameObject go){
		Show(false);
		TouchControler.isTouchAble = true;
	}
	
	
	/// <summary>
	/// Because this method uses "new", it hides the base method instead of overriding it. A call
	/// through a DNWindow-typed reference reaches DNWindow.Show, not this method.
	/// </summary>
	public new void Show(bool bOpen)
	{
		base.Show(bOpen);
	}
	
	void OnSelectResourceItem(GameObject go)
	{
		ShowPage(PageType.Resource);
	}
	
	void OnSelectSoliderItem(GameObject go)
	{
		ShowPage(PageType.Solider);
	}
	
	void OnSelectHeroItem(GameObject go)
	{
		ShowPage(PageType.Hero);
	}
	
	void OnSelectBattleItem(GameObject go)
	{
		ShowPage(PageType.Battle);
	}
	
	void OnSelectCityItem(GameObject go)
	{
		ShowPage(PageType.City);
	}
	
	void OnSelectPlunderItem(GameObject go)
	{
		ShowPage(PageType.Plunder);
	}
	
	void ShowPage(PageType type)
	{
		// Hiding everything first leaves exactly one page and scroll pair visible afterwards.
		SetPageUnVisible();
		// currentItem is null until the first selection. The old button is unmarked before the new
		// one is marked, so choosing the same topic twice still leaves it marked.
		if(currentItem!=null){
			currentItem.GetComponentInChildren<UISprite>().spriteName = SpriteName.Help_HelpItemUnSelIcon;
		}
		
		// In each case, GetComponentInChildren finds the first UISprite on the button or its
		// children, and that sprite is the one swapped.
		switch(type)
		{
		case PageType.Resource:
			NGUITools.SetActive(go_ResourcePage,true);
			NGUITools.SetActive(go_ResourceScroll,true);
			go_ResourceItem.GetComponentInChildren<UISprite>().spriteName = SpriteName.Help_HelpItemSelIcon;
			currentItem = go_ResourceItem;
			break;
		case PageType.Solider:
			NGUITools.SetActive(go_SoliderPage,true);
			NGUITools.SetActive(go_SoliderScroll,true);
			go_SoliderItem.GetComponentInChildren<UISprite>().spriteName = SpriteName.Help_HelpItemSelIcon;
			currentItem = go_SoliderItem;
			break;
		case PageType.Hero:
			NGUITools.SetActive(go_HeroPage,true);
			NGUITools.SetActive(go_HeroScroll,true);
			go_HeroItem.GetComponentInChildren<UISprite>().spriteName = SpriteName.Help_HelpItemSelIcon;
			currentItem = go_HeroItem;
			break;
		case PageType.Battle:
			NGUITools.SetActive(go_BattlePage,true);
			NGUITools.SetActive(go_BattleScroll,true);
			go_BattleItem.GetComponentInChildren<UISprite>().spriteName = SpriteName.Help_HelpItemSelIcon;
			currentItem = go_BattleItem;
			break;
		case PageType.City:
			NGUITools.SetActive(go_CityPage,true);
			NGUITools.SetActive(go_CityScroll,true);
			go_CityItem.GetComponentInChildren<UISprite>().spriteName = SpriteName.Help_HelpItemSelIcon;
			currentItem = go_CityItem;
			break;
		case PageType.Plunder:
			NGUITools.SetActive(go_PlunderPage,true);
			NGUITools.SetActive(go_PlunderScroll,true);
			go_PlundeItem.GetComponentInChildren<UISprite>().spriteName = SpriteName.Help_HelpItemSelIcon;
			currentItem = go_PlundeItem;
			break;
		// Only a value outside the enum reaches this case. It leaves every page hidden, the
		// previous button unmarked, and currentItem unchanged.
		default:
			break;
		}			
	}
	
	void SetPageUnVisible()
	{
		NGUITools.SetActive(go_ResourcePage,false);
		NGUITools.SetActive(go_SoliderPage,false);
		NGUITools.SetActive(go_HeroPage,false);
		NGUITools.SetActive(go_BattlePage,false);
		NGUITools.SetActive(go_CityPage,false);
		NGUITools.SetActive(go_PlunderPage,false);
		NGUITools.SetActive(go_ResourceScroll,false);
		NGUITools.SetActive(go_SoliderScroll,false);
		NGUITools.SetActive(go_HeroScroll,false);
		NGUITools.SetActive(go_BattleScroll,false);
		NGUITools.SetActive(go_CityScroll,false);
		NGUITools.SetActive(go_PlunderScroll,false);
	}
}
