//文件描述：每日任务奖励前端数据结构
using UnityEngine;
using System.Collections.Generic;

public class RewardItem:LGClass
{
	public UISprite spr_Icon;
	public UISprite spr_Bg;
	
	//道具类信息
	public int itemID;
	public string itemName;
	public string itemDescription;
	
	//装备类信息
	public int equipmentID;
	public string equipmentName;
	public List<object>effectBase;
	public List<object>effects;
	
	//icon集合
	public UIAtlas itemAtlas;
	public UIAtlas soliderAtlas;
	
	/// <summary>
	/// Chosen in init from the "type" field: 0 equipment, 1 soldier, 2 item.
	/// </summary>
	public enum ItemType
	{
		Equip,
		Solider,
		Item
	}
	
	public ItemType type;
	
	//兵种信息
	public string soldierDepict;
	public string soldierName;
	public int soldierNum;
	
	/// <summary>
	/// Only the fields of the chosen kind are filled; the other kinds' fields keep earlier values,
	/// and an unknown type changes nothing.
	/// </summary>
	public void init (Dictionary<string, object> dic)
	{
		int dicType = DictionaryUnity.GetSafeIntValue (dic, "type");
		switch (dicType) {
		case 0:
			type = ItemType.Equip;
			equipmentID = DictionaryUnity.GetSafeIntValue (dic, "equipmentid");
			equipmentName = DictionaryUnity.GetSafeStringValue (dic, "equipmentname");
			effectBase = DictionaryUnity.GetSafeListValue (dic, "effectbase");
			effects = DictionaryUnity.GetSafeListValue (dic, "effects");
			// Equipment also uses the item atlas; only the soldier kind switches to soliderAtlas.
			spr_Icon.atlas = itemAtlas;
			break;
		case 1:
			type = ItemType.Solider;
			spr_Icon.atlas = soliderAtlas;
			soldierDepict=DictionaryUnity.GetSafeStringValue(dic,"soldierdepict");
			soldierName=DictionaryUnity.GetSafeStringValue(dic,"soldiername");
			soldierNum=DictionaryUnity.GetSafeIntValue(dic,"soldiernum");
			// The sprite name comes from the soldier type times 100 plus 1; for example, type 3
			// gives "301".
			int iSoliderType=DictionaryUnity.GetSafeIntValue(dic,"soldiertype")*100+1;
			spr_Icon.spriteName=iSoliderType.ToString();
			spr_Icon.MakePixelPerfect();
			break;
		case 2:
			type = ItemType.Item;
			itemID = DictionaryUnity.GetSafeIntValue (dic, "itemid");
			itemName = DictionaryUnity.GetSafeStringValue (dic, "itemname");
			itemDescription = DictionaryUnity.GetSafeStringValue (dic, "itemdescription");
			spr_Icon.atlas = itemAtlas;
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Looks up the icon name for ID in whichever atlas init set. When that atlas lacks the sprite,
	/// the icon keeps its current sprite, but the background is set either way.
	/// </summary>
	public void SetBg(int ID)
	{
		UIAtlas.Sprite tempAtlas = spr_Icon.atlas.GetSprite (IconHelper.GetItemIconNameByItemId (ID));
		if (tempAtlas != null) {
			spr_Icon.spriteName = tempAtlas.name;
			spr_Icon.MakePixelPerfect ();
		}
		spr_Bg.spriteName = IconHelper.GetItemBgImageByItemId (ID);
	}
}
