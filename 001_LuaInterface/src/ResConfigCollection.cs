/*
 * Parses a JSON resource manifest into six name-keyed tables of ResConfig (font, base, window,
 * game object, scene and other) and writes them back out in the same shape. LoadFromAssetsFile
 * reads the TxtFiles/resources text asset through TxtHelper and hands it to LoadFromString.
 * LoadFromString looks up each group key under allresources and builds one ResConfig per entry via
 * LoadEachConfig. ResConfigCollectionToString reverses this through ResConfigToString with the
 * same key names, so its output can be read back by LoadFromString. RemoveNotUserRes can prune the
 * base table after loading.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Main function is to load resource.txt
/// </summary>
public class ResConfigCollection
{
    /// <summary>
    /// Each table maps a resource's name to its config, and during loading a later entry with the
    /// same name replaces an earlier one.
    /// </summary>
    private Dictionary<string, ResConfig> m_fontResources;
    private Dictionary<string, ResConfig> m_baseResources;
    private Dictionary<string, ResConfig> m_windowResources;
    private Dictionary<string, ResConfig> m_gameObjResources;
    private Dictionary<string, ResConfig> m_sceneResources;
    private Dictionary<string, ResConfig> m_otherResources;

    public Dictionary<string, ResConfig> FontResources
    {
        get { return m_fontResources; }
        set { m_fontResources = value; }
    }

    public Dictionary<string, ResConfig> BaseResources
    {
        get { return m_baseResources; }
        set { m_baseResources = value; }
    }

    public Dictionary<string, ResConfig> WindowResources
    {
        get { return m_windowResources; }
        set { m_windowResources = value; }
    }

    public Dictionary<string, ResConfig> GameObjResources
    {
        get { return m_gameObjResources; }
        set { m_gameObjResources = value; }
    }

    public Dictionary<string, ResConfig> SceneResources
    {
        get { return m_sceneResources; }
        set { m_sceneResources = value; }
    }

    public Dictionary<string, ResConfig> OtherResources
    {
        get { return m_otherResources; }
        set { m_otherResources = value; }
    }

    /// <summary>
    /// All six tables start empty, so a group absent from the JSON leaves an empty table rather
    /// than null.
    /// </summary>
    public ResConfigCollection()
    {
        m_fontResources = new Dictionary<string, ResConfig>();
        m_baseResources = new Dictionary<string, ResConfig>();
        m_windowResources = new Dictionary<string, ResConfig>();
        m_otherResources = new Dictionary<string, ResConfig>();
        m_gameObjResources = new Dictionary<string, ResConfig>();
        m_sceneResources = new Dictionary<string, ResConfig>();
    }

    /// <summary>
    /// Returns null when the text is not a JSON object. The allresources key must be present, since
    /// the indexer throws KeyNotFoundException when it is missing; each group key inside it is
    /// optional.
    /// </summary>
    public static ResConfigCollection LoadFromString(string content)
    {
        ResConfigCollection retConfig = new ResConfigCollection();
        Dictionary<string, object> temp = MiniJSON.Json.Deserialize(content) as Dictionary<string, object>;
        if (temp == null)
        {
            Debug.Log("can not Change");
            return null;
        }

        Dictionary<string, object> allres = temp["allresources"] as Dictionary<string, object>;
        object fontresObjects = null;
        if (allres.TryGetValue("fontresources", out fontresObjects))
        {
            FillConfigs(retConfig.m_fontResources, fontresObjects);
        }

        object baseresObjects = null;
        if (allres.TryGetValue("baseresources", out baseresObjects))
        {
            FillConfigs(retConfig.m_baseResources, baseresObjects);
        }

        object windowresObjects = null;
        if (allres.TryGetValue("windowresources", out windowresObjects))
        {
            FillConfigs(retConfig.m_windowResources, windowresObjects);
        }

        object gameobjresObjects = null;
        if (allres.TryGetValue("gameObjects", out gameobjresObjects))
        {
            FillConfigs(retConfig.m_gameObjResources, gameobjresObjects);
        }

        object sceneobjresObjects = null;
        if (allres.TryGetValue("sceneObjects", out sceneobjresObjects))
        {
            FillConfigs(retConfig.m_sceneResources, sceneobjresObjects);
        }

        object other = null;
        if (allres.TryGetValue("otherresources", out other))
        {
            // The other group is filled inline with the same steps FillConfigs performs.
            List<object> temps = other as List<object>;
            foreach (Dictionary<string, object> eachRes in temps)
            {
                ResConfig res = new ResConfig();
                LoadEachConfig(res, eachRes);
                retConfig.m_otherResources[res.name] = res;
            }
        }

        return retConfig;
    }

    /// <summary>
    /// Every entry needs name, path, dependence and version keys, because the indexer throws on a
    /// missing one. A dependence value that is not a JSON array yields an empty list, and the
    /// foreach casts each array element to string.
    /// </summary>
    static private void LoadEachConfig(ResConfig res, Dictionary<string, object> eachRes)
    {
        res.name = eachRes["name"].ToString();
        res.path = eachRes["path"].ToString();

        //dependence
        List<object> depen = eachRes["dependence"] as List<object>;
        res.dependence = new List<string>();

        if (depen != null)
        {
            foreach (string each in depen)
            {
                res.dependence.Add(each);
            }
        }
        
        res.version = BaseDicUnity.GetFloat(eachRes["version"]);
    }

    /// <summary>
    /// infosObject is expected to be a JSON array of objects, and the foreach casts each element to
    /// a dictionary. Entries are keyed by name, so the last duplicate wins.
    /// </summary>
    static private void FillConfigs(Dictionary<string, ResConfig> configs, object infosObject)
    {
        List<object> resInfos = infosObject as List<object>;
        foreach (Dictionary<string, object> eachRes in resInfos)
        {
            ResConfig res = new ResConfig();
            LoadEachConfig(res, eachRes);
            configs[res.name] = res;
        }
    }
    
    /// <summary>
    /// Returns null when the text asset is missing or empty, since ReadTxtFileToString reports both
    /// cases as string.Empty.
    /// </summary>
    static public ResConfigCollection LoadFromAssetsFile()
    {
        string content = TxtHelper.ReadTxtFileToString("TxtFiles/resources");
        if (content != string.Empty)
        {
            ResConfigCollection ret = LoadFromString(content);
            return ret;
        }

        return null;
    }

    /// <summary>
    /// Every group is written, so an empty table becomes an empty array rather than a missing key.
    /// </summary>
    public string ResConfigCollectionToString()
    {
        List<object> fontres = ChangeResourceToStringList(FontResources);
        List<object> baseres = ChangeResourceToStringList(BaseResources);
        List<object> windowres = ChangeResourceToStringList(WindowResources);
        List<object> gameobjres = ChangeResourceToStringList(GameObjResources);
        List<object> sceneres = ChangeResourceToStringList(SceneResources);
        List<object> otherres = ChangeResourceToStringList(OtherResources);

        Dictionary<string, object> allRes = new Dictionary<string, object>();
        allRes["fontresources"] = fontres;
        allRes["baseresources"] = baseres;
        allRes["windowresources"] = windowres;
        allRes["gameObjects"] = gameobjres;
        allRes["sceneObjects"] = sceneres;
        allRes["otherresources"] = otherres;

        Dictionary<string, object> rest = new Dictionary<string, object>();
        rest["allresources"] = allRes;

        return MiniJSON.Json.Serialize(rest);
    }

    /// <summary>
    /// The array order follows the dictionary's enumeration order.
    /// </summary>
    public static List<object> ChangeResourceToStringList(Dictionary<string, ResConfig> resources)
    {
        List<object> ret = new List<object>();
        foreach (var element in resources)
        {
            ResConfig res = element.Value;
            Dictionary<string, object> element_ = ResConfigToString(res);
            if (element_ != null)
            {
                ret.Add(element_);
            }
        }

        return ret;
    }

    /// <summary>
    /// The dependence list is stored by reference, not copied, so later edits to the ResConfig show
    /// in this dictionary until it is serialized.
    /// </summary>
    public static Dictionary<string, object> ResConfigToString(ResConfig res)
    {
        Dictionary<string, object> ret = new Dictionary<string, object>();
        ret["name"] = res.name;
        ret["path"] = res.path;
        ret["dependence"] = res.dependence;
        ret["version"] = res.version;
        return ret;
    }

    /// <summary>
    /// Keeps only the base resources named in some window's dependence list. For example, windows
    /// depending on A and B, with base entries A and C, keep only A. Dependencies absent from the
    /// base table are skipped, and the other groups are untouched. The field gets a new dictionary,
    /// so anyone holding the old one still sees every entry.
    /// </summary>
    public void RemoveNotUserRes()
    {
        Dictionary<string, ResConfig> tempResourceConfig = new Dictionary<string, ResConfig>();
        foreach (var each in WindowResources)
        {
            ResConfig window = each.Value;
            foreach (string eachRes in window.dependence)
            {
                if (BaseResources.ContainsKey(eachRes))
                {
                    tempResourceConfig[eachRes] = BaseResources[eachRes];
                }
            }
        }

        m_baseResources = tempResourceConfig;
    }
}
