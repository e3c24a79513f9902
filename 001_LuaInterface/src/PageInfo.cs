/*
 * Holds four paging counters read from a server dictionary, with the key "perpage" filling
 * perPage; a null dictionary or the parameterless constructor leaves all of them 0.
 */
using System.Collections.Generic;
using Global;

public class PageInfo
{
    public int now = 0;
    public int max = 0;
    public int perPage = 0;
    public int total = 0;

    public PageInfo()
    {
    }

    public PageInfo(Dictionary<string, object> dic)
    {
        if (dic != null)
        {
            now = DictionaryUnity.GetSafeIntValue(dic, "now");
            max = DictionaryUnity.GetSafeIntValue(dic, "max");
            perPage = DictionaryUnity.GetSafeIntValue(dic, "perpage");
            total = DictionaryUnity.GetSafeIntValue(dic, "total");
        }
    }
}
