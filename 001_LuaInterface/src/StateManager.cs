/*
 * Lazily created singleton mapping each StateType to a bool flag. A state never set reads as
 * false, and setState adds the key on first use and overwrites it afterwards.
 */
using UnityEngine;
using System.Collections;


public class StateManager 
{
	static private StateManager _instance;
	
	private Hashtable _stateTable = new Hashtable();
	
	static public StateManager GetInstance()
	{
		if(_instance == null)
		{
			_instance = new StateManager();
		}
		return _instance;
	}
	
	public bool getState(StateType name)
	{
		if(_stateTable.Contains((object)name))
		{
			return (bool)_stateTable[(object)name];
		}
		
		return false;
	}
	
	public void setState(StateType name, bool value)
	{
		if(_stateTable.Contains((object)name))
		{
			_stateTable[(object)name] = value;
		}
		else
		{
			_stateTable.Add((object)name, value);
		}
	}
}//end StateManager class
