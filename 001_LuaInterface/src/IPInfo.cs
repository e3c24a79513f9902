/*
 * Describes one game server entry parsed from a server dictionary. The constructor copies each
 * field from its lowercase key through the safe string and int getters.
 */
using System.Collections.Generic;


public class IPInfo
{
   public string  serverIP;
   public int port;
   public string serverName;
   public int status;
   public string reason;
   public int serverID;
   public string qq;
   public int minclintversion;
   public string minclintversionstring;
    public IPInfo()
    {
         
    }
    public IPInfo(Dictionary<string, object> dic)
    {
        serverIP = DictionaryUnity.GetSafeStringValue(dic, "serverip");
        port = DictionaryUnity.GetSafeIntValue(dic,"port");
        serverName  = DictionaryUnity.GetSafeStringValue(dic,"servername");
        status = DictionaryUnity.GetSafeIntValue(dic, "status");
        reason = DictionaryUnity.GetSafeStringValue(dic, "reason");
        serverID = DictionaryUnity.GetSafeIntValue(dic, "serverid");
        qq = DictionaryUnity.GetSafeStringValue(dic, "qq");
        minclintversion = DictionaryUnity.GetSafeIntValue(dic, "minclintversion");
        minclintversionstring = DictionaryUnity.GetSafeStringValue(dic, "minclintversionstring");
        // Only an empty string is replaced by "1.0"; a null value is left unchanged.
        if (minclintversionstring == string.Empty)
        {
            minclintversionstring = "1.0";
        }
    }
}
