/*
 * A menu item whose selection only switches its background between the first two m_BgName entries
 * set in the inspector; init at Start leaves it deselected.
 */
using UnityEngine;
using System.Collections.Generic;

public class PublicMenuItem2Script : PublicMenuItemScript
{
    public GameObject Bg;
    public List<string> m_BgName;

    UISprite _bg;
	
	
	
	
    public override void LGAwake()
    {	
		base.LGAwake();
        _bg = Bg.GetComponent<UISprite>();
    }

    public override void init()
    {	
        UnSed();        
    }

    public override void Sed()
    {
        _bg.spriteName = m_BgName[1];

    }

    public override void UnSed()
    {	
        _bg.spriteName = m_BgName[0];
		
    }

}
