using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hero info window filled from a hero's data as the server sends it (HeroInfo keys).
/// </summary>
public class GeneralInfoScript : MonoBehaviour
{
	public UILabel lab_Name;
	public UILabel lab_Level;
	public UILabel lab_ATK;
	public UILabel lab_DEF;
	public UILabel lab_HP;
	public UILabel lab_ATS;
	public UILabel lab_Desc;

	public void UpdateData(Dictionary<string, object> data)
	{
		HeroInfo hero = HeroInfo.LoadFromJson(data);
		lab_Name.text = hero.name;
		lab_Name.color = IconHelper.GetColorByNumber(hero.star);
		lab_Level.text = LanguageManager.GetInstance().Get(2000360) + hero.lv;
		lab_ATK.text = hero.attack.ToString();
		lab_DEF.text = hero.defend.ToString();
		lab_HP.text = hero.hp.ToString();
		lab_ATS.text = hero.attackspeed.ToString();
		lab_Desc.text = hero.depict;
	}
}
