/*
 * Stores battle formations as JSON in the app's persistent data folder. LoadFromFile reads the
 * file and parses it with LoadFromJson, falling back to four empty formations on a missing file or
 * any error, and Save writes ChangeToJson's output back over the file. Each formation is a list of
 * unit entries holding soldier type, hero flag, column, row and hero object id.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// One unit's placement; in the JSON it is a number array in the order soldierType, bHero, col,
/// row, heroObjId.
/// </summary>
public class BaseArrayInfo
{
    public int soldierType;
    public int col;
    public int row;
    public int bHero;
    public int heroObjId;
}
public class BattleArray
{
    /// <summary>
    /// Outer list holds one entry per formation, inner list the units placed in it.
    /// </summary>
    private List<List<BaseArrayInfo>> m_arrayList;//for save the battle list

    public List<List<BaseArrayInfo>> ArrayList
    {
        get { return m_arrayList; }
        set { m_arrayList = value; }
    }
    /// <summary>
    /// Private, so instances come only from LoadFromFile; the outer list starts empty.
    /// </summary>
    private BattleArray()
    {

        if (m_arrayList == null)
        {
            m_arrayList = new List<List<BaseArrayInfo>>();
        }
    }

    /// <summary>
    /// Expects an object whose "json" key holds an array of formations, each an array of number
    /// arrays. A missing key leaves no parsed formations; input that is not an object leaves ret
    /// null and throws, which LoadFromFile catches. Afterwards the list is padded to four, e.g. two
    /// parsed formations gain two empty ones, while more than four are all kept.
    /// </summary>
    public void LoadFromJson(string s)
    {
        m_arrayList = new List<List<BaseArrayInfo>>();
        Dictionary<string, object> ret = Json.Deserialize(s) as Dictionary<string, object>;

        if (ret.ContainsKey("json"))
        {
            List<object> arrayList = ret["json"] as List<object>;
            foreach (List<object> item1 in arrayList)
            {
                List<BaseArrayInfo> array = new List<BaseArrayInfo>();
                foreach (List<object> item2 in item1)
                {
                    // Entries with four or fewer values are skipped; values past the fifth are
                    // ignored.
                    if (item2.Count > 4)
                    {
                        BaseArrayInfo instaceInfo = new BaseArrayInfo();
                        instaceInfo.soldierType = (int)item2[0];
                        instaceInfo.bHero = (int)item2[1];
                        instaceInfo.col = (int)item2[2];
                        instaceInfo.row = (int)item2[3];
                        instaceInfo.heroObjId = (int)item2[4];
                        array.Add(instaceInfo);
                    }

                }
                m_arrayList.Add(array);
            }
        }
        for (int arrayIndex = m_arrayList.Count; arrayIndex < 4; arrayIndex++)
        {
            List<BaseArrayInfo> item1 = new List<BaseArrayInfo>();
            m_arrayList.Add(item1);
        }

    }

    /// <summary>
    /// Writes every entry in the same five-field order LoadFromJson reads, and empty formations
    /// become empty arrays, so the formation count survives a save and reload.
    /// </summary>
    private string ChangeToJson()
    {
        Dictionary<string, object> ret = new Dictionary<string, object>();
        List<List<List<int>>> arrayList = new List<List<List<int>>>();
        foreach (List<BaseArrayInfo> item1 in m_arrayList)
        {
            List<List<int>> array = new List<List<int>>();
            foreach (BaseArrayInfo item2 in item1)
            {
                List<int> instaceInfo = new List<int>();
                instaceInfo.Add(item2.soldierType);
                instaceInfo.Add(item2.bHero);
                instaceInfo.Add(item2.col);
                instaceInfo.Add(item2.row);
                instaceInfo.Add(item2.heroObjId);
                array.Add(instaceInfo);
            }
            arrayList.Add(array);
        }
        ret["json"] = arrayList;
        return Json.Serialize(ret);
    }

    /// <summary>
    /// 获取配置文件，如果没有创建默认值
    /// </summary>
    /// <returns></returns>
    public static BattleArray LoadFromFile()
    {
        string configPath = Path.Combine(Application.persistentDataPath, "BattleArray.data");
        BattleArray item = null;
        Debug.Log(configPath);
        // A missing file skips parsing and falls through to the default layout.
        if (File.Exists(configPath))
        {

            StreamReader r = File.OpenText(configPath);
            string jsonString = r.ReadToEnd();
            Debug.Log(jsonString);

            // Any parse or cast failure discards the partly filled object so the default layout
            // below is used instead.
            try
            {
                item = new BattleArray();
                item.LoadFromJson(jsonString);
                r.Close();
            }
            catch (System.Exception)
            {
                item = null;
                r.Close();
            }

        }
        // The default of four empty formations matches the padding done in LoadFromJson.
        if (item == null)
        {
            item = new BattleArray();
            for (int index = 0; index < 4; index++)
            {
                List<BaseArrayInfo> item1 = new List<BaseArrayInfo>();
                item.ArrayList.Add(item1);
            }
        }
        return item;
    }

    /// <summary>
    /// 保存配置文件
    /// </summary>
    public void Save()
    {
        try
        {
            string configPath = Path.Combine(Application.persistentDataPath, "BattleArray.data");
            StreamWriter w;
            FileInfo defaultFile = new FileInfo(configPath);
            Debug.Log(configPath);
            // FileInfo.Delete does not throw when the file is absent, so the first save also
            // works; the file is then recreated holding the JSON plus a newline.
            defaultFile.Delete();
            w = defaultFile.CreateText();
            string jsonString = ChangeToJson();
            Debug.Log(jsonString);
            w.WriteLine(jsonString);
            w.Close();
        }
        catch (System.Exception ex)
        {
            // Exceptions are only logged, so Save returns normally whether or not the write
            // succeeded.
            Debug.Log(ex.Message);
        }
    }
}
