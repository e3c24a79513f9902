/*
 * A menu item that swaps its background between two fixed sprite names and slides its icon up 25
 * units when selected, then back down when deselected.
 */
using UnityEngine;
using System.Collections.Generic;

public class PublicMenuItem1Script : PublicMenuItemScript
{
    public GameObject Bg;
    public GameObject Text;
    public GameObject Icon;
    public List<string> m_BgName = new List<string>();

    UISprite _bg;
    float _stary;

    public override void LGAwake()
    {
        // The inspector values are replaced: index 0 is the deselected background and index 1 the
        // selected one.
        m_BgName.Clear();
        m_BgName.Add("menu_bg");
        m_BgName.Add("menu_bg1");
        _bg = Bg.GetComponent<UISprite>();
        UnSed();
    }

    public void Start()
    {
    }

    public override void init()
    {
            // Records the resting icon y, captured when the base Start calls init; Sed and UnSed
            // tween relative to it.
            _stary = Icon.transform.localPosition.y;
        }

    public override void Sed()
    {
        if (Text)
        {
            NGUITools.SetActive(Text, true);
        }
        _bg.spriteName = m_BgName[1];
        iTween.MoveTo(Icon, iTween.Hash("y", _stary + 25, "time", 1f, "islocal", true));
    }

    public override void UnSed()
    {
        if (Text)
        {
            NGUITools.SetActive(Text, false);
        }
        if (_bg != null)
        {
            _bg.spriteName = m_BgName[0];
        }
        iTween.MoveTo(Icon, iTween.Hash("y", _stary, "time", 1f, "islocal", true));
    }
}
