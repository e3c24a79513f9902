/*
 * Keeps local login details and settings, stored as a text file of key=value lines.
 * LoadFromResource and LoadFromFile both hand raw bytes to LoadFromDic. LoadFromDic parses them
 * with ByteReader.ReadDictionary and overrides only the keys it finds, so any missing key keeps
 * its field default. WriteToFile writes the same keys back, with booleans as 1 or 0, and stamps
 * the running GameInfo.versionString as txtversion.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginInfo
{
    public string webAdress = string.Empty;

    public int lastServerID = -1;

    public string nickName = string.Empty;

    public bool bMuisicBgOn = true;

    public bool bMuisicClickOn = true;

    public bool bGravitySensorOn = true;

    public bool bHelpBtnOn = true;

    public int icon = 1;

    public int step = 1;

    public string txtVersion = "1.0";

    public Dictionary<string, object> loginInfo;

    public string userId;

    public string password;

    private bool m_bDebug = false;

    public static bool m_bMusicWindoShown = false;

    public bool beChanage = false;

    private static string m_fileName = "LGLoginConfig";

    /// <summary>
    /// Full path of the per-device copy, made by joining the persistent data path directly to the
    /// file name and ".txt"; no separator is added here.
    /// </summary>
    public static string WholeFilePath
    {
        get { return TxtHelper.GetPersistentDataPath() + m_fileName + ".txt"; }
    }

    /// <summary>
    /// Builds a fresh LoginInfo from defaults and then applies each key that is present, one at a
    /// time.
    /// </summary>
    private static LoginInfo LoadFromDic(byte[] allbyte)
    {
        LoginInfo loadConfigResult = new LoginInfo();

        ByteReader reader = new ByteReader(allbyte);
        Dictionary<string, string> dicConfig = reader.ReadDictionary();
        string tempString = string.Empty;
        if (dicConfig.TryGetValue("webAddress", out tempString))
        {
            loadConfigResult.webAdress = dicConfig["webAddress"];
        }

        if (dicConfig.TryGetValue("lastServerID", out tempString))
        {
            // int.Parse throws on a value that is not a number, so one bad numeric entry stops the
            // whole load and no LoginInfo is returned.
            loadConfigResult.lastServerID = int.Parse(tempString);
        }

        if (dicConfig.TryGetValue("userid", out tempString))
        {
            loadConfigResult.userId = tempString;
        }

        if (dicConfig.TryGetValue("password", out tempString))
        {
            loadConfigResult.password = tempString;
        }

        if (dicConfig.TryGetValue("nickname", out tempString))
        {
            loadConfigResult.nickName = tempString;
        }

        if (dicConfig.TryGetValue("iMuisicBgOn", out tempString))
        {
            // Any nonzero number counts as on and only 0 turns the setting off, so "2" becomes
            // true.
            loadConfigResult.bMuisicBgOn = int.Parse(tempString) == 0 ? false : true;
        }
        if (dicConfig.TryGetValue("iMuisicClickOn", out tempString))
        {
            loadConfigResult.bMuisicClickOn = int.Parse(tempString) == 0 ? false : true;
        }
        if (dicConfig.TryGetValue("iGravitySensorOn", out tempString))
        {
            loadConfigResult.bGravitySensorOn = int.Parse(tempString) == 0 ? false : true;
        }
        if (dicConfig.TryGetValue("bHelpBtnOn", out tempString))
        {
            loadConfigResult.bHelpBtnOn = int.Parse(tempString) == 0 ? false : true;
        }

        if (dicConfig.TryGetValue("icon", out tempString))
        {
            loadConfigResult.icon = int.Parse(tempString);
        }
        if (dicConfig.TryGetValue("step", out tempString))
        {
            loadConfigResult.step = int.Parse(tempString);
        }
        else
        {
            // Set back to 1 explicitly when the key is missing, the same as the field default.
            loadConfigResult.step = 1;
        }
        if (dicConfig.TryGetValue("txtversion", out tempString))
        {
            loadConfigResult.txtVersion = tempString;

        }

        return loadConfigResult;
    }

    public static LoginInfo LoadFromResource()
    {
        // Loads the bundled default from Resources/TxtFiles. If the asset is missing, the as-cast
        // gives null and reading bytes throws.
        TextAsset textRes = Resources.Load("TxtFiles/" + m_fileName, typeof(TextAsset)) as TextAsset;

        return LoadFromDic(textRes.bytes);
    }

    public static LoginInfo LoadFromFile()
    {
        byte[] bytes = TxtHelper.ReadFile(WholeFilePath);
        return LoadFromDic(bytes);


    }

    public void WriteToFile()
    {
        // Booleans are written as "1" or "0" so that LoadFromDic's int.Parse can read them back.
        string bMuisicBgOnString = this.bMuisicBgOn ? "1" : "0";
        string bMuisicClickOnString = this.bMuisicClickOn ? "1" : "0";
        string bGravitySensorOnString = this.bGravitySensorOn ? "1" : "0";
        string bHelpBtnOnString = this.bHelpBtnOn ? "1" : "0";

        string value = string.Empty;
        value = "webAddress = " + webAdress + "\n";
        value += "lastServerID = " + this.lastServerID + "\n";
        value += "nickname = " + this.nickName + "\n";
        value += "userid=" + this.userId + "\n";
        value += "password="+this.password+"\n";
        value += "iMuisicBgOn=" + bMuisicBgOnString + "\n";
        value += "iMuisicClickOn=" + bMuisicClickOnString + "\n";
        value += "iGravitySensorOn=" + bGravitySensorOnString + "\n";
        value += "bHelpBtnOn=" + bHelpBtnOnString + "\n";
        value += "step=" + this.step + "\n";
        value += "icon=" + this.icon + "\n";
        // txtversion records the running client's version, not the txtVersion value that was
        // loaded earlier.
        value += "txtversion=" + GameInfo.versionString + "\n";

        // Only the file name is passed here, while LoadFromFile reads from WholeFilePath.
        TxtHelper.LogToFile(value, m_fileName + ".txt");
    }
}
