/*
 * Holds one option-menu button: its icon sprite, the OptionButtonType it triggers and a clickable
 * flag whose property setter tints the icon white or gray.
 */
using UnityEngine;

public class AT_Option_Item_Script : LGClass {
	
	public UISprite _icon;
	
	private OptionButtonType _type;
	
	private bool m_bAbleClick;
	
	// Use this for initialization
	void Awake () {
	
	}
	
	public void upDateIconAndName (string icon , string name)
	{
		if(_icon != null){
			// An empty icon name hides the whole button rather than clearing the sprite.
			if(icon != string.Empty){
				_icon.spriteName = icon;
				_icon.MakePixelPerfect();
			}else{
				// set as inactive when disable
				NGUITools.SetActive(gameObject, false);	
			}
			// This sets the field directly, so the icon tint is not changed here; only BAbleClick
			// recolours it.
			m_bAbleClick = true;
		}	
	}
	
	public string icon {
		get{
			return _icon.spriteName;
		}
		set{
			_icon.spriteName = value;
		}
	}
	
	
	public OptionButtonType type {
		get{
			return _type;
		}
		set{
			_type = value;
		}
	}
	
	public bool BAbleClick
	{
		get
		{
			return m_bAbleClick;
		}
		set
		{
			m_bAbleClick = value;
			if (m_bAbleClick) {
				_icon.color = Color.white;
			}else {				
				_icon.color = Color.gray;
			}
		}
	}
}
