/*
 * One skill icon slot that can hold either a Skill or a GenSkills, with the choice made by runtime
 * type. Set picks the sprites for that type and stores the object. A click on the icon first calls
 * IconOnClickHandler, which GeneralTipScript uses to move its highlight. It then builds a string
 * dictionary for the stored skill and opens TipViewScript with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillItemScript : DNWindow 
{
	public delegate void IconOnClickDel(SkillItemScript script);

	public UISprite spr_Bg;
	public UISprite spr_Select;
	public UISprite spr_Skill;
	public IconOnClickDel IconOnClickHandler;

	private object currentSkill;

	void Start()
	{
		UIEventListener.Get(spr_Skill.gameObject).onClick = SpecialIconOnClickHandler;
	}

	/// <summary>
	/// A Skill sets both icon and background sprites; a GenSkills sets only the icon and hides the
	/// background. Any other type leaves the sprites unchanged but is still stored, and a click on
	/// it then shows no tip.
	/// </summary>
	public void Set<T>(T skill)
	{
		int id = 0;

		if (skill is Skill)
		{
			id = (skill as Skill).skillid;
			spr_Skill.spriteName = IconHelper.GetSkillIconByID(id);
			spr_Bg.spriteName = IconHelper.GetSkillBgByID(id);
			NGUITools.SetActive(spr_Bg.gameObject, true);
		}
		else if (skill is GenSkills)
		{
			id = (skill as GenSkills).genSkillID;
			spr_Skill.spriteName = IconHelper.GetGeneSkillIconByID(id, spr_Skill.atlas);
			NGUITools.SetActive(spr_Bg.gameObject, false);
		}

		currentSkill = skill;
	}

	private void SpecialIconOnClickHandler(GameObject target)
	{
		if (IconOnClickHandler != null)
		{
			IconOnClickHandler(this);
		}
		if (currentSkill != null)
		{
			if (currentSkill is Skill)
			{
				Skill skill = currentSkill as Skill;

				Dictionary<string, string> tipInfo = new Dictionary<string, string>();
				tipInfo["name"] = PackageItem.GetSkillNameBySkillID(skill.skillid);
				tipInfo["skillid"] = skill.skillid.ToString();
				tipInfo["skilllev"] = skill.level.ToString();
				tipInfo["description"] = PackageItem.GetSkillDescriptionBySkillID(skill.skillid);

				// colddown is divided by 1000 before it is formatted into the 1000309 text. The
				// 1000310 text gets skilldamage as it is.
				string tmpProperty = string.Format(LanguageManager.GetInstance().Get(1000309), skill.colddown / 1000) + "\n";
				tmpProperty += string.Format(LanguageManager.GetInstance().Get(1000310), skill.skilldamage) + "\n";
				tipInfo["property"] = tmpProperty;
				tmpProperty = LanguageManager.GetInstance().Get((2000203)) + skill.level.ToString()+"\n";
				tmpProperty += LanguageManager.GetInstance().Get((2000208)) + PackageItem.GetSkillProBySkillID(skill.skillid.ToString());
				tipInfo["info"] = tmpProperty;

				TipViewScript.GetInstance().ShowView(tipInfo, true, new Vector3(100, -100, -180));				
			}
			else if (currentSkill is GenSkills)
			{
				GenSkills skill = currentSkill as GenSkills;

				Dictionary<string, string> tipInfo = new Dictionary<string, string>();
				tipInfo["genskillid"] = skill.genSkillID.ToString();
				int lev = PackageItem.GetGenSkillLevByID(skill.genSkillID);
				string skillLev = string.Empty;
				// The level becomes a Roman numeral appended to the name, so level 3 gives "III".
				// Any value outside 1 to 5, including 0, falls back to "I".
				switch (lev)
				{
					case 1:
						skillLev = "I";
						break;
					case 2:
						skillLev = "II";
						break;
					case 3:
						skillLev = "III";
						break;
					case 4:
						skillLev = "IV";
						break;
					case 5:
						skillLev = "V";
						break;
					default:
						skillLev = "I";
						break;
				}
				tipInfo["name"] = PackageItem.GetGenSkillNameByID(skill.genSkillID) + skillLev;
				tipInfo["description"] = PackageItem.GetGenSkillDescByID(skill.genSkillID);
				if (skill.mValueList != null && skill.mValueList.Count > 0)
				{
					// At most the first three values are used, each wrapped in NGUI colour markup;
					// unused slots stay null. For values [5, 10], the arguments are
					// "[58B11C]+5[-]", "[58B11C]+10[-]" and null.
					object[] paramList = new object[3];
					int index = 0;
					foreach (object obj in skill.mValueList)
					{
						if (index == 3) break;
						paramList[index] = "[58B11C]+" + obj + "[-]";
						index++;
					}
					tipInfo["property"] = string.Format(PackageItem.GetGenSkillProperty(skill.genSkillID), paramList);
				}

				// The tip is placed from this item's local position: half its x plus 100, and its
				// y minus 60. An item at (200, 0) gives a tip at (200, -60, -180).
				TipViewScript.GetInstance().ShowView(tipInfo, true, new Vector3(this.gameObject.transform.localPosition.x / 2 + 100, this.gameObject.transform.localPosition.y - 60, -180));
			}
		}
	}


}
