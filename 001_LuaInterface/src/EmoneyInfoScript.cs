/*
 * Holds one purchasable currency pack: its quantity, its price before and after discount, a
 * discount value and a product identifier. The dictionary constructor fills every field from a
 * server message through DictionaryUnity's safe getters, reading the keys number, rmbprice,
 * rebateprice, rebate and productId. The public setters let callers change any field afterwards.
 */
using System.Collections.Generic;
using UnityEngine;

public class EmoneyInfoScript {
    private int number;     //number
    private int rmbPrice;   //before discounting
    private int rebatePrice;//after discounting
    private int rebate;     //0或者100表示没有折扣。discounting
    private string productIdentify; //order identity 

    public EmoneyInfoScript() { }
    public EmoneyInfoScript(Dictionary<string,object> msg)
    {
        Number = DictionaryUnity.GetSafeIntValue(msg,"number");
        RmbPrice = DictionaryUnity.GetSafeIntValue(msg, "rmbprice");
        RebatePrice = DictionaryUnity.GetSafeIntValue(msg, "rebateprice");
        rebate = DictionaryUnity.GetSafeIntValue(msg, "rebate");
        productIdentify = DictionaryUnity.GetSafeStringValue(msg, "productId");
    }

    //quantity
    public int Number { get { return number; } set { number = value; } }
    //before discounting
    public int RmbPrice { get { return rmbPrice; } set { rmbPrice = value; } }
    //after discounting
    public int RebatePrice { get { return rebatePrice; } set { rebatePrice = value; } }
    //0 or 100 represent no discounting
    public int Rebate { get { return rebate; } set { rebate = value; } }
    //order identity
    public string ProductIdentify { get { return productIdentify; } set { productIdentify = value; } }
}
