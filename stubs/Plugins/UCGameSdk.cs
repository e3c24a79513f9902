// Stand-in for the UC (九游) Android game SDK's Unity interface UCAndroidGameSdk: a sign-in and
// billing service, not rebuilt. login() signs in at once the device's UC account (Account, which
// the host sets) with a fresh session id "account:session", as the game server can tell the
// account from it; pay() answers
// unpaid (only a test may set PayAnswersPaid). Results come back as the SDK's do, a frame later, by
// SendMessage to the receiver object "UCMsgObj": OnUCLogin(string sid) and OnUCPay(string result),
// result "paid" or "unpaid". The other calls are recorded in Calls, nothing more. The game's
// UCLogLevel/UCOrientation enums are internal to it, so they come in as System.Enum.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static class UCAndroidGameSdk
{
    /// <summary>Name of the object that receives the callbacks.</summary>
    public const string ReceiverName = "UCMsgObj";

    /// <summary>Every call made, as "name(arg, ...)".</summary>
    public static readonly List<string> Calls = new List<string>();

    /// <summary>The UC account signed in on this device.</summary>
    public static int Account = 1;

    /// <summary>The session id of the last sign-in.</summary>
    public static string SessionId { get; private set; }

    /// <summary>Set by tests only: payments answer paid.</summary>
    public static bool PayAnswersPaid { get; set; }

    static void Record(string name, params object[] args)
    {
        Calls.Add(name + "(" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + ")");
    }

    public static void setLogLevel(Enum level) { Record("setLogLevel", level); }
    public static void setOrientation(Enum orientation) { Record("setOrientation", orientation); }
    public static void setLoginUISwitch(int loginUISwitch) { Record("setLoginUISwitch", loginUISwitch); }

    public static void initSDK(bool debugMode, Enum logLevel, int cpId, int gameId, int serverId, string serverName, bool enablePayHistory, bool enableLogout)
    {
        Record("initSDK", debugMode, logLevel, cpId, gameId, serverId, serverName, enablePayHistory, enableLogout);
    }

    public static void login(bool enableGameAccount, string gameAccountTitle)
    {
        Record("login", enableGameAccount, gameAccountTitle);
        SessionId = Account + ":" + Guid.NewGuid().ToString("N");
        Callback("OnUCLogin", SessionId);
    }

    public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo)
    {
        Record("pay", allowContinuousPay, amount, serverId, roleId, roleName, grade, customInfo);
        Callback("OnUCPay", PayAnswersPaid ? "paid" : "unpaid");
    }

    public static void submitExtendData(string type, string data) { Record("submitExtendData", type, data); }
    public static void notifyZone(string zoneName, string roleId, string roleName) { Record("notifyZone", zoneName, roleId, roleName); }
    public static void exitSDK() { Record("exitSDK"); }

    static void Callback(string method, string value)
    {
        GameObject go = new GameObject("UCSdkCallback");
        Object.DontDestroyOnLoad(go);
        UCSdkCallback cb = go.AddComponent<UCSdkCallback>();
        cb.method = method;
        cb.value = value;
    }
}

/// <summary>Delivers one SDK result on the next frame, then goes.</summary>
internal class UCSdkCallback : MonoBehaviour
{
    [NonSerialized] public string method;
    [NonSerialized] public string value;

    void Update()
    {
        GameObject receiver = GameObject.Find(UCAndroidGameSdk.ReceiverName);
        if (receiver != null) receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        else Debug.LogWarning("UC SDK: no " + UCAndroidGameSdk.ReceiverName + " for " + method);
        Destroy(gameObject);
    }
}
