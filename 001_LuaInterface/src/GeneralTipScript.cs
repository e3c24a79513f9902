/*
 * Shows a hero's name, level, stats, description, icons, star count and skills in a popup placed
 * at a given point, and hides it again. The static ShowView fetches the window object, fills every
 * widget, records isShow and startTime, and sets IsPressClosed to true. With IsPressClosed true, a
 * click on the background hides the view; with it false, Update fades the background out after two
 * seconds and then hides it. previousSelSkill is shared by ShowView and GenIconOnClickHandler so
 * that only one gen skill item shows its select sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralTipScript : DNMonoBehaviour 
{
	public UISlicedSprite spr_Background;
	public UILabel lab_Name;
	public UILabel lab_Level;
	public UILabel lab_ATK;
	public UILabel lab_DEF;
	public UILabel lab_HP;
	public UILabel lab_ATS;
	public UILabel lab_Force;
	public UILabel lab_Intelligence;
	public UILabel lab_Control;
	public UILabel lab_Political;
	public List<GameObject> go_Stars;
	public List<GameObject> list_SkillItem;
	public GameObject go_Special;
	public UILabel lab_Desc;
	public UISprite spr_Pro;
	public UISprite spr_HeroIcon;

	private SkillItemScript previousSelSkill;
	private bool isShow;
	private float startTime;
	private bool isPressClosed = false;

	public bool IsPressClosed 
	{
		get 
		{
			return isPressClosed;
		}
		set 
		{
			// The background's BoxCollider is 10x10 when the view should close on click, and
			// zero-sized otherwise, so it offers no area to click.
			isPressClosed = value;
			BoxCollider bc = spr_Background.GetComponent<BoxCollider>();
			if (value)
			{
				bc.size = new Vector3(10f, 10f, 0);
			}
			else
			{
				bc.size = new Vector3(0f, 0f, 0f);
			}
		}
	}

	private void Start()
	{
		UIEventListener.Get(spr_Background.gameObject).onClick = BgOnClickHandler;
	}

	private void BgOnClickHandler(GameObject target)
	{
		if(isShow)
		{
			HideView();
		}
	}

	public void HideView()
	{
		isShow = false;
		NGUITools.SetActive(this.gameObject, false);
	}

	public static void ShowView(HeroInfo hero, Vector3 vector)
	{
		GameObject window = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_GeneralInfo);
		NGUITools.SetActive(window, true);
		GeneralTipScript script = window.GetComponent<GeneralTipScript>();
		// Set before anything else is shown so that Update's timed fade is skipped and the
		// background collider catches clicks.
		script.IsPressClosed = true;
		window.transform.parent = ResourcesManager.currentMainPanelTransform;
		window.transform.localScale = Vector3.one;
		window.transform.localPosition = vector;
		script.lab_Name.text = hero.name;
		script.lab_Name.color = IconHelper.GetColorByNumber(hero.star);
		script.lab_Level.text = LanguageManager.GetInstance().Get((2000360)) + hero.lv;
		script.lab_ATK.text = hero.attack.ToString();
		script.lab_DEF.text = hero.defend.ToString();
		script.lab_HP.text = hero.hp.ToString();
		script.lab_ATS.text = hero.attackspeed.ToString();
		script.lab_Force.text = hero.force.ToString();
		script.lab_Intelligence.text = hero.intelligence.ToString();
		script.lab_Control.text = hero.control.ToString();
		script.lab_Political.text = hero.politics.ToString();
		script.isShow = true;
		// Update measures its two-second delay from this time.
		script.startTime = Time.time;

		script.lab_Desc.text = hero.depict;
		script.spr_HeroIcon.spriteName = IconHelper.GetHeroPic(hero.icon);
		script.spr_Pro.spriteName = IconHelper.GetHeroPro(hero.type);
		// Only the last entry of hero.skills goes into the special slot; with no skills,
		// go_Special keeps whatever it showed last time.
		if (hero.skills.Count > 0)
		{
			Skill skill = hero.skills[hero.skills.Count - 1];
			SkillItemScript itemScript = script.go_Special.GetComponent<SkillItemScript>();
			itemScript.Set<Skill>(skill);
		}
		if (hero.genSkillList != null)
		{
			int size = 0;

			// The loop index carries into the next loop, which hides the unused slots. For
			// example, 2 gen skills and 4 slots shows slots 0 and 1 and hides slots 2 and 3.
			// list_SkillItem needs at least as many entries as genSkillList.
			for (size = 0; size < hero.genSkillList.Count; size++)
			{
				NGUITools.SetActive(script.list_SkillItem[size], true);
				SkillItemScript itemScript = script.list_SkillItem[size].GetComponent<SkillItemScript>();
				itemScript.IconOnClickHandler = script.GenIconOnClickHandler;
				itemScript.Set<GenSkills>(hero.genSkillList[size]);
				// The first gen skill gets the highlight, and the highlight left from an earlier
				// showing is cleared.
				if (size == 0)
				{
					if (script.previousSelSkill != null)
					{
						NGUITools.SetActive(script.previousSelSkill.spr_Select.gameObject, false);
					}
					NGUITools.SetActive(itemScript.spr_Select.gameObject, true);
					script.previousSelSkill = itemScript;
				}
			}
			for (; size < script.list_SkillItem.Count; size++)
			{
				NGUITools.SetActive(script.list_SkillItem[size], false);
			}
		}
		else
		{
			for (int i = 0; i < script.list_SkillItem.Count; i++)
			{
				NGUITools.SetActive(script.list_SkillItem[i], false);
			}
		}
		script.SetStart(hero.star);
		script.spr_Background.alpha = 1;
	}

	private void Update()
	{
		if (isShow && !IsPressClosed)
		{
			// After 2 seconds, alpha is multiplied by 0.85 each frame while it is above 0.5. From
			// 1 it goes 0.85, 0.72, 0.61, 0.52, 0.44, and on the next frame it is reset to 1 and
			// the view hides. The reset means the next showing starts opaque.
			if (Time.time - startTime > 2)
			{
				if (spr_Background.alpha > 0.5)
				{
					spr_Background.alpha = spr_Background.alpha * 0.85f;
				}
				else
				{
					spr_Background.alpha = 1;
					HideView();
				}
			}
		}
	}

	/// <summary>
	/// Turns on the first num star objects. If num is above the list size, all stars show; if num
	/// is 0 or below, none show.
	/// </summary>
	private void SetStart(int num)
	{
		for (int i = 0; i < go_Stars.Count; i++)
		{
			if (i < num)
			{
				NGUITools.SetActive(go_Stars[i], true);
			}
			else
			{
				NGUITools.SetActive(go_Stars[i], false);
			}
		}
	}

	private void GenIconOnClickHandler(SkillItemScript script)
	{
		// The highlight only moves once ShowView has set previousSelSkill, which needs at least
		// one gen skill.
		if (previousSelSkill != null)
		{
			NGUITools.SetActive(previousSelSkill.spr_Select.gameObject, false);
			NGUITools.SetActive(script.spr_Select.gameObject, true);
			previousSelSkill = script;
		}
	}

}
