/*
 * Resolves prefab GameObjects by name through a static configuration, either from the built-in
 * Resources folder or from downloaded asset bundles, as chosen by BeReadFromResource.
 * ConfigCollection, and in bundle mode WWWResource, must be filled before any lookup. In bundle
 * mode a lookup first walks the config's dependence names so base and object dependencies are
 * pulled from their bundles and cached. All caches are static and shared by every caller.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class WWWLoader {
    private static Assembly WWWAssembly;
    /// <summary>
    /// True loads through Resources.Load using config paths; false reads mainAsset from bundles
    /// already held in WWWResource.
    /// </summary>
    public static bool BeReadFromResource = true;
    /// <summary>
    /// Keyed by resource name; this class only reads it, so bundles must be added before
    /// bundle-mode lookups.
    /// </summary>
    static Dictionary<string, WWW> m_WWWResource = new Dictionary<string, WWW>();
    public static Dictionary<string, WWW> WWWResource
    {
        get { return m_WWWResource; }
        set { m_WWWResource = value; }
    }
  

    /// <summary>
    /// GetPreByName checks this cache but does not add to it, so each window lookup repeats its
    /// load.
    /// </summary>
    static Dictionary<string, GameObject> m_windowObjectResource = new Dictionary<string, GameObject>();
    /// <summary>
    /// Holds dependency prefabs taken from bundles; the presence check in LoadBaseResources means
    /// each name is extracted once.
    /// </summary>
    static Dictionary<string, GameObject> m_baseResource = new Dictionary<string, GameObject>();
    /// <summary>
    /// LoadObjectResource fills this cache; GetObjectResources only reads it.
    /// </summary>
    static Dictionary<string, GameObject> m_objectResource = new Dictionary<string, GameObject>();
    public static ResConfigCollection ConfigCollection;

    /// <summary>
    /// Looks the name up in WindowResources. In resource mode it loads config.path and logs when
    /// that yields no GameObject; in bundle mode it loads each dependence as a base resource and
    /// then reads the bundle's mainAsset, trying the bundle even when no config matched. Returns
    /// null when nothing is found.
    /// </summary>
    public static GameObject GetPreByName(string name)
    {
        GameObject currentObject = null;
        if (!m_windowObjectResource.TryGetValue(name, out currentObject))
        {
            WWW file = null;
            ResConfig config = null;
            if (BeReadFromResource)
            {
                if (ConfigCollection.WindowResources.TryGetValue(name, out config))
                {
                    currentObject =  Resources.Load(config.path) as GameObject;
                    if (currentObject == null)
                    {
                        Debug.LogError("Resource Can not Find " + config.path);
                    }
                }
            }
            else
            {
                if (ConfigCollection.WindowResources.TryGetValue(name, out config))
                {
                    foreach(string baseName in config.dependence)
                    {
                        LoadBaseResources(baseName);
                    }
                }
                if (m_WWWResource.TryGetValue(name, out file))
                {
                     currentObject = file.assetBundle.mainAsset as GameObject;
                }
                else
                {
                    Debug.LogError("m_WWWResource do not contain " + name);
                }
            }
        }

        return currentObject;
    }

    /// <summary>
    /// Returns at once for a cached name. Only bundle mode stores anything; in resource mode a
    /// configured name does nothing, and a name missing from BaseResources is just logged.
    /// </summary>
    public static void LoadBaseResources(string name)
    {
        ResConfig currentConfig = null; 
        WWW file = null;
        if (m_baseResource.ContainsKey(name))
        {
            return;
        }

        if (ConfigCollection.BaseResources.TryGetValue(name, out currentConfig))
        {
            if (!BeReadFromResource)
            {
                if (m_WWWResource.TryGetValue(name, out file))
                {
                    m_baseResource[name] = file.assetBundle.mainAsset as GameObject;
                }
            }
        }
        else
        {
            Debug.Log("can not find " + name);
        }
    }

    /// <summary>
    /// Caches a bundle's mainAsset under its name for object-type dependencies, in bundle mode
    /// only; a missing bundle is logged.
    /// </summary>
    private static void LoadObjectResource(string name)
    {
        WWW file = null;
        GameObject obj = null;
        if (!m_objectResource.TryGetValue(name, out obj))
        {

            if (!BeReadFromResource)
            {
                if (m_WWWResource.TryGetValue(name, out file))
                {

                    m_objectResource[name] = file.assetBundle.mainAsset as GameObject;
                }
                else
                {
                    Debug.Log("can not find " + name);
                }
            }
        }
    }

    /// <summary>
    /// Works like GetPreByName but against GameObjResources, and returns the main asset without
    /// adding it to m_objectResource. Returns null when no config, bundle or loadable asset
    /// matches.
    /// </summary>
    public static GameObject GetObjectResources(string name)
    {
        GameObject currentObject = null;
        if (!m_objectResource.TryGetValue(name, out currentObject))
        {
            WWW file = null;
            ResConfig config = null;
            if (BeReadFromResource)
            {
                Debug.Log("Load From Resource");

                if (ConfigCollection.GameObjResources.TryGetValue(name, out config))
                {
                    Debug.Log(config.path);
                    currentObject = Resources.Load(config.path) as GameObject;

                    if (currentObject == null)
                    {
                        Debug.LogError("Resource Can not Find " + config.path);
                    }
                }
            }
            else
            {
                if (ConfigCollection.GameObjResources.TryGetValue(name, out config))
                {
                    foreach (string baseName in config.dependence)
                    {
                        // Each dependence is sent by table membership: a name in BaseResources is
                        // a base resource even if GameObjResources also lists it, and names in
                        // neither table are skipped.
                        if (ConfigCollection.BaseResources.ContainsKey(baseName))
                        {
                            LoadBaseResources(baseName);
                        }
                        else if (ConfigCollection.GameObjResources.ContainsKey(baseName))
                        {
                            LoadObjectResource(baseName);
                        }
                    }
                }

                if (m_WWWResource.TryGetValue(name, out file))
                {
                    currentObject = file.assetBundle.mainAsset as GameObject;
                }
                else
                {
                    Debug.LogError("m_WWWResource do not contain " + name);
                }
            }
        }

        return currentObject;
    }


  

    public static void SetAssembly( byte[] bytes)
    {
        // Loads an assembly image from raw bytes and keeps the reference in a static field.
        WWWAssembly = Assembly.Load(bytes);
    }

    /// <summary>
    /// Builds a bundle URL for a window name, e.g. a config path "/UI/Main" gives BasePath +
    /// "/Assets/UI/Main.unity3d"; a name without a window config gives an empty string.
    /// </summary>
    public static string GetURLPathByName(string name)
    {
        string path = string.Empty;
        ResConfig config = null;
        if (ConfigCollection.WindowResources.TryGetValue(name, out config))
        {
            path=WWWPathManager.BasePath + "/Assets" + config.path + ".unity3d";
        }
        return path;
    }

    public static void LoadLevelRes(string name)
    {
        if (BeReadFromResource)
        {

        }
    }

 

}
