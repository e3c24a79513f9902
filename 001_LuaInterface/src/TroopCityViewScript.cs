/*
 * Fills the city rows from CommonData.ManorsList, skipping its first entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class TroopCityViewScript : MonoBehaviour {
	
	public List<TroopCityItemScript> tci_CityItems;


	// Use this for initialization
	void Start () {
	
	}

	public void init(){
 
		for (int i=0; i<tci_CityItems.Count; i++) {
 
			// Row i shows manor i+1, so with 4 manors rows 0 to 2 show and the rest hide.
			if(i<CommonData.ManorsList.Count-1){
				NGUITools.SetActive(tci_CityItems[i].gameObject,true);
				tci_CityItems[i].SetData(CommonData.ManorsList[i+1]);
			
			}else{
				NGUITools.SetActive(tci_CityItems[i].gameObject,false);
			}
		}
	}
}
