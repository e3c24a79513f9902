/*
 * Builds a GeneralsListView from a new GeneralsData at startup, parents it here at local (-300, 1,
 * 0), and lets the close button deactivate this object.
 */
using UnityEngine;

public class GeneralsViewScript : LGClass {
	

	public GameObject GeneralsItemObj;
	public GameObject CloseButton;
	GeneralsListView _gsList;
	GeneralsData _data;
	
	public GeneralsViewScript()
	{
		
	}
	
	// Use this for initialization
	void Start () {
		
		_data = new GeneralsData(1,3);
		
		_gsList = GeneralsListView.GetGeneralsListView("GeneralsListView");
		// Vector4(1,1,300,0) means unit card scale, a 300 horizontal gap and no vertical spacing.
		_gsList.init(GeneralsItemObj,new Vector4(1,1,300,0),_data);
		_gsList.transform.parent = gameObject.transform;
		_gsList.transform.localScale = new Vector3(1,1,1);
		_gsList.transform.localPosition = new Vector3(-300,1,0);
		
		UIEventListener.Get(CloseButton).onClick = Close;
	}
	
	void Close(GameObject go){
		NGUITools.SetActive(gameObject,false);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
