/*
 * Gets the device's GPS coordinates from Unity's location service, then turns them into a readable
 * address with a reverse-geocoding web request. Callers get the shared component with GetInstance,
 * assign OnLocationResult, and then call GetLocation. One coroutine polls the service and, once it
 * has a fix, hands off to a second coroutine that queries the geocoder. Both coroutines fill the
 * same m_currentLocationInfo object and report through the delegate, so the caller receives a
 * state together with that object.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// ServiceDisable is pinned to 1, so the later members follow as 2, 3 and 4.
/// </summary>
public enum LocationResultState { ServiceDisable = 1, LocationTimeOut, LocationFailed, LocationSuccess };

public class LocationHelper : MonoBehaviour
{
    /// <summary>
    /// Created lazily and kept on a GameObject named "_Helper", which anything else using that name
    /// also shares.
    /// </summary>
    private static LocationHelper m_instance = null;
    public delegate void LocationResult(LocationResultState resultState, DNLocationInfo location);
    public LocationResult OnLocationResult = null;

    /// <summary>
    /// Reuses an existing "_Helper" object if the scene has one and adds this component only when
    /// it is missing; only a newly created object is marked DontDestroyOnLoad so it survives scene
    /// loads.
    /// </summary>
    public static LocationHelper GetInstance()
    {
        if (m_instance == null)
        {
            GameObject find = GameObject.Find("_Helper");
            if (find == null)
            {
                find = new GameObject("_Helper");
                DontDestroyOnLoad(find);
                m_instance = find.AddComponent<LocationHelper>();
            }
            else
            {
                m_instance = find.GetComponent<LocationHelper>();
                if (m_instance == null)
                    m_instance = find.AddComponent<LocationHelper>();
            }
        }
        return m_instance;
    }

    /// <summary>
    /// The delegate must be assigned first because the coroutines invoke it without a null check;
    /// if it is unassigned, nothing starts and only a log line is written.
    /// </summary>
    public void GetLocation()
    {
        if (OnLocationResult != null)
        {
            StartCoroutine(StartLoadingLocation());
        }
        else
        {
            MyDebug.Log("can not find delegate");
        }
    }

    /// <summary>
    /// Reused across requests, so fields from an earlier lookup stay until they are overwritten.
    /// </summary>
    DNLocationInfo m_currentLocationInfo = new DNLocationInfo();

    /// <summary>
    /// Counts down the remaining seconds of polling.
    /// </summary>
    int maxWait;
    private IEnumerator StartLoadingLocation()
    {
        if (!Input.location.isEnabledByUser)
        {
            OnLocationResult(LocationResultState.ServiceDisable, m_currentLocationInfo);
            yield break;
        }
        else
        {
            Input.location.Start();
        }

        // Polls once a second for at most four seconds while the service is still initializing;
        // for example, if it leaves Initializing after two waits, maxWait ends at 2 and the
        // timeout branch is skipped.
        maxWait = 4;
        while (Input.location.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1f);
            maxWait--;
        }

        // A count of zero means all four waits ran, and this is reported as a timeout.
        if (maxWait < 1)
        {
            MyDebug.Log("Location Service Timed out");
            OnLocationResult(LocationResultState.LocationTimeOut, m_currentLocationInfo);
            StopLocationService();
            yield break;
        }
        if (Input.location.status == LocationServiceStatus.Failed)
        {
            MyDebug.Log("Unable to determine device location");
            OnLocationResult(LocationResultState.LocationFailed, m_currentLocationInfo);
            StopLocationService();
            yield break;
        }
        else
        {
            // Only latitude and longitude are kept; the service is stopped once the fix is read,
            // and the success report comes later from GetLocationName.
            MyDebug.Log("Location: " + Input.location.lastData.latitude + " " + Input.location.lastData.longitude +
            " " + Input.location.lastData.altitude + " " + Input.location.lastData.horizontalAccuracy + " " + Input.location.lastData.timestamp);
            m_currentLocationInfo.latitude = Input.location.lastData.latitude;
            m_currentLocationInfo.longitude = Input.location.lastData.longitude;
            StopLocationService();
            StartCoroutine(GetLocationName());
            yield break;
        }
    }

    private void StopLocationService()
    {
        Input.location.Stop();
    }

    string detaiLocation;

    private IEnumerator GetLocationName()
    {
        Debug.Log("Get Detai Location");
        // Builds a reverse-geocoding query for the stored coordinates and asks for results in
        // simplified Chinese.
        detaiLocation = "http://maps.google.com/maps/api/geocode/json?latlng=" + m_currentLocationInfo.latitude + "," + m_currentLocationInfo.longitude + "&language=zh-CN&sensor=false";
        bool isSuccess = false;
        WWW getInfoResult = null;
        // The request is created inside this try because C# forbids yield inside a try that has a
        // catch; an exception here is reported as LocationFailed.
        try
        {
            getInfoResult = new WWW(detaiLocation);
            isSuccess = true;
        }
        catch(Exception exc)
        {
            OnLocationResult(LocationResultState.LocationFailed, m_currentLocationInfo);
            isSuccess = false;
        }

        if (isSuccess)
        {
            // Yielding the WWW suspends the coroutine until the download finishes.
            yield return getInfoResult;
            Debug.Log(getInfoResult.text);
            var info = MyJson.Deserialize(getInfoResult.text) as Dictionary<string, object>;
            object valueList;
            // Scans results in order and takes the formatted_address of the first entry whose
            // types include "locality" or "political", or which has no types list; for example, if
            // result 0 lists only "street_address" and result 1 lists "political", result 1's
            // address is used.
            if (info != null && info.TryGetValue("results", out valueList))
            {
                List<object> dict = valueList as List<object>;
                if (dict.Count > 0)
                {
                    bool isLoadId = false;
                    foreach (Dictionary<string, object> addinfo in dict)
                    {
                        if (addinfo.ContainsKey("types"))
                        {
                            List<object> smallTypes = addinfo["types"] as List<object>;
                            bool isSmall = false;

                            foreach (string smallType in smallTypes)
                            {
                                if (smallType == "locality" || smallType == "political")
                                {
                                    isSmall = true;
                                    Debug.Log(smallType);
                                    break;
                                }
                            }
                            if (!isSmall)
                                continue;
                        }
                        if (addinfo.ContainsKey("formatted_address"))
                        {
                            m_currentLocationInfo.locationName = addinfo["formatted_address"].ToString();
                            isLoadId = true;
                            break;
                        }
                    }
                    // When no entry matched, falls back to the first result's formatted_address if
                    // it has one.
                    if (!isLoadId)
                    {
                        Dictionary<string, object> addressInfo = dict[0] as Dictionary<string, object>;
                        if (addressInfo.ContainsKey("formatted_address"))
                        {
                            m_currentLocationInfo.locationName = addressInfo["formatted_address"].ToString();
                            isLoadId = true;
                        }
                    }
                }
            }

            // Success is reported even when no address was found; in that case locationName is
            // left as it was before this lookup.
            Debug.Log(m_currentLocationInfo.locationName);
            OnLocationResult(LocationResultState.LocationSuccess, m_currentLocationInfo);
            yield break;
        }
        else
        {
            yield return 0;
        }
        
    }


   

  
}
