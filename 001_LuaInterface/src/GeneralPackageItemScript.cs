/*
 * Draws one item slot, used both for equipped slots and for bag grid cells, and holds its
 * PackageItem for click handlers to read through GetData. SetData sets the icon, background and
 * type marker from the item id, and ClearData returns the slot to the placeholder look.
 */
using UnityEngine;

public class GeneralPackageItemScript : LGClass {
	#region
	public UISprite spr_Icon;
	public UISprite spr_ItemBG;
	public UISprite spr_ItemType;
	public GameObject go_ItemNumber;
	public UILabel lab_Num;
	public string str_NormalBG = "Icon_Lock";
	#endregion
	
	#region
	private PackageItem m_Item;
	#endregion
	
	#region score method
		
	/// <summary>
	/// Sets the data.装备数据，将装备标志图和装备类型标志图赋给 gpi
	/// </summary>
	/// <param name='item'>
	/// Item.
	/// </param>
	public void SetData(PackageItem item)
	{
		m_Item = item;
		
		if (lab_Num != null){
			lab_Num.text = item.num.ToString();
		}
		if (go_ItemNumber != null){
			// Shows the count badge only for more than one item; lab_Num and go_ItemNumber are
			// optional.
			if (item.num > 1){
				NGUITools.SetActive(go_ItemNumber, true);
			}
			else{
				NGUITools.SetActive(go_ItemNumber, false);
			}
		}
		
		spr_Icon.spriteName = IconHelper.GetItemIconNameByItemId(item.itemid);
		spr_Icon.MakePixelPerfect();
		spr_ItemBG.spriteName = IconHelper.GetItemBgImageByItemId(item.itemid);
		// An empty type name hides the type marker.
		if(IconHelper.GetItemTypeByItemId(item.itemid) != string.Empty)
		{
			spr_ItemType.spriteName = IconHelper.GetItemTypeByItemId(item.itemid);
			NGUITools.SetActive(spr_ItemType.gameObject, true);
		}else
		{
			NGUITools.SetActive(spr_ItemType.gameObject, false);
		}
	}

	public void ClearData()
	{
		// With the item cleared, GetData returns null, which the click handlers treat as an empty
		// slot.
		m_Item = null;
		spr_Icon.spriteName = str_NormalBG;
		spr_Icon.MakePixelPerfect();
		NGUITools.SetActive(spr_ItemType.gameObject, false);
		if (go_ItemNumber != null){
			NGUITools.SetActive(go_ItemNumber, false);
		}
		spr_ItemBG.spriteName=IconHelper.nonItemBg;
	}
	
	public PackageItem GetData()
	{
		return m_Item;
	}
	#endregion
}
