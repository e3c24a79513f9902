using UnityEngine;

/// <summary>
/// Holds two flags and debug stubs.
/// </summary>
public class MenuItemBase : LGClass 
{
	
	private bool _isTwinkle = true;

	private bool _isAmp = true;                      

	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update() 
	{


	}

	void amp()
	{
		Debug.Log("amp");
	}
        
     void nar()
	{
		Debug.Log("nar");
	}

}
