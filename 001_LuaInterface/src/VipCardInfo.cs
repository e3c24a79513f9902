/*
 * Data for one purchasable VIP card, built from a server goods dictionary. id and moneyType go
 * into the buy request, and price is shown in the confirm window.
 */
using System.Collections.Generic;

public class VipCardInfo
{
	public int iconTag;
	public int id;
	public int itemID;
	public int moneyType;
	public int price;
	public VipCardInfo () 
	{
	}

	public VipCardInfo (Dictionary<string, object> dic) 
	{
		// iconTag comes from the key "idcontag".
		this.iconTag = DictionaryUnity.GetSafeIntValue(dic, "idcontag");
		this.id = DictionaryUnity.GetSafeIntValue(dic, "id");
		this.itemID = DictionaryUnity.GetSafeIntValue(dic, "itemid");
		this.moneyType = DictionaryUnity.GetSafeIntValue(dic, "moneytype");
		this.price = DictionaryUnity.GetSafeIntValue(dic, "price");
	}

}
