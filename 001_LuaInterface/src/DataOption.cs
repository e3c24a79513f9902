/*
 * Copies every entry of the second string dictionary into the first. Values under keys already in
 * the first are overwritten, and its other keys are kept; CopyOfString and DictionaryToModel do
 * the same.
 */
using System.Collections.Generic;
using LitJson;

public class DataOption
{
    //赋值字典
    public static void CopyOfString(Dictionary<string, string> d1, Dictionary<string, string> d2)
    {
        foreach (KeyValuePair<string, string> d in d2)
        {
            d1[d.Key] = d2[d.Key];
        }
    }

    public static void ModelToDictionary<T>(T model)
    {
    }
    public static void DictionaryToModel(Dictionary<string, string> d1, Dictionary<string, string> d2)
    {
        //赋值字典
        foreach (KeyValuePair<string, string> d in d2)
        {
            d1[d.Key] = d2[d.Key];
        }
    }

    public static void JsonToDictionary()
    {
        
    }
}
