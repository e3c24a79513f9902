/*
 * Attaches ThisOnClickHandler as this object's NGUI click handler on Awake.
 */
using UnityEngine;

public class CancelScript : LGClass
{
	
	void Awake ()
	{
		UIEventListener.Get(gameObject).onClick = ThisOnClickHandler;
	}
	
	private void ThisOnClickHandler(GameObject Target)
	{

	}
}
