/*
 * Two data holders that are filled from a parsed key/value dictionary. SubCitiesInfo reads state,
 * process and status, and turns each entry of its "friends" list into a SubCitiesFriendInfo with
 * id, icon, name and status.
 */
using System;
using System.Collections.Generic;
public class SubCitiesInfo
	{
		public int state;
		public List<object> process;
		public List<SubCitiesFriendInfo> friendsList = new List<SubCitiesFriendInfo> ();
	    public int status;

		/// <summary>
		/// Initializes a new instance of the <see cref="SubCitiesInfo"/> class.
		/// </summary>
		public SubCitiesInfo ()
		{			
		}
		
		public SubCitiesInfo (Dictionary<string,object> dic)
		{
			state = DictionaryUnity.GetSafeIntValue (dic, "state");
			process = DictionaryUnity.GetSafeListValue (dic, "process");
	        status = DictionaryUnity.GetSafeIntValue(dic,"status");
	        
			// Each friend entry is cast with as, so an entry that is not a string-keyed dictionary
			// reaches the friend constructor as null. If the list itself is missing, friendsList
			// stays empty.
			List<object> listFriends = DictionaryUnity.GetSafeListValue (dic, "friends");
			if (listFriends != null) {
				foreach (object friend in listFriends) {
					SubCitiesFriendInfo tmpFriend = new SubCitiesFriendInfo (friend as Dictionary<string,object>);
					friendsList.Add (tmpFriend);
				}
			} else {
				friendsList.Clear ();
			}
		}
	}

public class SubCitiesFriendInfo
	{
	    public int id; //玩家ID
	    public int icon; //头像ID
	    public String name; //玩家名
	    public int status;

	    /// <summary>
	    /// The default constructor gives zero ids, zero status and an empty name.
	    /// </summary>
	    public SubCitiesFriendInfo ()
		{
			id=0;
			icon=0;
			name=string.Empty;
			status=0;
		}
		
		public SubCitiesFriendInfo (Dictionary<string,object> dic)
		{
			id = DictionaryUnity.GetSafeIntValue (dic, "id");
			icon = DictionaryUnity.GetSafeIntValue (dic, "icon");
			name = DictionaryUnity.GetSafeStringValue (dic, "name");
			status = DictionaryUnity.GetSafeIntValue (dic, "status");
	    }
}
