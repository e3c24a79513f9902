/*
 * Lazily created singleton that declares name-keyed dictionaries for wait times in seconds and
 * OnCompleteHandler callbacks. The shown Add and Update leave both dictionaries unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class TimerManager : LGClass
{
	public class TimerOnCompleteHandler
	{
		public OnCompleteHandler BackFuntion;
		public TimerOnCompleteHandler ( OnCompleteHandler completeHandler )
		{
			
		}
	}
	public delegate void OnCompleteHandler ();
	
	
	Dictionary< string,int >test;
	//second
	Dictionary< string, int> _wait=new Dictionary<string, int>();
	Dictionary<string,OnCompleteHandler> _complete=new Dictionary<string, OnCompleteHandler>();

	static TimerManager _instance;
	
	static public TimerManager GetInstance()
	{
		if(_instance==null)
		{
			_instance=new TimerManager();
		}
		return _instance;
	}
	
	public void Add(string name,int time,OnCompleteHandler complete)
	{
	}
	
	
	void Update()
	{
		
	}

}
