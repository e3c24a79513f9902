/*
 * Top bar entry that sets its label text and icon sprite, fetching each component on first use and
 * reusing it afterwards.
 */
using UnityEngine;

public class MainTopMenuItem : LGClass
{

	public GameObject Ico;
	public GameObject Value;

	private UILabel ulabel;
	private UISprite usprite;
	
	public void upDateValue(string value)
	{
		if(ulabel==null)
		{
            ulabel = Value.GetComponent(typeof(UILabel)) as UILabel;
		}
		ulabel.text = value;
	}

	public void upDateIocn(string name)
	{
		if(usprite==null)
		{
			usprite = Ico.GetComponent(typeof(UISprite)) as UISprite;
		}
		usprite.spriteName = name;
	}
}
