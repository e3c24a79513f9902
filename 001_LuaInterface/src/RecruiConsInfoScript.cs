/*
 * Shows a time string in a label, fetching the label in Start or on the first UpDateTime call if
 * that comes earlier.
 */
using UnityEngine;

public class RecruiConsInfoScript : LGClass
{

	public GameObject Time;
	private UILabel _timeLabel;
	
	void Start ()
	{	
		_timeLabel = Time.GetComponent(typeof(UILabel)) as UILabel;
	}
	
	public void UpDateTime(string value)
	{
		if(_timeLabel ==null)
		{
			_timeLabel = Time.GetComponent(typeof(UILabel)) as UILabel;
		}
		_timeLabel.text = value;
	}

}
