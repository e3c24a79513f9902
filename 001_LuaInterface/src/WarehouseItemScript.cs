/*
 * Warehouse slot that shows one item. Setting itemData fills the slot's own dictionary through
 * DataOption.CopyOfString and calls init, which picks the icon from the atlas or a default, shows
 * the count, reads id and itemID, sets a background and an optional type marker chosen by
 * IconHelper, and hides the count for equipment. hide clears the slot to an empty background and
 * show brings the icon back using the stored itemID, while isnull tracks which state the slot is
 * in. LGAwake caches the components and starts with all of them hidden, so it must run before
 * itemData is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class WarehouseItemScript : LGClass
{
	public GameObject Icon;
	public GameObject Num;
	public GameObject NumBg;
    public UISprite sprite_Bg;
    public UISprite spr_Type;
	
	public int id;
	public int itemID;
	public PackageItem info;
	
	private UISprite _icon;
	private UISprite _numbg;
	private UILabel _num;

    private Dictionary<string, string> _itemData = new Dictionary<string, string>();

	public Dictionary<string,string> itemData
	{
		
		set
		{
			DataOption.CopyOfString(_itemData,value);
			init ();
		}
		get
		{
			return _itemData;
		}
	}
	private bool _isnull = true;

    public override void LGAwake()
	{
		_icon = Icon.GetComponent(typeof(UISprite)) as UISprite;
		_numbg = NumBg.GetComponent(typeof(UISprite)) as UISprite;
		_num = Num.GetComponent(typeof(UILabel)) as UILabel;
		NGUITools.SetActive (_icon.gameObject,false);
		NGUITools.SetActive (_numbg.gameObject,false);
		NGUITools.SetActive (_num.gameObject,false);
        NGUITools.SetActive(spr_Type.gameObject, false);
	}
	
	private void init ()
	{
        // The count objects turned on here are set again below by the equipment check.
        NGUITools.SetActive(_icon.gameObject, true);
		NGUITools.SetActive(_numbg.gameObject, true);
		NGUITools.SetActive(_num.gameObject, true);
		// The icon, num, id and itemid keys must exist, and icon, id and itemid must parse as ints
		// or int.Parse throws.
		string imgName = _itemData["icon"];

        UIAtlas.Sprite sp = _icon.atlas.GetSprite(IconHelper.GetItemIconNameByItemId(int.Parse (imgName)));
        // If the atlas has no sprite for this item, SpriteName.WareHouse_ItemDefaultIcon is used
        // instead.
        if (sp != null)
            _icon.spriteName = sp.name;
        else
            _icon.spriteName = SpriteName.WareHouse_ItemDefaultIcon;

		_icon.MakePixelPerfect ();
        _num.text = _itemData["num"];
        id = int.Parse(_itemData["id"]);
        itemID = int.Parse(_itemData["itemid"]);

        //特殊物品背景颜色区分
        sprite_Bg.spriteName = IconHelper.GetItemBgImageByItemId(itemID);

        // An empty type name from IconHelper hides the type marker; any other name becomes its
        // sprite.
        if (IconHelper.GetItemTypeByItemId(itemID) != string.Empty)
        {
            NGUITools.SetActive(spr_Type.gameObject, true);
            spr_Type.spriteName = IconHelper.GetItemTypeByItemId(itemID);
        }
        else
            NGUITools.SetActive(spr_Type.gameObject, false);

        // Equipment hides its count and count background; all other items show them.
        if (IconHelper.GetIsEquipmentByItemId(itemID))
        {
            NGUITools.SetActive(_numbg.gameObject, false);
            NGUITools.SetActive(_num.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_numbg.gameObject, true);
            NGUITools.SetActive(_num.gameObject, true);
        }

		// Marks the slot as filled; hide sets it back to true.
		_isnull=false;
	}
	
	public bool isnull
	{
		get {return _isnull;}
		set {_isnull=value;}
	}

	/// <summary>
	/// 隐藏内容
	/// </summary>
	public void hide()
	{
        // id and itemID keep their old values, which show relies on for the equipment check.
        sprite_Bg.spriteName = IconHelper.nonItemBg;
        NGUITools.SetActive(_icon.gameObject,false);
        NGUITools.SetActive(_numbg.gameObject,false);
        NGUITools.SetActive(_num.gameObject,false);
        NGUITools.SetActive(spr_Type.gameObject, false);
        _isnull = true;
	}

	/// <summary>
	/// 显示
	/// </summary>
	public void show ()
	{
		// Only the icon and the count objects are changed here; the background and type marker
		// keep what hide set.
		NGUITools.SetActive(_icon.gameObject,true);
        if (IconHelper.GetIsEquipmentByItemId(itemID))
        {
            NGUITools.SetActive(_numbg.gameObject, false);
            NGUITools.SetActive(_num.gameObject, false);
        }
        else
        {
            NGUITools.SetActive(_numbg.gameObject, true);
            NGUITools.SetActive(_num.gameObject, true);
        }
		_isnull = false;
	}
}
