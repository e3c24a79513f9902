/*
 * Controls one tab button's look: Select and UnSelect swap the background and label sprites
 * between their selected and unselected names and resize each one pixel-perfect. A null sprite is
 * skipped. index is the tab number that TapButtonsController reports to its callback.
 */
using LuaInterface;
using UnityEngine;

public class TapButtonItem : MonoBehaviour 
{
    public UISprite spr_bg;
    public UISprite spr_label;
    public string str_selectBgSpriteName;
    public string str_unselectBgSpriteName;
    public string str_selectLabelSpriteName;
    public string str_unselectLabelSpriteName;
    public int index;

    // Use this for initialization
    void Start () 
    {
	}
	
	// Update is called once per frame
	void Update () 
    {
	}

    public void Select()
    {
        if (spr_bg != null)
        {
            spr_bg.spriteName = str_selectBgSpriteName;
            spr_bg.MakePixelPerfect();
        }
        if (spr_label != null)
        {
            spr_label.spriteName = str_selectLabelSpriteName;  
            spr_label.MakePixelPerfect();
        }   
    }

    public void UnSelect()
    {
        if (spr_bg != null)
        {
            spr_bg.spriteName = str_unselectBgSpriteName;
            spr_bg.MakePixelPerfect();
        }
        if (spr_label != null)
        {
            spr_label.spriteName = str_unselectLabelSpriteName;  
            spr_label.MakePixelPerfect();
        }
    }
	
}
