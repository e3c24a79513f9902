/*
 * Holds inspector references to a soldier count label and icon, without behaviour.
 */
using UnityEngine;

public class BattleSoldierItemScript : LGClass {
	public UILabel SoldierNumber;
	public UISprite SoldierIcon;
	
}
