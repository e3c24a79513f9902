/*
 * Wraps Unity's Debug logging so every message is dropped when bShowLog is false, and adds a
 * helper that appends a line to a text file under the Presetn directory while AppendOpen is true.
 */
using UnityEngine;

public class MyDebug
{
   public static void LogAppendToFile(string content, string fileName)
    {
        if (!AppendOpen)
            return;
        // Presetn is joined with "/" as is, so with its default empty value the path becomes "/"
        // followed by fileName.
        string fullPath = Presetn + "/" + fileName;
        try
        {
           
            System.IO.FileInfo file = new System.IO.FileInfo(fullPath);
            // Appends to the file if it exists and creates it otherwise; any error goes straight
            // to Debug.Log regardless of bShowLog.
            if (file.Exists)
            {
                System.IO.StreamWriter sw = file.AppendText();
                sw.WriteLine(content);
                sw.Close();
            }
            else
            {
                System.IO.StreamWriter sw = file.CreateText();
                sw.WriteLine(content);
                sw.Close();
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message);
        }

    }
    public static void Log(object message)
    {
        if (bShowLog) Debug.Log(message);
    }
    public static void Log(object message, Object context)
    {
        if (bShowLog) Debug.Log(message, context);
    }

    public static void LogError(object message)
    {
        if (bShowLog) Debug.LogError(message);
    }
    public static void LogError(object message, Object context)
    {
        if (bShowLog) Debug.LogError(message, context);
    }


    public static void LogWarning(object message)
    {
        if (bShowLog) Debug.LogWarning(message);
    }
    public static void LogWarning(object message, Object context)
    {
        if (bShowLog) Debug.LogWarning(message, context);
    }

    /// <summary>
    /// Public static switches that every call reads, so changing them takes effect immediately.
    /// </summary>
    public static bool AppendOpen = true;
    public static string Presetn = "";
    public static bool bShowLog = true;
}
