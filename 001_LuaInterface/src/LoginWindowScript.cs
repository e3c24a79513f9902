/*
 * Drives a login screen. Start hooks the two buttons and the location callback, registers a
 * handler for message 101, opens the socket connection and sends the login op with a fixed account
 * dictionary. OnLogin slides the account window in or out; OnStart asks for the device location,
 * and a successful result starts a reverse-geocoding web request. LoadEmailScene adds a progress
 * slider and loads DragScene asynchronously, with Update copying the load progress into the
 * slider; quitting the application disconnects the socket.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

public class LoginWindowScript : DNMonoBehaviour
{
    public GameObject accoundWindow;
    /// <summary>
    /// True while the account window is tweened into view; each show or hide flips it right after
    /// starting the tween.
    /// </summary>
    bool isAccoundShowed = false;
    public GameObject btnLogin;
    public GameObject btnStart;
    public GameObject sliderTemplate;

    public UILabel labelLocation;

    UISlider slider;

    public float showDuration = 0.3f;

    /// <summary>
    /// Null until LoadDragScene starts; Update uses it as the sign that a load is in progress.
    /// </summary>
    AsyncOperation async;

	// Use this for initializatin
	void Start ()
    {
        UIEventListener.Get(btnLogin).onClick += OnLogin;
        UIEventListener.Get(btnStart).onClick += OnStart;

        LocationHelper.GetInstance().OnLocationResult += LoginWindowScript_OnLocationResult;

        // The handler is registered before the connection is opened and the login op sent, keyed
        // by this class's type name.
        SocketManager.GetInstance().EventManager.AddMsgRecveiveRequest(101, Deal101Package, this.GetType().ToString());
        SocketManager.GetInstance().InitConnect("192.168.1.124", 5001);

        Dictionary<string, System.Object> dicCaptiveGods = new Dictionary<string, System.Object> ();
        dicCaptiveGods["userid"] = "testuser000000";
        dicCaptiveGods["pwd"] = "PASSWORD_PLACEHOLDER";
        dicCaptiveGods["devid"] = SystemInfo.deviceUniqueIdentifier;
        dicCaptiveGods["loginmode"] = 0;

        Debug.Log(dicCaptiveGods.ToString());
        SendOP(OpManager.OP_LOGIM_IN, dicCaptiveGods);
    }

    void Deal101Package (int receiveOP, Dictionary<string, System.Object> msg)
    {
        Debug.Log (msg.ToString ());
    }

    void Update ()
    {
        // async is set only after LoadEmailScene has assigned slider, so slider is already in
        // place whenever this runs.
        if (async != null)
        {
            slider.sliderValue = async.progress;
        }
    }

    void OnFeedBack (GameObject go)
    {
        MyDebug.Log("OnFeedBack");
    }

    void OnStart (GameObject go)
    {
        MyDebug.Log("OnStart");

        LocationHelper.GetInstance().GetLocation();
    }

    void LoginWindowScript_OnLocationResult (LocationResultState resultState, DNLocationInfo location)
    {
        if (resultState == LocationResultState.LocationSuccess)
        {
            // Only a successful result starts the address lookup; every other state is just
            // logged.
            StartCoroutine(GetLocationAddress(location));
        }
        else
        {
            MyDebug.Log(resultState.ToString());
        }
    }

    IEnumerator GetLocationAddress(DNLocationInfo location)
    {
        // Reverse-geocoding query built from the fix's latitude and longitude, asking for
        // Chinese-language results.
        string url = "http://maps.google.com/maps/api/geocode/json" +
            "?latlng=" + location.latitude.ToString() + "," + location.longitude.ToString() +
            "&language=zh-CN&sensor=false";

        WWW www = new WWW(url);
        yield return www;
    }

    // Handler
    void OnLogin(GameObject go)
    {
        MyDebug.Log("OnLogin");

        if (accoundWindow != null)
        {

            if (isAccoundShowed == false)
            {
                // Showing first jumps the window to y -400 and then tweens it to the centre;
                // hiding tweens it up to y 450, so the next show starts again from below.
                Vector3 previous = new Vector3(0f, -400f, 0f);
                accoundWindow.transform.localPosition = previous;

                Vector3 destination = new Vector3(0f, -0f, 0f);
                TweenPosition.Begin(accoundWindow, showDuration, destination);
            }
            else
            {
                Vector3 destination = new Vector3(0f, 450f, 0f);
                TweenPosition.Begin(accoundWindow, showDuration, destination);
            }
            
            isAccoundShowed = !isAccoundShowed;
        }
    }

    void OnStartLogin(GameObject go)
    {
        MyDebug.Log("OnStartLogin");

        LoadEmailScene ();


    }

    void OnCancel(GameObject go)
    {
        MyDebug.Log("OnCancel");

        // Hides only when the window is shown, keeping isAccoundShowed in step with where the
        // window is.
        if (accoundWindow != null && isAccoundShowed == true) 
        {

            Vector3 destination = new Vector3(0f, 450f, 0f);

            TweenPosition.Begin(accoundWindow, showDuration, destination);
            
            isAccoundShowed = !isAccoundShowed;
        } 
       
    }

    void LoadEmailScene ()
    {
        GameObject sliderObject = NGUITools.AddChild (gameObject, sliderTemplate);
        Vector3 localPosition = Vector3.zero;

        localPosition.x = -150f;

        // The slider sits 150 units left of this object's origin.
        sliderObject.transform.localPosition = localPosition;

        // slider must be set before the load starts, because Update writes to it as soon as async
        // is non-null.
        slider = sliderObject.GetComponentInChildren<UISlider> ();

        StartCoroutine (LoadDragScene ());
    }

    IEnumerator LoadDragScene ()
    {
        // Update polls this operation's progress each frame while the level loads.
        async = Application.LoadLevelAsync ("DragScene");

        yield return async;
    }

    IEnumerator StartDownLoad ()
    {
        // The version argument 1 lets a cached copy of the bundle be reused instead of downloading
        // it again.
        WWW download = WWW.LoadFromCacheOrDownload ("http://localhost/EmailScene.unity3d", 1);
        MyDebug.Log ("StartDownLoad");

        yield return download;
    }

    private void OnApplicationQuit()
    {
        // Closes the socket opened in Start when the application quits.
        SocketManager.GetInstance().DisConnect();
    }
}
