/*
 * Menu tab that tweens its Content object in local y: Checked raises it to 30 over one second and
 * NotCheck brings it back to 0, whatever Content's starting height was.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarehouseMenuItemScript : LGClass
{
	

	public  GameObject Bg;
	public GameObject Content;
	
	private float _startY;
	private float _endY;
	private UISlicedSprite _bg;
	
	private Dictionary<string,string> _itemData;
	
	void Awake()
	{
		_startY = 0f;
		_endY = _startY + 30f;
		_bg = Bg.GetComponent( typeof(UISlicedSprite)) as UISlicedSprite;
	}
	
	public void Checked ()
	{
		iTween.MoveTo(Content, iTween.Hash("y", _endY, "time", 1f, "islocal", true));
	}
	
	public void NotCheck()
	{
		iTween.MoveTo(Content,iTween.Hash("y",_startY,"time",1f,"islocal",true));
	}
}
