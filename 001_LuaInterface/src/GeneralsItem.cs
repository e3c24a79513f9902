/*
 * Fills one hero card from an int array and switches its background between two sprites from
 * GameBaseConfig.Generals_SelectBg.
 */
using UnityEngine;

public class GeneralsItem:LGClass {
	
	public GameObject TypeIco				;
	public GameObject FigureIco				;
	public GameObject LevelTex				;
	public GameObject AtkTex					;
	public GameObject DefenseTex				;
	public GameObject HpTex					;
	public GameObject Bg						;
	
	public GeneralsItem(){
		 
	}
	
	/// <summary>
	/// data needs at least six entries. [0] and [1] index Generals_Type and Generals_Ico for the
	/// two sprites, and [2] to [5] go into the level, attack, defense and hp labels in that order.
	/// </summary>
	public void updateData(int[] data){
		UISprite s;
		s = TypeIco.GetComponentInChildren<UISprite>();
		s.spriteName = GameBaseConfig.Generals_Type[data[0]];
		
		s = FigureIco.GetComponentInChildren<UISprite>();
		s.spriteName = GameBaseConfig.Generals_Ico[data[1]];
		
		UILabel l;
		l = LevelTex.GetComponentInChildren<UILabel>();
		l.text = data[2].ToString();
		
		l = AtkTex.GetComponentInChildren<UILabel>();
		l.text = data[3].ToString();
		
		l = DefenseTex.GetComponentInChildren<UILabel>();
		l.text = data[4].ToString();
		
		l = HpTex.GetComponentInChildren<UILabel>();
		l.text = data[5].ToString();
	}
		
	/// <summary>
	/// bgSed uses index 1 of Generals_SelectBg and bgRelSed uses index 0. GeneralsListView calls
	/// one of the two on every card after each click.
	/// </summary>
	public void bgSed(){
		UISlicedSprite s;
		s = Bg.GetComponentInChildren<UISlicedSprite>();
		s.spriteName = GameBaseConfig.Generals_SelectBg[1];
	}
	
	public void bgRelSed(){
		UISlicedSprite s;
		s = Bg.GetComponentInChildren<UISlicedSprite>();
		s.spriteName = GameBaseConfig.Generals_SelectBg[0];
	}
}
