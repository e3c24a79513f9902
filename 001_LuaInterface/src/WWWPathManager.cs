/*
 * Builds per-platform download locations by appending a platform folder name to a fixed server
 * base string; platforms other than Android, iPhone, Windows web player and Windows editor get an
 * empty string.
 */
using UnityEngine;

public class WWWPathManager{
    static string m_basePath = "http://127.0.0.1/SanGuo/";
    /// <summary>
    /// The result has no trailing slash, so callers such as GetURLPathByName add their own
    /// separator before further segments.
    /// </summary>
    public static string BasePath
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return m_basePath + "Android";
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

                return m_basePath + "IOS";
            }
            else if (Application.platform == RuntimePlatform.WindowsWebPlayer)
            {
                return m_basePath + "WindowsWeb";
            }
            else if (Application.platform == RuntimePlatform.WindowsEditor)
            {

                return m_basePath + "WindowsEditor";
            }
            return string.Empty;

        }
    }
   
	/// <summary>
	/// Versions of 1 or lower, e.g. 1.0 or 0.5, get an empty string, so only versions above 1 map
	/// to a remote folder; unlike BasePath, the result ends with a slash.
	/// </summary>
	public static string GetResourcePathByVersion(float version)
	{
         if (version <= 1)
        {
            return string.Empty;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            return m_basePath + "Android"+"/";
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

            return m_basePath + "IOS"+"/";
        }
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer)
        {
            return m_basePath + "WindowsWeb"+"/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            return m_basePath + "WindowsEditor"+"/";
        }
        return string.Empty;
	}

}
