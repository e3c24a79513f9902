/*
 * Friend list entry that stores a player name and shows it either plainly or wrapped in a colour
 * tag.
 */
using UnityEngine;


public class ChatFriendItemScript  : LGClass
	{
	public UILabel name ;
	
	private string _name ;
	public void UpdateData( string txt ,bool isc)
		{
		if(isc == true) 
			{
			// When isc is true, the stored name is shown in NGUI colour markup and txt is ignored.
			name.text = "[0011F5]" + _name  + "[-]";
			return ;
			}
		// An empty txt keeps the previous name.
		if(txt != string.Empty)
			_name = txt;
		if(name != null)
			name.text = _name ;
		}

	public string PlayerName
		{
		get{ return _name; }
		}
	}
