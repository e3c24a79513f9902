/*
 * Requests the device location only for accounts not yet recorded in the persistent file
 * LBSInfo.txt. GetUserLocation loads that file into the static m_lbsInfo and returns early when
 * the current account ID is a key. Otherwise it sets the callback and asks LocationHelper for a
 * location. When that succeeds with a non-empty place name, the callback marks the account "1",
 * rewrites the whole file from m_lbsInfo, and sends the longitude, latitude and address with
 * message code 115.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using BridaFen.CommonEvent;
public class LocationResultDeal
{
    /// <summary>
    /// m_lbsInfo = LBS信息,从文件读取
    /// </summary>
    public static Dictionary<string, string> m_lbsInfo = null;
    /// <summary>
    /// 得到用户的地理位置信息
    /// </summary>
    public static void GetUserLocation()
    {
        string filepath = Application.persistentDataPath + "/LBSInfo.txt";
        Debug.Log(filepath);
        Dictionary<string, string> lbs = new Dictionary<string, string>();
        if (File.Exists(filepath))
        {
             byte[] filecontent = TxtHelper.ReadFile(filepath);
             ByteReader readfile = new ByteReader(filecontent);
             lbs = readfile.ReadDictionary();
             // m_lbsInfo is only set when the file exists; the callback creates it otherwise.
             m_lbsInfo = lbs;
            if (lbs.ContainsKey(CommonData.User.accountID.ToString()) == true)
                return;
        }
        LocationHelper locaHelper = LocationHelper.GetInstance();
        locaHelper.OnLocationResult = LoginMainViewScript_OnLocationResult;
        locaHelper.GetLocation();
    }
    /// <summary>
    /// 回调函数
    /// </summary>
    /// <param name="resultState"></param>
    /// <param name="location"></param>
    public static void LoginMainViewScript_OnLocationResult(LocationResultState resultState, DNLocationInfo location)
    {
        if (resultState == LocationResultState.LocationSuccess)
        {
            // A failure or an empty place name leaves the file unchanged, so the next
            // GetUserLocation call asks for the location again.
            if (location.locationName != string.Empty) 
            {
                if (m_lbsInfo == null)
                {
                    m_lbsInfo = new Dictionary<string, string>();
                }
                m_lbsInfo[CommonData.User.accountID.ToString()] = "1";
                string content = string.Empty;
                foreach(var lbsinfo in m_lbsInfo)
                {
                    // Rebuilds the file as one "key = value" line per account.
                    content += lbsinfo.Key+" = "+lbsinfo.Value+"\n";
                }
                TxtHelper.PersistentDataFile(content,"LBSInfo.txt");

                Dictionary<string,object> data = new Dictionary<string,object>();
                List<float> lbs = new List<float>();
                lbs.Add(location.longitude);
                lbs.Add(location.latitude);
                data["lbs"] = lbs;
                data["address"] = location.locationName;
                SocketManager.GetInstance().SendData(115, data, "LocationResultDeal");
            }
        }
        else
        {
            MyDebug.Log(resultState.ToString());
        }
    }

}
