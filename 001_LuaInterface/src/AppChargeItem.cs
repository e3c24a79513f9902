/*
 * Holds one purchase entry: a product string, and an id that is -1 until set.
 */
using UnityEngine;

public class AppChargeItem
{
    public string productString = string.Empty;
    public int id = -1;

    public AppChargeItem()
    {
         
    }
}
