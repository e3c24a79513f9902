/*
 * Caches its own GameObject in selfObject during Awake; GetDisplayObject creates a named
 * GameObject with this component attached.
 */
using UnityEngine;

public class BaseDisplayObject : LGClass
{
    [HideInInspector]
    public GameObject selfObject = null;

	void Awake () 
    {
        selfObject = gameObject;
	}
	
	void Start () {
	
	}

	public static BaseDisplayObject GetDisplayObject(string name)
	{
        var displayObj = new GameObject(name);

        var selfObj = displayObj.AddComponent(typeof(BaseDisplayObject)) as BaseDisplayObject;
		return selfObj;
	}

}
