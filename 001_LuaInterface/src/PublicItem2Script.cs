/*
 * Shows a value label with an optional upgrade icon; the four-argument overload also recolours the
 * label after the normal update.
 */
using UnityEngine;

public class PublicItem2Script : LGClass
{
    public GameObject Value;
    public GameObject Icon;
    public GameObject TextBg;

    UILabel _value;
    UISprite _icon;

    public override void LGAwake()
    {
        _value = Value.GetComponent(typeof(UILabel)) as UILabel;
        _icon = Icon.GetComponent(typeof(UISprite)) as UISprite;
    }

	public void UpdateData(string txt, int icon, bool isSoldier)
    {
        _value.text = txt;
		// An icon of 0 or less keeps the current sprite and depth; a positive id selects the
		// sprite update plus id, e.g. update3, and sets z to -1.
		if(icon > 0)
		{
        	_icon.spriteName = "update" + icon;
			
	        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,
	                gameObject.transform.localPosition.y, -1);
		}
    }
	
	public void UpdateData(string txt, int icon, bool isSoldier, Color color)
    {
		UpdateData(txt, icon, isSoldier);
		Value.GetComponent<UILabel>().color = color;
    }
}
