/*
 * Fills a speed-up item slot from a data dictionary: UpdateData stores the ids, count, price and
 * money type in public fields for callers to read, then shows the name looked up by itemid, the
 * count and an icon whose sprite name is the itemid as text.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickenItemScript : LGClass
{
	public UILabel Name;
	public UILabel Num;
	public UISprite Icon;//图标
	
	private int _id;
	public int id;
	public int itemid;
	public int num;
	//加速
	public int goodsID;
	public int price;
	public int moneyType;
	public string itemName;
	
	public void UpdateData(Dictionary<string,object> data)
	{
		id = DictionaryUnity.GetSafeIntValue(data,"id");
		itemid = DictionaryUnity.GetSafeIntValue(data,"itemid");
		num = DictionaryUnity.GetSafeIntValue(data,"num");
		goodsID = DictionaryUnity.GetSafeIntValue(data,"goodsid");
		price = DictionaryUnity.GetSafeIntValue(data,"price");
		moneyType = DictionaryUnity.GetSafeIntValue(data,"moneytype");
		
		// itemName keeps the looked-up name so callers can read it without going through the
		// label.
		Name.text = PackageItem.GetNameByItemID(itemid);
		itemName = Name.text;
		Num.text = DictionaryUnity.GetSafeIntValue(data,"num").ToString();
		Icon.spriteName = itemid.ToString();
        Icon.MakePixelPerfect();
	}
}
