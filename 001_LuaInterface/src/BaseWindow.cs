/*
 * Empty LGClass subclass; its constructor adds no state or behaviour.
 */
using UnityEngine;

public class BaseWindow : LGClass {

	public BaseWindow()
	{

	}
	
}
