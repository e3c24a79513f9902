/*
 * Checks for and applies updates when the component starts, then switches to the login level.
 * Awake reads the local version descriptor, preferring the copy in persistent storage over the one
 * bundled under Resources, and starts a coroutine that fetches the remote descriptor. If the
 * remote top-level version is higher, changed Basedll and Txts entries are downloaded into
 * persistent storage. The code then compares old and new resource config collections and fetches
 * changed asset bundles through Unity's cache. It finally loads the login view, its dependencies
 * and the login scene. The steps run as chained coroutines that share state through the fields
 * below.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
public class VersionUpdate : MonoBehaviour
{
	
	/// <summary>
	/// Local descriptor from Awake; every comparison treats it as the baseline.
	/// </summary>
	VersionConfig m_currentVersionConfig;
	/// <summary>
	/// Remote descriptor parsed in GetLatestInfo; set to null when that download reports an error.
	/// </summary>
	VersionConfig m_newVersionConfig;
	string versionInfoPath=string.Empty;
    bool m_beUpdateSuccefully;
    int m_totalNum;
    /// <summary>
    /// Queue of Basedll and Txts entries that are newer remotely or missing locally, filled by
    /// UpdateBinaryData.
    /// </summary>
    List<VersionConfigItem> m_needUpdataConfig = new List<VersionConfigItem>();
    /// <summary>
    /// Resource config read from persistent storage, or from the assets file when no persisted copy
    /// exists.
    /// </summary>
    ResConfigCollection m_currentResConfigCollection;
    /// <summary>
    /// Remote resource config; StartLoginView reads its window and base entries after the
    /// downloads.
    /// </summary>
    ResConfigCollection m_newresConfigCollection;
	// Use this for initialization
	void Awake () {
		Debug.Log(Application.platform.ToString());
		versionInfoPath=Application.persistentDataPath+"/versionInfo.txt";
		// A persisted descriptor takes precedence over the one bundled with the build.
		if(File.Exists(versionInfoPath)){
			string s=File.ReadAllText(versionInfoPath);
			m_currentVersionConfig=VersionConfig.LoadFromJson(s);
		}else{
			TextAsset text=Resources.Load("TxtFiles/versionInfo",typeof(TextAsset)) as TextAsset;
			m_currentVersionConfig=VersionConfig.LoadFromJson(text.text);
		}
        // When parsing yields null, no coroutine is started, so no download happens and no level
        // is loaded.
        if (m_currentVersionConfig == null)
        {
            Debug.LogError("do not contain versionInfo");
            return;
        }
        StartCoroutine(GetLatestInfo());
	}
	
	
	IEnumerator GetLatestInfo(){
        WWW versionWWW = new WWW(WWWPathManager.BasePath + "/versionInfo.txt");
        yield return versionWWW;
        // A non-null error marks the request as failed; the text is still logged before the
        // failure path runs.
        if (versionWWW.error != null)
        {
            Debug.Log(versionWWW.text);
            Debug.Log(versionWWW.error + "\n" + versionWWW.url);
            m_newVersionConfig = null;
            GetLatestInfoOver(false);
        }
        else
        {
            string newContent=versionWWW.text;
            m_newVersionConfig = VersionConfig.LoadFromJson(newContent);
            Debug.Log(newContent);
            GetLatestInfoOver(true);
        }
	}
    private void GetLatestInfoOver(bool bFinistSuccefully)
    {
        if (bFinistSuccefully)
        {
            // Only a strictly higher remote version triggers an update; for example, remote 3
            // against local 2 updates, while 2 against 2 goes straight to the login level.
            if (m_newVersionConfig.Version > m_currentVersionConfig.Version)
            {
                Debug.LogError("m_newVersionConfig.Version " + m_newVersionConfig.Version);
                Debug.LogError("m_currentVersionConfig.Version " + m_currentVersionConfig.Version);
                StartCoroutine(UpdateBinaryData());
            }
            else
            {
                UpdateOver();
            }
        }
        else
        {
            Debug.Log("GetLatestInfoOver error");
            m_beUpdateSuccefully = false;
            UpdateOver();
        }
    }

    /// <summary>
    /// Builds the download queue, writes each text file under persistentDataPath, then hands over
    /// to the resource phase.
    /// </summary>
    IEnumerator UpdateBinaryData()
    {
        //find need cache file
        foreach(KeyValuePair<string,VersionConfigItem> kv in m_newVersionConfig.Basedll){
            VersionConfigItem item=kv.Value;
            // If the local version is 1 and the remote version is 2, the entry is queued; an entry
            // missing locally is queued whatever its version.
            if(m_currentVersionConfig.Basedll.ContainsKey(item.name)){
                if(item.version>m_currentVersionConfig.Basedll[item.name].version){
                    m_needUpdataConfig.Add(item);
                }
            }else{
                Debug.Log("currentVersionConfig.Basedll do not containkey "+item.name);
                m_needUpdataConfig.Add(item);
            }
        }

        foreach(KeyValuePair<string,VersionConfigItem> kv in m_newVersionConfig.Txts){
            VersionConfigItem item=kv.Value;
            if(m_currentVersionConfig.Txts.ContainsKey(item.name)){
                if(item.version>m_currentVersionConfig.Txts[item.name].version){
                    m_needUpdataConfig.Add(item);
                }
            }else{
                Debug.Log("currentVersionConfig.Txts do not containkey "+item.name);
                m_needUpdataConfig.Add(item);
            }
        }

        Debug.Log("start Update "+m_needUpdataConfig.Count);
        // cache need cache file
        for(int index=0;index<m_needUpdataConfig.Count;index++){
            VersionConfigItem configFile = m_needUpdataConfig[index];
            // The remaining count runs down, so three queued files log 3, 2 and 1.
            StartUpdateFile(configFile.name, m_needUpdataConfig.Count - index);
            // No separator is inserted, so configFile.path supplies the leading slash for both the
            // URL and the local path.
            WWW fileWWW = new WWW(WWWPathManager.BasePath + configFile.path+".txt");
            yield return fileWWW;
            if (fileWWW.error != null)
            {
                Debug.Log(fileWWW.error);
                GetLatestInfoOver(false);
                yield return false;
            }
            else
            {
                string newPath=Application.persistentDataPath+configFile.path+".txt";
                Debug.Log(newPath);
                // Paths that resolve outside persistentDataPath, for example through "..", are
                // logged and not written.
                if (IsInsideFolder(Application.persistentDataPath, newPath))
                {
                    BaseFileUnity.WriteToFile(newPath, fileWWW.bytes);
                }
                else
                {
                    Debug.LogError("file path is outside persistentDataPath " + configFile.path);
                }
            }
        }
        foreach (KeyValuePair<string, VersionConfigItem> kv in m_newVersionConfig.Basedll)
        {

        }
        // The resource phase runs as its own coroutine; this one does not wait for it.
        StartCoroutine(UpdateResourcesFile());
        yield return true;
    }
    // Update Resources file ,if beneed.
    IEnumerator UpdateResourcesFile()
    {
        //更新pakge文件
        Debug.Log(m_newVersionConfig.Resources.version);
        Debug.Log(m_currentVersionConfig.Resources.version);
        // Resources has its own version, separate from the descriptor's top-level version.
        if (m_newVersionConfig.Resources.version > m_currentVersionConfig.Resources.version)
        {
            // The local resource config sits at the same relative path as the remote one, with
            // ".txt" appended.
            string resourcePath = Application.persistentDataPath + m_newVersionConfig.Resources.path + ".txt";
            m_currentResConfigCollection = null;
            if (File.Exists(resourcePath))
            {
                string config = File.ReadAllText(resourcePath);
                m_currentResConfigCollection = ResConfigCollection.LoadFromString(config);
            }
            else
            {
                m_currentResConfigCollection = ResConfigCollection.LoadFromAssetsFile();
            }
            if (m_currentResConfigCollection == null)
            {
                Debug.Log("currentResConfigCollection LoadError");
                GetLatestInfoOver(false);
                yield return true;
            }

            //下载新的ResourceConfig文件
            m_newresConfigCollection = null;
            // The new resource config is fetched from the same relative path under BasePath.
            WWW fileWWW = new WWW(WWWPathManager.BasePath + m_newVersionConfig.Resources.path + ".txt");
            yield return fileWWW;
            if (fileWWW.error != null)
            {
                Debug.Log(fileWWW.error);
                GetLatestInfoOver(false);
                yield return false;
            }
            else
            {
                Debug.Log(fileWWW.text);
                m_newresConfigCollection = ResConfigCollection.LoadFromString(fileWWW.text);
            }
            if (m_newresConfigCollection == null)
            {
                Debug.Log("newresConfigCollection LoadError");
                GetLatestInfoOver(false);
                yield return false;
            }

            //通过比较新老resources ,决定是否跟新
            List<ResConfig> needUpdateConfigs = GetNeedUpdateResource(m_currentResConfigCollection, m_newresConfigCollection);

            //update resources
            StartCoroutine(UpdateResource(needUpdateConfigs));



        }
        else
        {
            // An unchanged Resources version takes the failure branch of GetLatestInfoOver, which
            // also ends in UpdateOver.
            GetLatestInfoOver(false);
        }
        yield return true;


    }
    /// <summary>
    /// Downloads run one at a time, and each waits for the previous one. The login view is loaded
    /// only after all of them.
    /// </summary>
    IEnumerator UpdateResource(List<ResConfig> needUpdateConfigs)
    {
        string errorfiles = string.Empty;
        int count=needUpdateConfigs.Count;
        for (int index = 0; index < count; index++)
        {
            ResConfig resourceItem = needUpdateConfigs[index];
            StartUpdateFile(resourceItem.name, count- index);
            // Bundle URLs follow the layout BasePath + "/Assets" + path + ".unity3d";
            // StartLoginView uses the same layout.
            string url = WWWPathManager.BasePath  + "/Assets" + resourceItem.path+".unity3d";
			
            yield return StartCoroutine(DownLoadResource(url, resourceItem.version));
        }
		//加载LoginView资源
		yield return StartCoroutine(StartLoginView());
        
    }
    IEnumerator StartLoginView()
    {
        // The dictionary indexer throws if "LoginView" or a dependence name is missing from the
        // new config.
        ResConfig resourcewinItem = m_newresConfigCollection.WindowResources["LoginView"];
		
        foreach (string dep in resourcewinItem.dependence)
        {
            Debug.Log(dep);
            ResConfig resourcedep = m_newresConfigCollection.BaseResources[dep];
            string url = WWWPathManager.BasePath + "/Assets"+ resourcedep.path + ".unity3d";

            yield return StartCoroutine(LoadResource(url,resourcedep.version));
            WWW wwwFile = null;
            // The lookup succeeds only when DownLoadResource stored the request, which happens
            // after a successful download.
            if (WWWLoader.WWWResource.TryGetValue(url, out wwwFile))
            {
                wwwFile.assetBundle.LoadAll();
            }
            else
            {
                Debug.Log(url + "   do not exist");
            }
        }

        string loginViewUrl = WWWPathManager.BasePath + "/Assets"+ resourcewinItem.path + ".unity3d";
        yield return StartCoroutine(LoadResource(loginViewUrl,resourcewinItem.version));
        

        //加载场景取真正的url
        string loginSceneUrl = WWWPathManager.BasePath + "/Assets/Scene/LoginXuy.unity3d";
        // A fixed version of 12 gives cache version 12000 in DownLoadResource.
        yield return StartCoroutine(LoadResource(loginSceneUrl, 12f));
        
        UpdateOver();
    }
    /// <summary>
    /// Downloads the bundle, or reuses a stored one, and then loads all of its assets.
    /// </summary>
    IEnumerator LoadResource(string url,float version)
    {
        Debug.Log(url);
        yield return StartCoroutine(DownLoadResource(url, version));
        WWW wwwFile = null;
        if (WWWLoader.WWWResource.TryGetValue(url, out wwwFile))
        {
            wwwFile.assetBundle.LoadAll();
        }
        else
        {
            Debug.Log(url + "   do not exist");
        }
    }
    /// <summary>
    /// Combines the base, window and other categories, in that order, into one list.
    /// </summary>
    List<ResConfig> GetNeedUpdateResource(ResConfigCollection oldRCCollection,ResConfigCollection newRCCollection){
        List<ResConfig> needUpdateConfigs = new List<ResConfig>();
        GetUpdateReconfig(oldRCCollection.BaseResources, newRCCollection.BaseResources, needUpdateConfigs);
        GetUpdateReconfig(oldRCCollection.WindowResources, newRCCollection.WindowResources, needUpdateConfigs);
        GetUpdateReconfig(oldRCCollection.OtherResources, newRCCollection.OtherResources, needUpdateConfigs);
        return needUpdateConfigs;
    }
    /// <summary>
    /// For each new entry, old version 2 against new version 3 adds the entry, 3 against 3 skips
    /// it, and a name absent from the old config adds it.
    /// </summary>
    void GetUpdateReconfig(Dictionary<string, ResConfig> oldResources, Dictionary<string, ResConfig> newResources, List<ResConfig> needUpdateConfigs)
    {
        foreach (KeyValuePair<string, ResConfig> kv in newResources)
        {
            ResConfig config = kv.Value;
            if (oldResources.ContainsKey(config.name))
            {
                if (newResources[config.name].version > oldResources[config.name].version)
                {
                    needUpdateConfigs.Add(newResources[config.name]);
                }
            }
            else
            {

                needUpdateConfigs.Add(newResources[config.name]);
            }
        }
    }


    /// <summary>
    /// Normalises the base to a full path with exactly one trailing separator, so "/data/app" does
    /// not accept "/data/app2/x". The comparison is ordinal, so it is case-sensitive.
    /// </summary>
    private static bool IsInsideFolder(string baseFolder, string path)
    {
        string root = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(root, System.StringComparison.Ordinal);
    }

    void StartUpdateFile(string name, int retainNum)
    {
        Debug.Log("start Update File " + name+" retain num:"+retainNum);
    }


    /// <summary>
    /// Every path that reaches here loads "LoginXuy", whether or not the update succeeded.
    /// </summary>
    void UpdateOver()
    {
        Application.LoadLevel("LoginXuy");
    }


    
	
	/// <summary>
	/// Downloads a fixed list of bundles at version 10. Each call appends to the shared list, and
	/// the repeated ChinestFont URL is skipped when its first download has already been stored.
	/// </summary>
	IEnumerator startTest(){
		list.Add(WWWPathManager.BasePath + "/Assets/Scene/Fonts/Chinese/3500new.unity3d");
		list.Add(WWWPathManager.BasePath + "/Assets/Scene/Fonts/Chinese/ChinestFont.unity3d");
		list.Add(WWWPathManager.BasePath + "/Assets/Scene/Fonts/Chinese/ChinestFont.unity3d");
		list.Add(WWWPathManager.BasePath + "/Assets/Scene/Atlas/Windows/Released_ConfigWindow/ConfigWindowAtlas.unity3d");
		list.Add(WWWPathManager.BasePath + "/Assets/Scene/Resources/Windows/Common/ConfigWindow.unity3d");
		list.Add(WWWPathManager.BasePath + "/Assets/Scene/MainScene.unity3d");
		foreach(string dep in list){
			Debug.Log(dep);
			yield return StartCoroutine(DownLoadResource(dep,10f));
		}
		UpdateOver();
		yield return 0;
	}
	
	private List<string> list = new List<string>();
   
    /// <summary>
    /// URLs already stored in WWWLoader.WWWResource are not requested again. Otherwise the version
    /// is scaled by 1000 and truncated, so 1.5 gives 1500 and 1.0005 gives 1000.
    /// </summary>
    IEnumerator DownLoadResource(string url,float version)
    {
		if (WWWLoader.WWWResource.ContainsKey(url))
        {
            yield return 0;
        }
        else
        {
            Debug.Log(url+version);
            WWW filedepWWW = WWW.LoadFromCacheOrDownload(url, (int)(1000*version));
            yield return filedepWWW;
            // Failed requests go to DownLoadFaild and are not stored, so later lookups for that
            // URL miss.
            if(filedepWWW.error!=null)
            {
                DownLoadFaild(filedepWWW);
            }else{
           		WWWLoader.WWWResource[url]=filedepWWW;
    			Debug.Log(url);
            }
        }
    }

   
  

    void DownLoadFaild(WWW wwwFile)
    {
       
    }



}
