/*
 * Parses a JSON charge-result string, reads its "result" code and "info" text through
 * DictionaryUnity, and logs the info text.
 */
using UnityEngine;
using System.Collections.Generic;

public class NDUOChargeResult : MonoBehaviour {

    public NDUOChargeResult()
    { }

    public void NDuoCharge(string result)
    {
        Dictionary<string, object> dic = Json.Deserialize(result) as Dictionary<string, object>;

        ChareResult cResult = (ChareResult)DictionaryUnity.GetSafeIntValue(dic, "result");
        string info = DictionaryUnity.GetSafeStringValue(dic, "info");

        Debug.Log(info);
    }


}
