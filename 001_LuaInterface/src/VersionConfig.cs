/*
 * Parses a version manifest JSON into a VersionConfig. It holds an overall version, name-keyed
 * tables of basedll and txts entries, and one resources entry; each entry is a VersionConfigItem
 * with a name, a path and a version. LoadFromJson is the only way to build a VersionConfig, since
 * its constructor is private, and it fills every table before returning. Missing optional sections
 * leave empty tables or a default item rather than null.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersionConfigItem
{
    public string name         = string.Empty;
    public string path         = string.Empty;
    public float  version;

    public VersionConfigItem()
    {

    }

    /// <summary>
    /// A null info keeps every default. Each key is optional, so a missing name stays string.Empty
    /// and a missing version stays 0.
    /// </summary>
    public void initFromDictory(Dictionary<string, object> info)
    {
        if (info != null)
        {
            if (info.ContainsKey("name"))
            {
                name = info["name"].ToString();
            }
            if (info.ContainsKey("path"))
            {
                path = info["path"].ToString();
            }

            object versionTemp = null;
            if (info.TryGetValue("version", out versionTemp))
            {
                version = BaseDicUnity.GetFloat(versionTemp);
            }

        }
    }

}

public class VersionConfig
{
    private float                                    m_version;
    private Dictionary<string, VersionConfigItem>   m_basedll;
    private Dictionary<string, VersionConfigItem>   m_txts;
    private VersionConfigItem                      m_resources;

    private VersionConfig()
    {
    }

    public float Version
    {
        get
        {
            return m_version;
        }
    }

    public Dictionary<string, VersionConfigItem> Basedll
    {
        get
        {
            return m_basedll;
        }
    }

    public Dictionary<string, VersionConfigItem> Txts
    {
        get
        {
            return m_txts;
        }
    }

    public VersionConfigItem Resources
    {
        get
        {
            return m_resources;
        }
    }

    /// <summary>
    /// Returns null when the text is not a JSON object or has no version key. Entries are added
    /// with Add, so two basedll or txts entries with the same name throw ArgumentException. An
    /// entry without a name is keyed by string.Empty. The foreach casts each list element to a
    /// dictionary.
    /// </summary>
    public static VersionConfig LoadFromJson(string json)
    {
        VersionConfig config = new VersionConfig();

        Dictionary<string, object> info = MiniJSON.Json.Deserialize(json) as Dictionary<string, object>;

        if (info == null)
        {
            return null;
        }

        object version = null;
        if (info.TryGetValue("version", out version))
        {
            config.m_version = BaseDicUnity.GetFloat(version);
        }
        else
        {
            Debug.LogError("do not contain key version");
            return null;
        }

        config.m_basedll = new Dictionary<string, VersionConfigItem>();

        object temp = null;
        if (info.TryGetValue("basedll", out temp))
        {
            
            List<object> temps = temp as List<object>;
            if (temps != null)
            {
                foreach (Dictionary<string, object> each in temps)
                {
                    VersionConfigItem item = new VersionConfigItem();
                    item.initFromDictory(each);

                    config.m_basedll.Add(item.name, item);
                }
            }
        }

        object txts = null;
        config.m_txts = new Dictionary<string, VersionConfigItem>();
        if (info.TryGetValue("txts", out txts))
        {
            List<object> txtsObject = txts as List<object>;
            if (txtsObject != null)
            {
                foreach (Dictionary<string, object> each in txtsObject)
                {
                    VersionConfigItem item = new VersionConfigItem();
                    item.initFromDictory(each);
                    config.m_txts.Add(item.name, item);
                }
            }
        }

        object resoures = null;
        // The item is created even when resources is absent or not an object, so Resources is
        // never null after a successful load.
        config.m_resources = new VersionConfigItem();
        if (info.TryGetValue("resources", out resoures))
        {
            Dictionary<string, object> eachRes = resoures as Dictionary<string, object>;

            config.m_resources.initFromDictory(eachRes);
        }

        return config;
    }
}
