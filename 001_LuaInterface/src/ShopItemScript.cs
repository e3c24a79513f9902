/*
 * Represents one shop entry on screen. InitData copies the id, tag, price, money type and item id
 * from a server message and builds equipment and emoney details when the message has them. It then
 * calls SetItemView to pick the icon, background and hot badge, and shows or hides the item type
 * badge.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ShopItemScript : LGClass
{
    private int id;
    public int Id
    {
        get { return id; }
        set { id = value; }
    }
    public enum IconType
    {
        Normal,
        Hot,
        Discount,

    }
    private IconType iconTag;
    public IconType IconTag
    {
        get { return iconTag; }
        set { iconTag = value; }
    }

    private int price = 0;
    public int Price
    {
        get { return price; }
        set { price = value; }
    }
    public enum MoneyType
    {
        RMB,
        Money
    }
    private MoneyType type;
    public MoneyType Type
    {
        get { return type; }
        set { type = value; }
    }

    private int itemID;
    public int ItemID
    {
        get { return itemID; }
        set { itemID = value; }
    }
    public EquipmentInfoScript euqipmentInfo = null;
    public EmoneyInfoScript emoneyInfo = null;
    private bool isShow = false;
    public bool IsShow
    {
        get { return isShow; }
        set { isShow = value; }
    }

    /// <summary>
    /// InitData leaves this untouched, so the purchase count is set only by other callers.
    /// </summary>
    private int buyCounts = 0;
    /// <summary>
    /// 购买商品的个数
    /// </summary>
    public int BuyCounts
    {
        get { return buyCounts; }
        set { buyCounts = value; }
    }
    public UISprite Bg;
    public UISprite Hot;
    public UISprite Icon;
    public UISprite spr_type;

    /// <summary>
    /// 初始化一个对象
    /// </summary>
    /// <param name="msg">消息体</param>
    public void InitData(Dictionary<string,object>msg)
    {
        Id = DictionaryUnity.GetSafeIntValue(msg, "id"); 
        // Raw ints map onto the enums by position: icontag 0 is Normal, 1 Hot and 2 Discount;
        // moneytype 0 is RMB and 1 is Money.
        iconTag = (ShopItemScript.IconType)DictionaryUnity.GetSafeIntValue(msg, "icontag");
        Price = DictionaryUnity.GetSafeIntValue(msg, "price");
        Type = (ShopItemScript.MoneyType)DictionaryUnity.GetSafeIntValue(msg, "moneytype");
        ItemID = DictionaryUnity.GetSafeIntValue(msg, "itemid");
        
        var equipmentTemp=DictionaryUnity.GetSafeDictionaryValue(msg,"equipment");
        // Details are only replaced when present, so a message without "equipment" or "emoney"
        // keeps whatever object this item already held.
        if (equipmentTemp!=null)
        {
            euqipmentInfo = new EquipmentInfoScript(equipmentTemp);
        }
        var emoneyTemp=DictionaryUnity.GetSafeDictionaryValue(msg, "emoney");
        if (emoneyTemp!=null)
        {
            emoneyInfo = new EmoneyInfoScript(emoneyTemp);
        }
        SetItemView();

        //显示装备头标志
        string itemType = IconHelper.GetItemTypeByItemId(itemID);
        // The type badge shows only for items whose type name from IconHelper is not empty.
        if (itemType != string.Empty)
        {
            spr_type.spriteName = itemType;
            NGUITools.SetActive(spr_type.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(spr_type.gameObject, false);
        }
    }

    public void SetItemView()
    {
        // When the atlas lacks the item's icon, the default shop icon is used instead.
        var sprite = Icon.atlas.GetSprite(IconHelper.GetItemIconNameByItemId(ItemID));
        if (sprite != null)
        {
            Icon.spriteName = sprite.name;
            
        }
        else
        {
            Icon.spriteName = SpriteName.Shop_ItemDefaultIcon;
        }
        Icon.MakePixelPerfect();


        //设置物品的背景效果，紫色，蓝色，绿色，白色
        Bg.spriteName = IconHelper.GetItemBgImageByItemId(itemID);

        // Only Hot shows the badge; Normal and Discount hide it, and a tag outside these three
        // leaves it as it was.
        switch (IconTag)
        {
            case IconType.Normal:
                NGUITools.SetActive(Hot.gameObject, false);
                break;
            case IconType.Hot:
                Hot.spriteName = SpriteName.Shop_HotIcon;
                NGUITools.SetActive(Hot.gameObject, true);
                break;
            case IconType.Discount:
                NGUITools.SetActive(Hot.gameObject, false);
                break;
        }
    }

}
