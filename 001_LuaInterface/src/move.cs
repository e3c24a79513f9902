/*
 * Each click on the button toggles a list between a half-width state shifted left and its full
 * size.
 */
using UnityEngine;

public class move : LGClass {

	public GameObject Btn;
	public GameObject List;
	private bool temp=true;
	// Use this for initialization
	void Start () {
		UIEventListener.Get (Btn).onClick = btnOnClickHandler;
	}

	private void btnOnClickHandler(GameObject target)
	{
		// temp is true while the list is at full size; each branch tweens and then flips it.
		if(temp){
			iTween.MoveTo(List, iTween.Hash("x", -1.5f,"time",1.5f));
			iTween.ScaleTo(List, new Vector3(0.5f,1f,1f), 2f);
			temp=false;
		}else{
			iTween.MoveTo(List, iTween.Hash("x", -0.1f,"time",1.5f));
			iTween.ScaleTo(List, new Vector3(1,1,1), 2f);
			temp=true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
