/*
 * One cell of the production list. LGAwake caches its sprite and two labels. UpdateData shows an
 * icon, an "X" count and a time with a localized suffix, and keeps the parsed count that the
 * window sends in its work request.
 */
using UnityEngine;

public class AT_Production_Item_Script : LGClass {
	
	public GameObject Icon;
	public GameObject Num;
	public GameObject Time;
	
	private UISprite us;
	private UILabel ul0;
	private UILabel ul1;
	
	private int _num;
	// Use this for initialization
	public override void LGAwake () {
		us = (UISprite)Icon.GetComponentInChildren(typeof(UISprite));
		ul0 = (UILabel)Num.GetComponentInChildren(typeof(UILabel));
		ul1 = (UILabel)Time.GetComponentInChildren(typeof(UILabel));
	}
	
	public void UpdateData(string icon , string num , string time)
	{
		us.spriteName = icon;
		// num must parse as an int or int.Parse throws; Count returns this value.
		_num = int.Parse(num);
		ul0.text = "X" + num;
		ul1.text = time + LanguageManager.GetInstance ().Get(1100205);
	}
	
	public int Count {
		get{
			return _num;
		}
	}
	
	public void Reset(bool beFood)
	{
		if(beFood){
			us.spriteName = IconHelper.foodIconName;
		}else{
			us.spriteName = IconHelper.goldIconName;
		}
		// Only the labels are cleared; _num keeps its previous value until the next UpdateData.
		ul0.text = string.Empty;
		ul1.text = string.Empty;
	}
}
