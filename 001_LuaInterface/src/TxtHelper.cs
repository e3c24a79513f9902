/*
 * Static helpers for reading text assets and writing plain files. ReadTxtFile loads bytes from a
 * Resources TextAsset; when BeReadFromResource is off, it tries a loose .txt file first.
 * ReadTxtFileToString decodes those bytes as UTF-8, and LoadTxtAsset passes them to ByteReader.
 * The writing and logging helpers build a path under GetPersistentDataPath or
 * Application.persistentDataPath and overwrite or append with StreamWriter. The logging helpers
 * catch and log exceptions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;

/// <summary>
/// Text asset loader.
/// </summary>
public static class TxtHelper
{
    /// <summary>
    /// Set to true here, so ReadTxtFile takes the Resources branch.
    /// </summary>
    private static bool BeReadFromResource = true;
    public static string LoadingBackgroundPath = "BackgroundResource.txt";

    /// <summary>
    /// Loads the txt file to string.
    /// </summary>
    /// <returns>The txt file to string.</returns>
    /// <param name="filePath">File path.</param>
    public static string ReadTxtFileToString(string filePath)
    {
        
        // A missing asset comes back as null bytes and is reported as string.Empty, just like an
        // empty file.
        byte[] bytes = ReadTxtFile(filePath);
        if (bytes != null)
        {
            string retString = System.Text.Encoding.UTF8.GetString(bytes);
            return retString;
        }
        return string.Empty;
    }

    /// <summary>
    /// Loads the txt file.
    /// </summary>
    /// <returns>The txt file.</returns>
    /// <param name="filePath">File path.</param>
    public static byte[] ReadTxtFile(string filePath)
    {
        byte[] ret = null;
        // filePath is a Resources path without an extension. For a missing asset, Resources.Load
        // returns null, the .bytes access throws, and the catch turns that into a null result.
        if (BeReadFromResource)
        {
            try
            {
                TextAsset textAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
                ret = textAsset.bytes;
                textAsset = null;
            }
            catch (System.Exception)
            {
                ret = null;
            }
        }
        else
        {
            // The loose file is read from filePath plus .txt, relative to the working directory
            // unless filePath is absolute.
            ret = ReadFile(filePath + ".txt");
            if (ret == null)
            {
                try
                {
                    TextAsset textAsset = (TextAsset)Resources.Load(filePath, typeof(TextAsset));
                    ret = textAsset.bytes;
                    textAsset = null;
                }
                catch (System.Exception)
                {
                    ret = null;
                }
            }
        }
        
        return ret;
    }

    public static Dictionary<string, string> LoadTxtAsset(string filename)
    {
        // Logs an error and returns null when the asset is missing; otherwise ByteReader parses
        // the bytes into a dictionary.
        byte[] data = ReadTxtFile("TxtFiles/" + filename);
        if (data == null)
        {
            Debug.LogError("TxtFiles/" + filename + "could not found.");
            return null;
        }

        ByteReader reader = new ByteReader(data);
        return reader.ReadDictionary();
    }

    /// <summary>
    /// Overwrites the file at path with one "key = value" line per entry, and WriteLine adds one
    /// more newline after the last line. File exceptions are not caught here.
    /// </summary>
    public static void UpdateTxtAsset(string path, Dictionary<string, string> data)
    {

        FileInfo t = new FileInfo(path);
        string str = string.Empty;
        foreach (var element in data)
        {
            str += element.Key + " = " + element.Value + "\n";
        }

        StreamWriter sw = t.CreateText();
        sw.WriteLine(str);
        sw.Close();
    }

    /// <summary>
    /// Writes the same format as UpdateTxtAsset.
    /// </summary>
    public static void WriteTxtAsset(string path, Dictionary<string, string> data)
    {

        FileInfo t = new FileInfo(path);
        string str = string.Empty;
        foreach (var element in data)
        {
            str += element.Key + " = " + element.Value + "\n";
        }

        StreamWriter sw = t.CreateText();
        sw.WriteLine(str);
        sw.Close();
    }

    /// <summary>
    /// Returns a folder path with a trailing slash: the persistent data folder on Android and
    /// iPhone players, and the data folder on every other platform.
    /// </summary>
    public static string GetPersistentDataPath()
    {
        string retPath;

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            retPath = Application.persistentDataPath + "/";
        }
        else
        {
            retPath = Application.dataPath + "/";
        }
        return retPath;
    }

    /// <summary>
    /// Appends a line to the file, creating the file first when it does not exist. Exceptions are
    /// logged, not thrown.
    /// </summary>
    public static void LogAppendToFile(string content, string fileName)
    {
        string persistentDPath = GetPersistentDataPath() + fileName;

        try
        {
            FileInfo t = new FileInfo(persistentDPath);
            if (t.Exists)
            {
                StreamWriter sw = t.AppendText();
                sw.WriteLine(content);
                sw.Close();
            }
            else
            {
                StreamWriter sw = t.CreateText();
                sw.WriteLine(content);
                sw.Close();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public static void LogToFile(string content, string fileName)
    {
        string persistentDPath = GetPersistentDataPath() + fileName;
        WriteToFile(persistentDPath, content);
    }

    /// <summary>
    /// Extension method on string. Unlike LogToFile, it uses the persistent data folder on every
    /// platform.
    /// </summary>
    public static void PersistentDataFile(this string content, string fileName)
    {
        string persistentDPath = Application.persistentDataPath + "/" + fileName;
        WriteToFile(persistentDPath, content);
    }

    /// <summary>
    /// CreateText replaces any existing content.
    /// </summary>
    public static void WriteToFile(string dataPath, string content)
    {
        try
        {
            FileInfo t = new FileInfo(dataPath);

            StreamWriter sw = t.CreateText();
            sw.WriteLine(content);
            sw.Close();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    /// <summary>
    /// Exceptions from File.ReadAllBytes, such as one for a missing file, reach the caller.
    /// </summary>
    public static byte[] ReadFile(string datePath)
    {

        byte[] ret = System.IO.File.ReadAllBytes(datePath);
        return ret;
    }

    public static string ReadFileString(string datePath)
    {
        string ret = string.Empty;
        ret = System.IO.File.ReadAllText(datePath);
        return ret;
    }


}
