/*
 * One city row that shows a manor's name, level, food and gold, and keeps the manor in
 * m_manorInfo.
 */
using UnityEngine;

public class TroopCityItemScript : MonoBehaviour {

	public UILabel lab_Name;
	public UILabel lab_Level;
	public UILabel lab_Hero;
	public UILabel lab_Gold;
	public UILabel lab_Food;
	public UILabel lab_Soldier;
	public GameObject go_btnResource;
	public GameObject go_btnSoldier;

	private Manors m_manorInfo;

	// Use this for initialization
	void Start () {
	
	}

	public void SetData(Manors manor){
		m_manorInfo = manor;
		lab_Name.text = manor.name;
		// The level is shown as a localized prefix followed by the number.
		lab_Level.text = LanguageManager.GetInstance().Get(2000360)+manor.lev;
		lab_Food.text = manor.food.ToString ();
		lab_Gold.text = manor.gold.ToString ();
	}
}
