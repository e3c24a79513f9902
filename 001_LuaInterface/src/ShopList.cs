/*
 * Holds one page of goods for a shop tab: the constructor reads the now, max, perpage and total
 * fields from the page dictionary and keeps a reference to the given goods list.
 */
using System.Collections.Generic;


public class ShopList
{
    public int tabID;

    public int now;
    public int max;
    public int perPage;
    public int total;

    public List<object> goodsList;

    public ShopList()
    { 
        
    }

    public ShopList(int tabID, Dictionary<string, object> pageInfoDic, List<object> goodsList)
    {
        this.tabID = tabID;
        this.now = DictionaryUnity.GetSafeIntValue(pageInfoDic, "now");
        this.max = DictionaryUnity.GetSafeIntValue(pageInfoDic, "max");
        this.perPage = DictionaryUnity.GetSafeIntValue(pageInfoDic, "perpage");
        this.total = DictionaryUnity.GetSafeIntValue(pageInfoDic, "total");
        this.goodsList = goodsList;
    }

}
