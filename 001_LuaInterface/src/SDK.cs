/*
 * Connects Unity C# code to Android Java code for update checks, version queries, login, payment
 * and account views, and adds helpers that read loosely typed dictionaries and write files.
 * SDK.CheckUp chooses the AndroidSDK path, the nested UCSDK path or both, based on build flags and
 * BeUCMobile. Most other SDK members are empty or return fixed values. AndroidSDK has no state and
 * looks up the Unity player's current activity on every call. UCSDK keeps one static Java object,
 * which UCUpdate must create before SafeCall can forward anything to it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

internal class SDK : MonoBehaviour
{
    public static void CheckUp(int version, string versionURL)
    {
        // The NDUO flag and the DK flag lead to the same AndroidSDK check. The UC check below is
        // separate, and BeUCMobile always returns true, so a build with either flag runs both
        // update checks.
        if (VersionDefine.BeNDUOVersion || VersionDefine.BeDK)
        {
            AndroidSDK.CheckUp(version, versionURL);
        }
        if (BeUCMobile())
        {
            SDK.UCSDK.CheckUpdate(version, versionURL);
        }
    }

    public static int GetVersionCode()
    {
        // The default 1000 is overwritten before the return, so the result is always the value
        // reported by the Java side.
        int num = 1000;
        num = AndroidSDK.GetVersionCode();
        return num;
    }

    public static string GetVersionString()
    {
        // The same applies here: "1.0" is replaced by the string that AndroidSDK returns.
        string str = "1.0";
        str = AndroidSDK.GetVersionString();
        return str;
    }

    /// <summary>
    /// These methods do nothing in SDK. AndroidSDK has methods with the same names that call into
    /// the Android activity.
    /// </summary>
    public static void ShowSuccessResult()
    {
    }

    public static void ShowFailedResult()
    {
    }

    public static void BuyProduct(string productId, int pid)
    {
    }

    public static void InitSDK(bool beTest)
    {
    }

    public static void OpenShop(string cooOrderSerial, int needPayCoins, string payDescription)
    {
    }

    public static void AccountLogin()
    {
    }

    public static void LoginOut()
    {
    }

    public static void SwitchAccount()
    {
    }

    public static void EnterAppBBS()
    {
    }

    public static void EnterPlatform()
    {
    }

    public static void UserFeedback()
    {
    }

    public static void NdPause()
    {
    }

    public static void ShowToolBar(bool beShow)
    {
    }

    /// <summary>
    /// These are fixed answers: Be91Logined always returns true and Be91Mobile always returns
    /// false.
    /// </summary>
    public static bool Be91Logined()
    {
        return true;
    }

    public static bool Be91Mobile()
    {
        return false;
    }

    /// <summary>
    /// The strings are split on dots and compared component by component as integers, with a
    /// missing component counted as zero. For example, "1.2" vs "1.10" compares 2 with 10 and
    /// returns -1. Both arguments must be non-null, because Split runs before the try.
    /// </summary>
    public static int CompareVersion(string version1, string version2)
    {
        string[] str1 = version1.Split('.');
        string[] str2 = version2.Split('.');
        int length1 = str1.Length;
        int length2 = str2.Length;
        try
        {
            // Example: "2.0.1" against "2.0" loops three times. The first two components are
            // equal, and the third compares 1 with 0, so the method returns 1.
            for (int i = 0; i < Math.Max(length1, length2); i++)
            {
                int num1 = (i < length1) ? int.Parse(str1[i]) : 0;
                int num2 = (i < length2) ? int.Parse(str2[i]) : 0;
                if (num1 > num2)
                {
                    return 1;
                }
                if (num1 < num2)
                {
                    return -1;
                }
            }
            return 0;
        }
        catch (Exception)
        {
            // Any parse failure makes the two strings compare as equal. This includes a
            // non-numeric part such as "1.2a" and an empty part from "1..2" or a trailing dot.
            return 0;
        }
    }

    /// <summary>
    /// Uses the same -1/0/1 convention as the string overload.
    /// </summary>
    public static int CompareVersion(int intV1, int intV2)
    {
        if (intV1 > intV2)
        {
            return 1;
        }
        if (intV1 < intV2)
        {
            return -1;
        }
        return 0;
    }

    /// <summary>
    /// BeUCMobile is fixed at true, so CheckUp always runs the UC update path. BeDKMobile is fixed
    /// at false.
    /// </summary>
    public static bool BeUCMobile()
    {
        return true;
    }

    public static bool BeDKMobile()
    {
        return false;
    }

    public class UCSDK
    {
        /// <summary>
        /// This field is shared by UCUpdate and SafeCall. It stays null until the first UCUpdate,
        /// and each later UCUpdate replaces it with a new instance.
        /// </summary>
        private static AndroidJavaObject androidObj = null;

        public static void CheckUpdate(int version, string versionURL)
        {
            UCUpdate(version, versionURL);
        }

        public static void UCUpdate(int newcode, string versionUrl)
        {
            // SafeCall can only forward after this object exists; without it, SafeCall just logs
            // an error. InItSDK never creates the object.
            SDK.UCSDK.androidObj = new AndroidJavaObject("com.DN.SGMZ.uc.SGMZUpdate", new object[0]);
            SafeCall("CheckVersionUpdate", new object[] { newcode, versionUrl });
        }

        /// <summary>
        /// Invokes the named Java method on the stored object, passing args as its parameters. If
        /// no object has been created, it logs an error and returns without calling anything.
        /// </summary>
        private static void SafeCall(string method, params object[] args)
        {
            if (SDK.UCSDK.androidObj != null)
            {
                SDK.UCSDK.androidObj.Call(method, args);
            }
            else
            {
                Debug.LogError("androidObj is not created. you check is a call 'Init' method");
            }
        }

        public static void InItSDK()
        {
            UCAndroidGameSdk.setLogLevel(UCConfig.logLevel);
            UCAndroidGameSdk.setOrientation(UCConfig.orientation);
            UCAndroidGameSdk.setLoginUISwitch(UCConfig.loginUISwitch);
            // The three setters run first, and then initSDK receives the rest of the static
            // UCConfig values.
            UCAndroidGameSdk.initSDK(UCConfig.debugMode, UCConfig.logLevel, UCConfig.cpid, UCConfig.gameid, UCConfig.serverid, UCConfig.servername, UCConfig.enablePayHistory, UCConfig.enableLogout);
        }

        public static void Login()
        {
            UCAndroidGameSdk.login(false, string.Empty);
        }

        public static void loginOut()
        {
        }

        public static void submitGameExtendData(string dataType, Dictionary<string, object> jsonExData)
        {
            // The dictionary is serialized twice, once for the log and once for the SDK, so both
            // see the same JSON text.
            Debug.Log(Json.Serialize(jsonExData));
            UCAndroidGameSdk.submitExtendData(dataType, Json.Serialize(jsonExData));
        }

        public static void notifyZone(string zoneName, string roleId, string roleName)
        {
            UCAndroidGameSdk.notifyZone(zoneName, roleId, roleName);
        }

        public static void exitSDK()
        {
            UCAndroidGameSdk.exitSDK();
        }

        public static void pay(bool allowContinuousPay, float amount, int serverId, string roleId, string roleName, string grade, string customInfo)
        {
            UCAndroidGameSdk.pay(allowContinuousPay, amount, serverId, roleId, roleName, grade, customInfo);
        }
    }
}

/// <summary>
/// Every method resolves UnityPlayer.currentActivity again and calls a Java method by name on it.
/// The activity must therefore provide methods whose names and parameter types match these argument
/// lists.
/// </summary>
public class AndroidSDK
{
    private static void CallAndroidVoidMethod(string methodName, params object[] args)
    {
        AndroidJavaObject androidJavaObject = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        androidJavaObject.Call(methodName, args);
    }

    private static ReturnType CallAndroidReturnMethod<ReturnType>(string methodName, params object[] args)
    {
        AndroidJavaObject androidJavaObject = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        // Call<ReturnType> converts the Java return value to the requested C# type. In this class
        // that is int for the version code and string for the version string.
        return androidJavaObject.Call<ReturnType>(methodName, args);
    }

    public static void CheckUp(int version, string versionURL)
    {
        Debug.Log("start CheckUp");
        CallAndroidVoidMethod("CheckUpdate", new object[] { version, versionURL });
    }

    public static int GetVersionCode()
    {
        int num = 1;
        Debug.Log("GetVersionCode");
        num = CallAndroidReturnMethod<int>("GetAndroidVersionCode", new object[0]);
        return num;
    }

    public static string GetVersionString()
    {
        string str = "1.0";
        Debug.Log("GetVersionString");
        str = CallAndroidReturnMethod<string>("GetAndroidVersionString", new object[0]);
        return str;
    }

    public static void InitSDK(bool beTest)
    {
        // The bool is sent to Java as the int 1 for test mode and 0 otherwise.
        int num = 0;
        if (beTest)
        {
            num = 1;
        }
        CallAndroidVoidMethod("InitSDK", new object[] { num });
    }

    public static void OpenShop(string cooOrderSerial, int needPayCoins, string payDescription)
    {
        CallAndroidVoidMethod("OpenShop", new object[] { cooOrderSerial, needPayCoins, payDescription });
    }

    public static void AccountLogin()
    {
        CallAndroidVoidMethod("AccountLogin", new object[0]);
    }

    public static void SwitchAccount()
    {
        CallAndroidVoidMethod("SwitchAccount", new object[0]);
    }

    public static void LoginOut()
    {
        CallAndroidVoidMethod("LoginOut", new object[0]);
    }

    public static void EnterAppBBS()
    {
        CallAndroidVoidMethod("EnterAppBBS", new object[0]);
    }

    public static void EnterPlatform()
    {
        CallAndroidVoidMethod("EnterPlatform", new object[0]);
    }

    public static void UserFeedback()
    {
        CallAndroidVoidMethod("UserFeedback", new object[0]);
    }

    public static void NdPause()
    {
    }

    public static void ShowToolBar(bool beShow)
    {
    }

    public static bool Be91Logined()
    {
        return true;
    }

    public static void InitDKSDK()
    {
        // Makes sure "_Helper" carries a PluginsHelper. A found object gets the component only if
        // it lacks one; if no object is found, a new one is created with the component.
        GameObject obj2 = GameObject.Find("_Helper");
        if (obj2 == null)
        {
            obj2 = new GameObject("_Helper");
            obj2.AddComponent<PluginsHelper>();
        }
        else
        {
            PluginsHelper component = obj2.GetComponent<PluginsHelper>();
            if (component == null)
            {
                component = obj2.AddComponent<PluginsHelper>();
            }
        }
    }

    public static void DKLogin()
    {
        CallAndroidVoidMethod("Login", new object[0]);
    }

    public static void DKLogout()
    {
        CallAndroidVoidMethod("Logout", new object[0]);
    }

    public static void DKAccountManamerView()
    {
        CallAndroidVoidMethod("AccountManager", new object[0]);
    }

    public static void DKClearLoginCrash()
    {
        CallAndroidVoidMethod("ClearLoginCrash", new object[0]);
    }

    public static void DKRecharge(int exchangeRate, string unit, string orderid, int amount, string paydesc)
    {
        // The argument order must match the Java Recharge method: exchangeRate, unit, orderid,
        // amount, paydesc.
        CallAndroidVoidMethod("Recharge", new object[] { exchangeRate, unit, orderid, amount, paydesc });
    }
}

public class BaseDicUnity
{
    /// <summary>
    /// Accepts a boxed int, double or float. Any other type logs an error and returns 0; for
    /// example, a boxed long 5L gives 0f.
    /// </summary>
    public static float GetFloat(object value)
    {
        float num = 0f;
        if (value is int)
        {
            num = (int)value;
        }
        else if (value is double)
        {
            num = (float)((double)value);
        }
        else if (value is float)
        {
            num = (float)value;
        }
        else
        {
            Debug.LogError("version  is not float or int   " + value.GetType().ToString());
        }
        return num;
    }
}

public class BaseFileUnity
{
    public static void WriteToFile(string path, byte[] bytes)
    {
        // The folder has to exist first, because WriteAllBytes throws if the parent directory is
        // missing.
        CreateFolderIfNecessary(path);
        System.IO.File.WriteAllBytes(path, bytes);
    }

    public static void CreateFolderIfNecessary(string filePath)
    {
        // Example: "data\cfg\a.bin" becomes "data/cfg/a.bin". The last slash is at index 8, so
        // "data/cfg" is created. CreateDirectory also creates any missing parent folders.
        string str = filePath.Replace(@"\", "/");
        int num = -1;
        for (int i = str.Length - 1; i >= 0; i--)
        {
            if (str[i] == '/')
            {
                num = i;
                break;
            }
        }
        // A path with no slash gives -1, and a path with only a leading slash such as "/a.bin"
        // gives 0. In both cases nothing is created.
        if (num > 0)
        {
            string path = str.Substring(0, num);
            if (!System.IO.Directory.Exists(path))
            {
                System.IO.Directory.CreateDirectory(path);
                Debug.Log("Create Directory " + path);
            }
        }
    }
}

public class DictionaryUnity
{
    public static object GetSafeKeyValue(Dictionary<string, object> dic, string key)
    {
        object obj2 = null;
        // A missing key logs a warning and returns null. A key that is present but holds null also
        // returns null, but without a warning.
        if (!dic.TryGetValue(key, out obj2))
        {
            Debug.LogWarning("do not contain key " + key);
        }
        return obj2;
    }

    public static int GetSafeIntValue(Dictionary<string, object> dic, string key)
    {
        object safeKeyValue = GetSafeKeyValue(dic, key);
        if (safeKeyValue != null)
        {
            // The unboxing cast needs a boxed int exactly. A boxed double such as 3.0 throws
            // InvalidCastException instead of being converted. A missing key gives -1.
            return (int)safeKeyValue;
        }
        return -1;
    }

    public static float GetSafeFloatValue(Dictionary<string, object> dic, string key)
    {
        object safeKeyValue = GetSafeKeyValue(dic, key);
        if (safeKeyValue == null)
        {
            return 0f;
        }
        return GetFloat(safeKeyValue);
    }

    public static string GetSafeStringValue(Dictionary<string, object> dic, string key)
    {
        object safeKeyValue = GetSafeKeyValue(dic, key);
        if (safeKeyValue != null)
        {
            // A non-string value gives null through the as cast, while a missing key gives
            // string.Empty.
            return (safeKeyValue as string);
        }
        return string.Empty;
    }

    public static List<object> GetSafeListValue(Dictionary<string, object> dic, string key)
    {
        object safeKeyValue = GetSafeKeyValue(dic, key);
        List<object> list = null;
        list = safeKeyValue as List<object>;
        // Both a missing key and a wrong type return null. Only the wrong type adds this error; a
        // missing key logs just the warning from GetSafeKeyValue.
        if ((safeKeyValue != null) && (list == null))
        {
            Debug.LogError("key is not list type");
        }
        return list;
    }

    public static Dictionary<string, object> GetSafeDictionaryValue(Dictionary<string, object> dic, string key)
    {
        object safeKeyValue = GetSafeKeyValue(dic, key);
        Dictionary<string, object> dictionary = null;
        dictionary = safeKeyValue as Dictionary<string, object>;
        // Same rule as the list getter: a value of the wrong type is logged as an error and
        // returned as null.
        if ((safeKeyValue != null) && (dictionary == null))
        {
            Debug.LogError("key is not Dictionary type");
        }
        return dictionary;
    }

    /// <summary>
    /// Converts the same way as BaseDicUnity.GetFloat, except that unknown types return 0 without
    /// logging.
    /// </summary>
    public static float GetFloat(object value)
    {
        float num = 0f;
        if (value is int)
        {
            num = (int)value;
        }
        else if (value is double)
        {
            num = (float)((double)value);
        }
        else if (value is float)
        {
            num = (float)value;
        }
        return num;
    }
}
