/*
 * One prize slot in a lottery view. Init copies type, id and count from a PrizeItemInfo, shows the
 * count and chooses the icon atlas and sprite by type; Reset turns the slot back into a locked
 * placeholder with no count.
 */
using UnityEngine;

public class LotteryItem : DNWindow
{
    public UISprite spr_Icon;
    public UILabel lab_Num;

    /// <summary>
    /// These values match the integer type field that PrizeItemInfo casts straight into this enum.
    /// </summary>
    public enum ItemType 
    {
        Gold = 1,
        Food = 2,
        Item = 3,
        Equip = 4,
        Money = 5,
        Solider= 6,
        Hero  = 7,
    }

    /// <summary>
    /// Starts at 0, which matches no named member, until Init assigns it.
    /// </summary>
    public ItemType type = new ItemType();
    public int itemid = new int();
    public int number = new int();

    public void Init(PrizeItemInfo itemInfo, UIAtlas itemAtlas, UIAtlas soliderAtlas)
    {
        type = itemInfo.type;
        itemid = itemInfo.itemid;
        number = itemInfo.number;

        lab_Num.text = number.ToString();
        // Gold, Food and Money use fixed sprite names, Item, Equip and Hero are looked up by
        // itemid, and only Solider switches to soliderAtlas; a type outside 1 to 7 keeps the
        // previous atlas and sprite.
        switch (type)
        {
            case ItemType.Gold:
                spr_Icon.atlas = itemAtlas;
                spr_Icon.spriteName = "gold";
                break;
            case ItemType.Food:
                spr_Icon.atlas = itemAtlas;
                spr_Icon.spriteName = "food";
                break;
            case ItemType.Item:
                spr_Icon.atlas = itemAtlas;
                spr_Icon.spriteName = IconHelper.GetItemIconNameByItemId(itemid);
                break;
            case ItemType.Equip:
                spr_Icon.atlas = itemAtlas;
                spr_Icon.spriteName = IconHelper.GetItemIconNameByItemId(itemid);
                break;
            case ItemType.Money:
                spr_Icon.atlas = itemAtlas;
                spr_Icon.spriteName = "ingots";
                break;
            case ItemType.Solider:
                spr_Icon.atlas = soliderAtlas;
                spr_Icon.spriteName = IconHelper.GetLotterySoldierIconByID(itemid);
                break;
            case ItemType.Hero:
                spr_Icon.atlas = itemAtlas;
                spr_Icon.spriteName = IconHelper.GetItemIconNameByItemId(itemid);
                break;
        }

        // Resizes the sprite to the native size of whichever icon was chosen, so different icons
        // are not stretched to one size.
        spr_Icon.MakePixelPerfect();
    }

    public void Reset(UIAtlas itemAtlas)
    {
        spr_Icon.atlas = itemAtlas;
        spr_Icon.spriteName = "Icon_Lock";
        spr_Icon.MakePixelPerfect();

        // The count is cleared so the locked icon shows alone.
        lab_Num.text = string.Empty;
    }
}
