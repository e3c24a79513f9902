/*
 * Reward popup for an opened box. init shows each reward row with a × count only when its amount
 * or item id is nonzero and hides the others. The button removes the box from the terrain, reloads
 * base manor info and closes the popup.
 */
using UnityEngine;

public class TreasureView : DNWindow {

	public UILabel lab_Money;
	public UILabel lab_Food;
	public UILabel lab_Gold;
	public UILabel lab_Item;
	public GameObject go_Button;
	public GameObject go_Money;
	public GameObject go_Food;
	public GameObject go_Gold;
	public GameObject go_Item;

	void Start(){
		UIEventListener.Get (go_Button).onClick = ButtonOnClickHandler;
	}
	
	private void ButtonOnClickHandler(GameObject target){
		TerrainController.GetInstance ().DestroyBox ();
		SceneGameController.GetInstance ().GetBaseManiorInfo ();
	 
		Show (false);
	}
	
	public void init(int money,int food , int gold , int itemid,int itemnum){
		// A zero amount hides that row entirely, so its old text never shows.
		if (money == 0) {
			NGUITools.SetActive (go_Money, false);
		} else {
			NGUITools.SetActive (go_Money, true);
			lab_Money.text = "×"+money.ToString ();
		}
	
		if (food == 0) {
			NGUITools.SetActive (go_Food, false);
		} else {
			NGUITools.SetActive (go_Food, true);
			lab_Food.text = "×"+food.ToString ();
		}
		if (gold == 0) {
			NGUITools.SetActive(go_Gold, false);
		} else {
			NGUITools.SetActive(go_Gold, true);
			lab_Gold.text = "×"+gold.ToString ();
		}
		if (itemid == 0) {
			NGUITools.SetActive (go_Item, false);
		} else {
			NGUITools.SetActive(go_Item, true);
			// The icon is the first UISprite under go_Item; if none is found, only the count is
			// updated.
			UISprite item = go_Item.GetComponentInChildren<UISprite>();
			if(item != null){
              	item.spriteName = IconHelper.GetItemIconNameByItemId(itemid);
			}
			lab_Item.text = "×"+itemnum.ToString ();
		}
	}
}
