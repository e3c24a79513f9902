/*
 * Builds a window name by dropping the "WindowType_" prefix from a WindowType's enum name, so
 * WindowType_ConfigWindow gives ConfigWindow.
 */
using UnityEngine;

public class WindowsConfig
{
    /// <summary>
    /// 获取窗口的名字
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetWindowName(WindowType type)
    {        
        string content = type.ToString();
        int index = "WindowType_".Length;
        return content.Substring(index, content.Length - index);
    }
}
