/*
 * Holds a player's summary read from the playerid, name, manorid, lev and pic keys of a server
 * dictionary; with a null dictionary or the parameterless constructor the ints stay 0 and name
 * stays null.
 */
using System.Collections.Generic;
using Global;

public class PlayerInfo
{
    public int playerID = 0;
    public string name;
    public int manorid = 0;
    public int lev = 0;
    public int pic = 0;

    public PlayerInfo()
    {
    }

    public PlayerInfo(Dictionary<string, object> dic)
    {
        if (dic != null)
        {
            playerID = DictionaryUnity.GetSafeIntValue(dic, "playerid");
            name = DictionaryUnity.GetSafeStringValue(dic, "name");
            manorid = DictionaryUnity.GetSafeIntValue(dic, "manorid");
            lev = DictionaryUnity.GetSafeIntValue(dic, "lev");
            pic = DictionaryUnity.GetSafeIntValue(dic, "pic");
        }
    }
}
