/*
 * Keeps named popups parented under a given object, plus one shared 960 by 600 BoxCollider
 * reconfigured for each newly added popup. Removing a popup only deactivates it, so its name stays
 * registered.
 */
using UnityEngine;
using System.Collections;

public class PopUpManager
{
	static private BoxCollider _mask;
	
	static private Hashtable _windowList = new Hashtable();
	
	static public void addPopUp(string name, GameObject p, GameObject obj)
	{
		if(!_windowList.Contains(name))
		{
			obj.transform.parent = p.transform;
			Transform t=obj.transform;
			t.parent = p.transform;
			t.localPosition = new Vector3(1, 1, -1);
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			_windowList.Add(name, obj);
			if(_mask == null)
			{
				_mask = (BoxCollider)obj.gameObject.AddComponent("BoxCollider");
			}
			_mask.size = new Vector3(960, 600, 1);
			// The center is the negated popup position, so with the position (1,1,-1) set above it
			// becomes (-1,-1,1).
			_mask.center = new Vector3(obj.transform.localPosition.x * -1, obj.transform.localPosition.y * -1, 1);
		}
		else
		{
			// For an already registered name, the passed object is only reactivated: it is not
			// reparented or stored.
			obj.gameObject.SetActiveRecursively(true);
		}
	}
	
	static public void removePopUp(string name)
	{
		if(_windowList.Contains(name))
		{
			GameObject go = (GameObject) _windowList[name];
			go.gameObject.SetActiveRecursively(false);
		}
	}
}
