/*
 * Hides its own GameObject when Cancel is clicked, with the handler wired in Awake.
 */
using UnityEngine;

public class BattleReportViewScript : LGClass {
	public GameObject Cancel;

	void Awake () {
		UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
	}

	void CancelOnClickHandler (GameObject target){
		NGUITools.SetActive(this.gameObject,false);
	}

	void Update () {
	
	}
}
