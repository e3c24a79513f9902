/*
 * ResourcePath branches on Application.platform for Android, iPhone and every other platform, and
 * each of the three branches returns string.Empty.
 */
using UnityEngine;

/// <summary>
/// 游戏中通用路径定义
/// </summary>
public class PathManager
{
    static string m_resourcePath;
    /// <summary>
    /// 本地程序中资源的完整路径
    /// </summary>
    public static string ResourcePath
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return string.Empty;
            }
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return string.Empty;
            }
            return string.Empty;
        }
    }
}
