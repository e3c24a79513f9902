/*
 * Fills a hero detail panel from a HeroInfo. It sets the stat labels, level, name, experience text
 * and bar, and star icons, then places a character sprite under animationObject. Awake makes the
 * background click replay the idle animation, and InitHeroAnimation attaches the same handler to
 * each new sprite. ShowAnimation therefore depends on InitUI having created m_heroSprite first.
 * Each InitUI call dismisses the previous sprite before creating its replacement.
 */
using System.Collections.Generic;
using UnityEngine;
using MotionFrame;

public class GeneralShowScript : MonoBehaviour
{	
	public UILabel lab_HP;
	public UILabel lab_ATK;
	public UILabel lab_ATS;
	public UILabel lab_DEF;
	public List<GameObject> go_Stars;


	public UISlider sld_ExpBar;
	public UILabel lab_Level;
	public UILabel lab_Name;
	public UILabel lab_ExpValue;
	public GameObject bg;
	public GameObject animationObject;

	private HeroSprite m_heroSprite;
	private HeroInfo m_currentHero;
    private bool m_bAmiShow = false;
	
	/// <summary>
	/// The animation container stays hidden until InitUI turns it on and places a sprite in it.
	/// </summary>
	void Awake()
	{
		UIEventListener.Get(bg).onClick=OnAnimation;
		NGUITools.SetActive(animationObject,false);
	}
	
	public void InitUI()
	{	
		// Does nothing when the list controller has no current hero.
		if(GeneralListController.GetInstance().hi_CurrentHero!=null)
		{
			InitUI(GeneralListController.GetInstance().hi_CurrentHero);
		}
		
	}
	
	public void InitUI(HeroInfo hero)
	{	
		lab_HP.text=hero.hpmax.ToString();
		lab_ATK.text=hero.attack.ToString();
		lab_ATS.text=hero.attackspeed.ToString();
		lab_DEF.text=hero.defend.ToString();
		
		
		lab_Level.text=LanguageManager.GetInstance().Get(2000360)+hero.lv;

        // A two-character name gets two spaces inserted, so "AB" becomes "A  B". The result is
        // written back into hero.name, so a later call on the same hero sees four characters and
        // leaves the name alone.
        if (hero.name.Length == 2)
        {
            string str = hero.name[0] + "  " + hero.name[1];
            hero.name = str;
        }
        lab_Name.text= StringOption.GetHeroNameWithColor(hero);
		lab_ExpValue.text=hero.exp.ToString()+"/"+hero.expmax.ToString();

		SetStart(hero.star);
		
		// Guards the division. With exp 30 and expmax 120 the bar is 0.25; an expmax of 0 or less,
		// or a negative exp, gives an empty bar.
		if(hero.expmax>0 && hero.exp>=0)
		{
			sld_ExpBar.sliderValue=(hero.exp*1.0f/hero.expmax);
		}
		else
		{
			sld_ExpBar.sliderValue=0;
		}

        if (!m_bAmiShow)
        {
            NGUITools.SetActive(animationObject, true);
        }
		
		InitHeroAnimation(hero);
		
		
		
	}
	
	void OnAnimation(GameObject go)
	{
		ShowAnimation();
		
	}
	
	public void ShowAnimation()
	{
		m_heroSprite.ShowIdealAnmation();
	}
	
	void InitHeroAnimation(HeroInfo hero)
	{
		if (m_heroSprite != null)
		{
			m_heroSprite.Disappear();
		}
		// The previous sprite is dismissed through Disappear before its replacement is created
		// under animationObject.
		m_heroSprite = BattleSoldierManager.GetInstance().CreateHeroByHeroInfo((int)hero.type, hero.heroid, animationObject, OwenType.MineType) as HeroSprite;

        m_heroSprite.SetStroageSize();
        m_heroSprite.SoldierInfos = new SoldierInfo();
        m_heroSprite.SoldierInfos.HeroType = (HeroTypes) hero.type;

		
		UIEventListener.Get(m_heroSprite.gameObject).onClick = OnAnimation;
		
		if (m_heroSprite == null)
		{
			Debug.LogError("m_heroSprite  is null");
			return;
		}
		m_heroSprite.gameObject.transform.localPosition = new Vector3(-200, -155, 110);
		// A scale of 1.2 is multiplied by the sprite's own nomalScale, so the enlargement is
		// relative to each model's base size.
		m_heroSprite.gameObject.transform.localScale = new Vector3(1.2f, 1.2f, 1)* m_heroSprite.nomalScale;
		
		m_currentHero = hero;

        m_heroSprite.RestAnimation();

		// Equipment item ids are collected and applied only when the hero has an equipment list.
		List<int> id = new List<int>();
		if (hero.equipments != null)
		{
			foreach (PackageItem item in hero.equipments)
			{
				id.Add(item.itemid);
			}
			m_heroSprite.EquipEquipments(id);
		}
	}

	/// <summary>
	/// Stars with an index below num are shown and the rest are hidden. Five stars with num 3 show
	/// the first three; any num of zero or less hides all of them.
	/// </summary>
	void SetStart(int num)
	{
		for (int i = 0; i < go_Stars.Count; i++) 
		{
			if(i<num)
			{
				NGUITools.SetActive(go_Stars[i],true);
			}
			else
			{
				NGUITools.SetActive(go_Stars[i],false);
			}
		}
	}
	
}
