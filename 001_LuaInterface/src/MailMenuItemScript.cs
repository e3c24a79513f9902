/*
 * Menu tab that shows a name and icon from itemData and animates its icon. Checked shows the name,
 * switches the background to the selected sprite and tweens the icon 30 units up over one second;
 * NotCheck hides the name, restores the other background and tweens the icon back to its resting
 * height. Awake caches the components, so itemData, Checked and NotCheck need it to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class MailMenuItemScript : LGClass
{

	public  GameObject Bg;
	public GameObject Icon;
	public  GameObject Name;

    private float _startY;
	private float _endY;
	private UISlicedSprite _bg;
	private UISprite _icon;
	private UILabel _name;
	
	private Dictionary<string,string> _itemData;

    /// <summary>
    /// The setter writes the icon sprite and name label at once, so the dictionary needs icon and
    /// name keys.
    /// </summary>
    public Dictionary<string, string> itemData
    {
        get { return _itemData; }
        set
        {
            _itemData = value;
            _icon.spriteName = itemData["icon"];
            _name.text = itemData["name"];
        }
    }

    void Awake()
	{
        // The icon's own starting local y is the rest height; the raised height is that plus 30.
        _startY = Icon.transform.localPosition.y;
        _endY = _startY + 30f;
        _bg = Bg.GetComponent( typeof(UISlicedSprite)) as UISlicedSprite;
		_icon = Icon.GetComponent(typeof(UISprite))as UISprite;
		_name = Name.GetComponent(typeof(UILabel))as UILabel;
	}

	public void Checked ()
	{
		NGUITools.SetActive(Name,true);
		// Entry 1 of Architecture_SelectBg marks the checked state and entry 0 the unchecked one.
		_bg.spriteName = GameBaseConfig.Architecture_SelectBg[1];
		iTween.MoveTo(Icon, iTween.Hash("y", _endY, "time", 1f, "islocal", true));
	}

	public void NotCheck()
	{
		NGUITools.SetActive(Name,false);
		_bg.spriteName =  GameBaseConfig.Architecture_SelectBg[0];
		iTween.MoveTo(Icon,iTween.Hash("y",_startY,"time",1f,"islocal",true));
	}
}
