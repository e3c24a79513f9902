/*
 * Displays one hero portrait slot: an icon and coloured name for a hero, or an empty background
 * with an optional lock. SetData keeps the hero in m_HeroData for the list controller to read on
 * click, and setEmptyData clears it.
 */
using UnityEngine;

public class GeneralHeadItemScript : LGClass
{
	#region
	public UISprite spr_Icon;
	public UILabel lab_Name;
	public GameObject go_NoHeroBG;//没有英雄的背景框
	public GameObject go_Lock;
	#endregion
	
	#region
	/// <summary>
	/// Set only by the two-argument SetData.
	/// </summary>
	public int index;
	public HeroInfo m_HeroData;
	#endregion
	
	#region score method
	public void SetData(HeroInfo hero)
	{
		SetInfo(hero);
		NGUITools.SetActive(go_NoHeroBG, false);
		NGUITools.SetActive(go_Lock, false);
		NGUITools.SetActive(spr_Icon.gameObject, true);
	}
	public void SetData(HeroInfo hero,int i)
	{
		NGUITools.SetActive(go_NoHeroBG, false);
		NGUITools.SetActive(go_Lock, false);
		SetInfo(hero);
		index = i;
		NGUITools.SetActive(spr_Icon.gameObject, true);
	}
	public void setEmptyData(bool isLock){
		NGUITools.SetActive(go_NoHeroBG, true);
		lab_Name.text=string.Empty;
		NGUITools.SetActive(spr_Icon.gameObject, false);
		m_HeroData = null;
		if(isLock){
			NGUITools.SetActive(go_Lock, true);
		}else{
			NGUITools.SetActive(go_Lock, false);
		}
	}
	private void SetInfo(HeroInfo hero)
	{
		m_HeroData = hero;
		
		spr_Icon.spriteName = IconHelper.GetHeroPic(hero.icon);
		// Two-character names get two spaces inserted and are written back into the shared
		// HeroInfo; the new name has four characters, so later calls don't add spaces again.
		if(hero.name.Length == 2){
			string s = hero.name[0] +"  "+hero.name[1];
			hero.name=s;
		}
		lab_Name.text = StringOption.GetHeroNameWithColor(hero);
	}
	
	public HeroInfo GetData()
	{
		return m_HeroData;
	}
	#endregion
}
