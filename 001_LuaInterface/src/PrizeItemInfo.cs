/*
 * Holds one lottery prize as read from a server dictionary and builds a display string for it. The
 * constructor reads the integer fields and the equipment dictionary, then composes description
 * from localized text wrapped in NGUI colour tags, choosing colour and text by prize type.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizeItemInfo
{
    public LotteryItem.ItemType type;
    public int itemid;
    public int number;
    public int notice;
    public string description;

    public Dictionary<string, object> dic_Equipment;

    /// <summary>
    /// Leaves every field at its default, description included.
    /// </summary>
    public PrizeItemInfo()
    {
    }

    public PrizeItemInfo(Dictionary<string, object> dic)
    {
        // The integer is cast without a range check; a value outside 1 to 7 falls through the
        // switch and leaves description null.
        type = (LotteryItem.ItemType)DictionaryUnity.GetSafeIntValue(dic, "type");
        itemid = DictionaryUnity.GetSafeIntValue(dic, "itemid");
        number = DictionaryUnity.GetSafeIntValue(dic, "number");
        notice = DictionaryUnity.GetSafeIntValue(dic, "notice");

        dic_Equipment = DictionaryUnity.GetSafeDictionaryValue(dic, "equipment");
        switch (type)
        {
            case LotteryItem.ItemType.Gold:
                // [RRGGBB] starts an NGUI colour and [-] ends it; here the number is appended
                // after the localized text.
                description = "[FFC800]" + LanguageManager.GetInstance().Get(1000170) + number + "[-]";
                break;
            case LotteryItem.ItemType.Food:
                description = "[FFC800]" + string.Format(LanguageManager.GetInstance().Get(643113), number) + "[-]";
                break;
            case LotteryItem.ItemType.Item:
                description = IconHelper.GetItemRGBHexByItemId(itemid) + PackageItem.GetNameByItemID(itemid) + "[-]";
                break;
            case LotteryItem.ItemType.Equip:
                description = IconHelper.GetItemRGBHexByItemId(itemid) + PackageItem.GetNameByItemID(itemid) +"[-]";
                break;
            case LotteryItem.ItemType.Money:
                description = "[FF0100]" + LanguageManager.GetInstance().Get(1000166) + number + "[-]";
                break;
            case LotteryItem.ItemType.Solider:
                // The soldier icon name is parsed as an id, mapped to a name, and that name is
                // parsed as a language key; each int.Parse throws if its string is not numeric.
                description = "[E57747]" + LanguageManager.GetInstance().Get(int.Parse(IconHelper.GetSoliderNameByID(int.Parse(IconHelper.GetLotterySoldierIconByID(itemid))))) + "[-]";
                break;
            case LotteryItem.ItemType.Hero:
                // lv is the hundreds digit of itemid: for 12345, 123 - 12 * 10 gives 3.
                int lv = itemid / 100 - itemid / 1000 * 10;
                description = IconHelper.GetItemRGBHexByItemId(itemid) + string.Format(LanguageManager.GetInstance().Get(1000371), lv) + "[-]";
                break;
        }
    }
}
