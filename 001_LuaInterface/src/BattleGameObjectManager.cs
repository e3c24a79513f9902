/*
 * Builds and recycles battle visuals (soldiers, heroes, skills, arrows and the qiu weapon) through
 * MyPoolManager pools named by a kind prefix plus an id or skill name and, for units, the owner
 * type. Each getter first spawns from its pool; on a miss it loads a prefab from Resources, or
 * from WWWLoader for ordinary soldiers, registers it with SetPrefab and spawns again. It then
 * activates the object and stores the pool name on it. Soldier animation parts come from the
 * lazily parsed SoldierConfig JSON and hero prefab overrides from heroConfig. FreeAll clears both
 * the pools and the skill preload record.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Holoville.HOTween.Plugins;

public class BattleGameObjectManager
{

    public BattleGameObjectManager()
    {

    }
    /// <summary>
    /// Resources folders for each kind of prefab; the loaded path is the folder plus a prefab name,
    /// e.g. Battle/Heros/Hero12.
    /// </summary>
    static string m_soldierBasePath = "Battle/Soldiers/";
    static string m_heroBasePath = "Battle/Heros/";
    static string m_arrowBasePath = "Battle/Arrows/";
    static string m_skillBasePath = "Battle/Skills/";

    /// <summary>
    /// Prefixes of pool names; the DespanAll methods hand these same prefixes to
    /// DespanObjectsByCondition, so every pool name of a kind is built to start with its prefix.
    /// </summary>
    static string m_BaseSoldierPoolName = "soldier";
    static string m_BaseSkillPoolName = "skill";
    static string m_BaseArrowPoolName = "arrow";


    /// <summary>
    /// Pool names already preloaded by LoadSkillResource; FreeAll clears it together with the
    /// pools, so a later preload runs again.
    /// </summary>
    static Dictionary<string, bool> m_bInited = new Dictionary<string, bool>();

    public static void FreeAll()
    {
        m_bInited.Clear();
       MyPoolManager.GetInstance().Clear();
    }
    /// <summary>
    /// Length of the prefix that keys each SoldierConfig entry, also passed with that dictionary to
    /// SpriteUnity.ResetAnimationWithCondition.
    /// </summary>
    static int partSubIndex = 4;
    static Dictionary<string, object> m_soldierConfigData = null;
    public static Dictionary<string, object> SoldierConfigData
    {
        get
        {
            // Parsed once on first access; if the JSON is not a top-level object the cast yields
            // null, and the file is read again on the next access.
            if (m_soldierConfigData == null)
            {
                string content = TxtHelper.ReadTxtFileToString("TxtFiles/SoldierConfig");
                m_soldierConfigData = Json.Deserialize(content) as Dictionary<string, object>;
            }
            return m_soldierConfigData;
        }
    }
    static Dictionary<string, string> m_heroSpecialInfo = null;
    public static Dictionary<string, string> HeroSpecialInfo
    {
        get
        {
            if (m_heroSpecialInfo == null)
            {
                // The dictionary is created before loading, so a missing heroConfig asset leaves
                // it empty rather than null and the load is not retried.
                m_heroSpecialInfo = new Dictionary<string, string>();
                TextAsset command = Resources.Load("TxtFiles/heroConfig") as TextAsset;
                if (command != null)
                {
                    string content = command.text;
                    Dictionary<string, object> data = Json.Deserialize(content) as Dictionary<string, object>;
                    foreach (KeyValuePair<string, object> key in data)
                    {
                        // Values are flattened with ToString; GetHeroBySoldierId uses them as
                        // prefab names under Battle/Heros/.
                        m_heroSpecialInfo[key.Key] = key.Value.ToString();
                    }
                }
            }
            return m_heroSpecialInfo;
        }
    }
    /// <summary>
    /// Returns the soldier's config strings keyed by their first partSubIndex characters, or null
    /// when the id has no list. Each element must be a string at least four characters long for the
    /// cast and Substring(0, 4), and a later string with the same prefix replaces the earlier one.
    /// </summary>
    static Dictionary<string, string> GetConfigDicWithSoldierId(int soldierId)
    {
        Dictionary<string, string> m = new Dictionary<string, string>();

        List<object> strList = DictionaryUnity.GetSafeListValue(SoldierConfigData, soldierId.ToString());
        if (strList != null)
        {
            foreach (string s in strList)
            {
                string key = s.Substring(0, partSubIndex);
                m[key] = s;
            }
            return m;
        }
        return null;
    }
    /// <summary>
    /// Spawns a skill from pool "skill" plus GetSkillName. If the spawn returns null for a pool
    /// that BeContain already reports, nothing is loaded and the method returns null.
    /// </summary>
    public static LGSkill GetSkillByType(SkillType type, int level,Transform parent)
    {
        LGSkill skill = null;
        string poolName = m_BaseSkillPoolName + GetSkillName(type, level);
        Transform pItem = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
        if (pItem != null)
        {
            skill = pItem.gameObject.GetComponent<LGSkill>();
        }
        else
        {
            string temp = m_skillBasePath + GetSkillName(type, level);
            if (!MyPoolManager.GetInstance().BeContain(poolName))
            {
                GameObject go = Resources.Load(temp) as GameObject;
                if (go == null)
                {
                    Debug.LogError("Can not find path  " + temp);
                }
                else
                {
                    MyPoolManager.GetInstance().SetPrefab(poolName, go.transform);
                    Transform gotempNew = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
                    skill = gotempNew.gameObject.GetComponent<LGSkill>();
                }
            }

        }
        if (skill == null)
        {
            Debug.LogWarning("do not contain BaseSwfSkill");
            return null;
        }
        // The object is activated, reparented (parent may be null, as in LoadSkillResource) and
        // given its pool name, so the pool name travels with the instance.
        NGUITools.SetActive(skill.gameObject, true);
        skill.gameObject.transform.parent = parent;
        skill.skillPoolName = poolName;
        return skill;
    }

    public static void DespanAllSkill()
    {
        MyPoolManager.GetInstance().DespanObjectsByCondition(m_BaseSkillPoolName);
    }
    /// <summary>
    /// Preloads a skill once per pool name by spawning one instance, which creates the pool and
    /// loads the prefab, and despawning it at once. The name is recorded even when loading fails,
    /// so a missing prefab is not retried until FreeAll.
    /// </summary>
    public static void LoadSkillResource(SkillType type, int level)
    {
        string poolName = m_BaseSkillPoolName + GetSkillName(type, level);
        if (!m_bInited.ContainsKey(poolName))
        {
            LGSkill skill = GetSkillByType(type, level, null);
            if (skill != null)
            {
                skill.Despawn();
            }
            m_bInited[poolName] = true;
        }

    }
    public static SoldierSprite GetSoldierBySoldierType(int type)
    {
        return GetSoldierBySoldierType(type, OwenType.MineType);
    }
    public static SoldierSprite GetSoldierBySoldierType(int soldierId, OwenType ownType)
    {
        SoldierSprite spriteSoldier = null;
        // Ids above heroStartNum are heroes; e.g. 10012 goes to the hero loader, while 10000
        // itself and 305 go to the soldier loader.
        if (soldierId > heroStartNum)
        {
            spriteSoldier = GetHeroBySoldierId(soldierId, ownType);
        }
        else
        {
            spriteSoldier = GetSoldierBySoldierId(soldierId, ownType);
        }
        return spriteSoldier;
    }
    /// <summary>
    /// Loads Battle/Heros/Hero followed by the id minus 10000 for any owner type and spawns one
    /// sprite; unlike GetHeroBySoldierId it ignores HeroSpecialInfo and the z prefix.
    /// </summary>
    static SoldierSprite LoadHeroRessource(int soldierId, OwenType ownType)
    {
        SoldierSprite spriteSoldier = null;
        string poolName = m_BaseSoldierPoolName + soldierId + ownType.ToString();
        int heroId = soldierId - heroStartNum;

        string temp = m_heroBasePath + "Hero" + heroId;
        GameObject GameObjTemp = null;
        GameObjTemp = Resources.Load(temp) as GameObject;
        if (GameObjTemp == null)
        {
            Debug.LogError("Can not find path  " + temp);

            return null;
        }
        MyPoolManager.GetInstance().SetPrefab(poolName, GameObjTemp.transform);
        Transform gotemp = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);


        spriteSoldier = gotemp.gameObject.GetComponent<SoldierSprite>();
        spriteSoldier.poolItemName = poolName;
        return spriteSoldier;
    }

    /// <summary>
    /// Offset separating hero ids from soldier ids; BattleSoldierManager adds it to a hero type to
    /// form the soldier id.
    /// </summary>
    public static int heroStartNum = 10000;

    static SoldierSprite GetHeroBySoldierId(int soldierId, OwenType ownType)
    {
        string poolName = m_BaseSoldierPoolName + soldierId + ownType.ToString();
        int heroId = soldierId - heroStartNum;
        SoldierSprite spriteSoldier = null;
        Transform go = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
        if (go != null)
        {
            spriteSoldier = go.gameObject.GetComponent<SoldierSprite>();
            spriteSoldier.poolItemName = poolName;
        }
        else
        {
            // Picks the prefab path on a pool miss: the heroConfig name if the id is listed, else
            // Hero plus heroId; non-MineType owners get the same name with z in front. E.g. 10012
            // for an enemy with no special entry loads Battle/Heros/zHero12.
            string temp = string.Empty;
            if (HeroSpecialInfo.ContainsKey(soldierId.ToString()))
            {
                if (ownType == OwenType.MineType)
                {
                    temp = m_heroBasePath + HeroSpecialInfo[soldierId.ToString()];
                }
                else
                {
                    temp = m_heroBasePath + "z" + HeroSpecialInfo[soldierId.ToString()];
                }
            }
            else if (ownType == OwenType.MineType)
            {
                temp = m_heroBasePath + "Hero" + heroId;
            }
            else
            {
                temp = m_heroBasePath + "zHero" + heroId;
            }


            GameObject GameObjTemp = null;
            GameObjTemp = Resources.Load(temp) as GameObject;

            if (GameObjTemp == null)
            {
                Debug.LogError("Can not find path  " + temp);

                return null;
            }
            MyPoolManager.GetInstance().SetPrefab(poolName, GameObjTemp.transform);
            Transform gotemp = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);


            spriteSoldier = gotemp.gameObject.GetComponent<SoldierSprite>();
            spriteSoldier.poolItemName = poolName;
        }

        if (spriteSoldier == null)
        {
            Debug.LogWarning("do not contain SoldierSprite");
        }
        else
        {
            NGUITools.SetActive(spriteSoldier.gameObject, true);
        }
        return spriteSoldier;
    }
    /// <summary>
    /// The recycled instance gets the AnimationId stored on the pool's prefab, which
    /// LoadSoldierRessource replaces with a configured instance; if that id differs from soldierId,
    /// RemoveOldSoldiers runs and a fresh sprite is loaded.
    /// </summary>
    static SoldierSprite GetSoldierBySoldierId(int soldierId, OwenType ownType)
    {
        SoldierSprite spriteSoldier = null;
        string poolName = m_BaseSoldierPoolName + soldierId + ownType.ToString();
        Transform done = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
        if (done != null)
        {
            Transform goTemp = MyPoolManager.GetInstance().GetPrefab(poolName);
            SoldierSprite sTemp = goTemp.gameObject.GetComponent<SoldierSprite>();
            spriteSoldier = done.gameObject.GetComponent<SoldierSprite>();
            spriteSoldier.AnimationId = sTemp.AnimationId;
            if (spriteSoldier.AnimationId != soldierId)
            {
                RemoveOldSoldiers(soldierId, ownType);
                spriteSoldier = LoadSoldierRessource(soldierId, ownType);
            }

        }
        else
        {
            spriteSoldier = LoadSoldierRessource(soldierId, ownType);
        }
        if (spriteSoldier == null)
        {
            Debug.LogWarning("do not contain SoldierSprite");
        }
        else
        {
            NGUITools.SetActive(spriteSoldier.gameObject, true);
        }
        return spriteSoldier;
    }
    static SoldierSprite LoadSoldierRessource(int soldierId, OwenType ownType)
    {
        // Integer division picks the shared prefab family: soldier 305 uses Soldiersnew3
        // (zSoldiersnew3 for non-MineType owners) from WWWLoader, in pool soldier305MineType.
        int type = soldierId / 100;
        SoldierSprite spriteSoldier = null;
        string poolName = m_BaseSoldierPoolName + soldierId + ownType.ToString();

        GameObject GameObjToPool = null;
        string name = string.Empty;
        if (ownType == OwenType.MineType)
        {
            name = "Soldiersnew" + type;
        }
        else
        {
            name = "zSoldiersnew" + type;
        }
        GameObjToPool = WWWLoader.GetPreByName(name);
        if (GameObjToPool == null)
        {

            Debug.LogError("Can not find path  " + name);
            return null;
        }
        MyPoolManager.GetInstance().SetPrefab(poolName, GameObjToPool.transform);
        Transform gotemp = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
        spriteSoldier = gotemp.gameObject.GetComponent<SoldierSprite>();
        // The first SetPrefab lets the pool spawn from the raw prefab; after animations are set
        // for this id, the second SetPrefab registers the configured instance, whose AnimationId
        // GetSoldierBySoldierId later copies onto recycled sprites.
        spriteSoldier = SetAnimationByLevel(spriteSoldier, soldierId);
        spriteSoldier.AnimationId = soldierId;
        spriteSoldier.poolItemName = poolName;
        MyPoolManager.GetInstance().SetPrefab(poolName, spriteSoldier.gameObject.transform);
        return spriteSoldier;
    }
    /// <summary>
    /// Destroys the pool named from soldierId / 100, e.g. soldier3MineType for soldier 305.
    /// </summary>
    public static void RemoveOldSoldiers(int soldierId, OwenType ownType)
    {
        int type = soldierId / 100;
        string poolName = m_BaseSoldierPoolName + type + ownType.ToString();
        MyPoolManager.GetInstance().DestroyPoolObjectByName(poolName);
    }
    /// <summary>
    /// Spawns from the pool named by soldierid / 100 and, when that instance's AnimationId differs
    /// from soldierid, destroys that pool through RemoveOldSoldiers.
    /// </summary>
    static void ResetSoldier(int soldierid, OwenType ownType)
    {
        int type = soldierid / 100;
        string poolName = m_BaseSoldierPoolName + type + ownType.ToString();
        Transform done = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
        if (done != null)
        {
            SoldierSprite sTemp = done.gameObject.GetComponent<SoldierSprite>();
            sTemp.poolItemName = poolName;
            if (sTemp.AnimationId != soldierid)
            {
                RemoveOldSoldiers(soldierid, ownType);
            }
        }
    }
    /// <summary>
    /// Rebuilds animations only when AnimationId differs; the config lookup returns null when
    /// SoldierConfig has no entry for the id, and that null is passed on as is.
    /// </summary>
    static SoldierSprite SetAnimationByLevel(SoldierSprite s, int soldierId)
    {
        if (s.AnimationId != soldierId)
        {
            s.AnimationId = soldierId;
            Dictionary<string, string> animationDic = GetConfigDicWithSoldierId(soldierId);
            SpriteUnity.ResetAnimationWithCondition(s.Animation, partSubIndex, animationDic);
        }

        return s;
    }
    public static void DespanAllSoldiers()
    {
      
        MyPoolManager.GetInstance().DespanObjectsByCondition(m_BaseSoldierPoolName);
    }
    public static WeaponArrowGong GetBattleArrow(GongType type)
    {
        string temp1 = string.Empty;
        // A GongType not listed here leaves temp1 empty, so the pool is just "arrow" and the path
        // Battle/Arrows/.
        switch (type)
        {
            case GongType.GongType_Normal:
                {
                    temp1 = "arrownormal";
                }
                break;
            case GongType.GongType_Nu:
                {
                    temp1 = "arrownu";
                }
                break;
            case GongType.GongType_Hero:
                {
                    temp1 = "arrowhero";
                }
                break;

        }
        // 类型名
        WeaponArrowGong arrowSprite = null;
        // 是否已存在
        string poolName = m_BaseArrowPoolName + temp1;
        Transform pItem = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
        if (pItem != null)
        {
            arrowSprite = pItem.gameObject.GetComponent<WeaponArrowGong>();
        }
        else
        {
            // ab 目录 
            string temp = m_arrowBasePath + temp1;
            // Unlike skills, every pool miss reloads the prefab and calls SetPrefab again, even
            // when the pool already exists.
            GameObject go = Resources.Load(temp) as GameObject;
            if (go == null)
            {
                Debug.LogWarning("Can not find path  " + temp);
            }
            else
            {
                MyPoolManager.GetInstance().SetPrefab(poolName, go.transform);
                // 生成新的池子
                Transform gotempNew = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
                arrowSprite = gotempNew.gameObject.GetComponent<WeaponArrowGong>();
            }

        }

        if (arrowSprite == null)
        {
            Debug.LogWarning("do not contain Arrow");
            return null;
        }
        NGUITools.SetActive(arrowSprite.gameObject, true);
        arrowSprite.poolName = poolName;
        return arrowSprite;
    }
    /// <summary>
    /// Same spawn-or-load flow as GetBattleArrow for the fixed qiu prefab, pooled as arrowqiu, so
    /// DespanAllArrow also returns it.
    /// </summary>
    public static WeaponQiu GetQiu()
    {
        // 类型名
        WeaponQiu arrowSprite = null;
        // 是否已存在
        string poolName = m_BaseArrowPoolName + "qiu";
        Transform done = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
        if (done != null)
        {
            arrowSprite = done.gameObject.GetComponent<WeaponQiu>();
        }
        else
        {
            // ab 目录 
            string temp = m_arrowBasePath + "qiu";
            GameObject go = Resources.Load(temp) as GameObject;
            if (go == null)
            {
                Debug.LogWarning("Can not find path  " + temp);
            }
            else
            {

                MyPoolManager.GetInstance().SetPrefab(poolName, go.transform);
                // 生成新的池子
                Transform gotempNew = MyPoolManager.GetInstance().SpawnObjectFromPoolByName(poolName);
                arrowSprite = gotempNew.gameObject.GetComponent<WeaponQiu>();
            }
        }

        if (arrowSprite == null)
        {
            Debug.LogWarning("do not contain WeaponQiu");
            return null;
        }
        NGUITools.SetActive(arrowSprite.gameObject, true);
        arrowSprite.poolQiuName = poolName;
        return arrowSprite;
    }
    public static void DespanAllArrow()
    {
        MyPoolManager.GetInstance().DespanObjectsByCondition(m_BaseArrowPoolName);
    }

    /// <summary>
    /// Builds the prefab and pool suffix from the skill class's type name; only DiZhen and JianRen
    /// append the level, e.g. DiZhenSkill at level 2 gives its type name followed by 2. Types not
    /// listed return an empty string.
    /// </summary>
    static string GetSkillName(SkillType type, int level)
    {
        switch (type)
        {
            case SkillType.WaterType:
                {
                    return typeof(WaterSkill).ToString();
                }
            case SkillType.FireType:
                {
                    return typeof(FireSkill).ToString();
                }
            case SkillType.TreatType:
                {
                    return typeof(TreatSkill).ToString();
                }
            case SkillType.ShanDianType:
                {
                    return typeof(ShandianSkill).ToString();
                }

            case SkillType.WujiAttacjType:
                {
                    return typeof(WujiAttack).ToString();
                }
            case SkillType.DiZhen:
                {
                    return typeof(DiZhenSkill).ToString() + level;
                }
            case SkillType.JianRen:
                {
                    return typeof(JianRenSkill).ToString() + level;
                }
            case SkillType.ShengLongType:
                {
                    return typeof(DaoRen).ToString();
                }
            case SkillType.HuiTianDiType:
                {
                    return typeof(LVSkill).ToString();
                }

        }
        return string.Empty;
    }

}
