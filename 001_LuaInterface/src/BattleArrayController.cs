// BattleArrayController.cs


using System;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using UnityEngine;
using System.Linq;

/// <summary>
/// Battle array controller.包含大部分操作，显示兵材料信息，兵的追加，加载兵数覆盖兵等操作.
/// 不含状态判断，
/// </summary>
class BattleArrayController : DNMonoBehaviour
{
    #region MyRegion

    private WarType m_type;
    private int m_battleid;

    public WarType Type 
    { 
        get 
        { 
            return m_type; 
        } 
        set 
        { 
            m_type = value; 
        } 
    }

    public int BattleId
    {
        get
        {
            return m_battleid;
        }
        set
        {
            m_battleid = value;
        }
    }

    #endregion

    #region mainFormation Template



    /// <summary>
    /// Army icon; 
    /// </summary>
    public GameObject stroageTemplate;

    /// <summary>
    /// Battle ways you should fight on.
    /// </summary>
    public GameObject battleWaysTemplate;


    /// <summary>
    /// points template you can put you soldier on
    /// </summary>
    public GameObject pointTemplate;

    /// <summary>
    /// The army storge1.
    /// </summary>
    public GameObject armyStorge1;


    /// <summary>
    /// The button select square.
    /// </summary>
    public GameObject btnSelectArmy;


    /// <summary>
    /// The hers and army.
    /// </summary>
    public GameObject hersAndArmy;

    /// <summary>
    /// The m_hero and army org position.
    /// </summary>
    private Vector3 m_heroAndArmyOrgPosition;


    /// <summary>
    /// The battle bg.
    /// The battle bg1.
    /// </summary>
    public UISprite bgSprite;

    /// <summary>
    /// The battle bg1.
    /// </summary>
    public UIAtlas BattleBg1;

    /// <summary>
    /// The battle bg2.
    /// </summary>
    public UIAtlas BattleBg2;

    /// <summary>
    /// The battle bg3.
    /// </summary>
    public UIAtlas BattleBg3;

    public GameObject go_yun;

    public GameObject skiilMask;

    



    #endregion





    #region Soldier Parrent GameObject


    /// <summary>
    /// The m_our soldiers parent object.
    /// </summary>
    private GameObject m_ourSoldiersParentObject;


    /// <summary>
    /// Gets the m_our soldiers parent object.
    /// </summary>
    /// <value>
    /// The m_our soldiers parent object.
    /// </value>
    private GameObject OurSoldiersParentObject
    {
        get
        {
            if (m_ourSoldiersParentObject == null)
            {
                m_ourSoldiersParentObject = NGUITools.AddChild(this.gameObject);
                m_ourSoldiersParentObject.name = "ourSoldiers";
            }

            return m_ourSoldiersParentObject;
        }
    }

    /// <summary>
    /// The m_enemy soldiers parent object.
    /// </summary>
    private GameObject m_enemySoldiersParentObject;

    /// <summary>
    /// Gets the m_enemy soldiers parent object.
    /// </summary>
    /// <value>
    /// The m_enemy soldiers parent object.
    /// </value>
    private GameObject EnemySoldiersParentObject
    {
        get
        {
            if (m_enemySoldiersParentObject == null)
            {
                m_enemySoldiersParentObject = NGUITools.AddChild(this.gameObject);
                m_enemySoldiersParentObject.name = "enemySoldiers";
            }
            return m_enemySoldiersParentObject;
        }
    }

    /// <summary>
    /// The m_army parent object.
    /// </summary>
    private GameObject m_armyParentObject;

    //the second list
    /// <summary>
    /// The m_army parent object2.
    /// </summary>
    private GameObject m_armyParentObject2;

    int m_armyWidth = 90;
    int m_earchStroageNum = 6;
    /// <summary>
    /// The m_army num.
    /// </summary>
    private int m_armyNum = 0;
    /// <summary>
    /// Gets the m_army parent object.
    /// </summary>
    /// <value>
    /// The m_army parent object.
    /// </value>
    private GameObject ArmyParentObject
    {
        get
        {
            if (m_armyParentObject == null)
            {
                m_armyParentObject = NGUITools.AddChild(armyStorge1);
                m_armyParentObject.name = "armyStorges";
            }
            return m_armyParentObject;
        }
    }

    /// <summary>
    /// Gets the m_army parent object2.
    /// </summary>
    /// <value>
    /// The m_army parent object2.
    /// </value>
    private GameObject ArmyParentObject2
    {
        get
        {
            if (m_armyParentObject2 == null)
            {
                m_armyParentObject2 = NGUITools.AddChild(armyStorge1);
                m_armyParentObject2.name = "armyStorges2";
                m_armyParentObject2.transform.localPosition = new Vector3(0, -150, 0);
            }
            return m_armyParentObject2;
        }
    }

    bool bStarted = false;
    #endregion

    #region SoldierSprite Variables

    /// <summary>
    /// The m_list storage info.
    /// </summary>
    List<ArmyStorageInfo> m_StorageInfoList = new List<ArmyStorageInfo>();

    /// <summary>
    /// The m_current select sprite.
    /// </summary>
    private SoldierSprite m_currentSelectSprite;

    /// <summary>
    /// The m_soldier.
    /// </summary>
    private GameObject m_soldier;

    /// <summary>
    /// The m_org sprite.
    /// </summary>
    private SoldierSprite m_orgSprite;
    /// <summary>
    /// The m_current position.
    /// </summary>
    private Vector3 m_currentPosition;
    /// <summary>
    /// The m_current move scirpt.
    /// </summary>
    private SoldierSprite m_currentMoveScirpt;


    /// <summary>
    /// The m_battle data.
    /// </summary>
    private BattleData m_battleData;                        //current battle information；

    /// <summary>
    /// Gets or sets the battle data.
    /// </summary>
    /// <value>
    /// The battle data.
    /// </value>
    public BattleData BattleData
    {
        get
        {
            return m_battleData;
        }
        set
        {
            m_battleData = value;
        }
    }

    /// <summary>
    /// The m_total soldier infos.
    /// </summary>
    private Dictionary<int, int> m_totalSoldierInfos;       //all soldiers info

    #endregion

    #region Our SoldierSprite

    /// <summary>
    /// The m_coveredSoldier.
    /// </summary>
    //when we move a sprite 
    List<SoldierSprite> m_coveredSoldier = new List<SoldierSprite>();

    /// <summary>
    /// The m_covering soldier which we are covered by our Sprite.
    /// </summary>
    List<SoldierSprite> m_coveringSoldier = new List<SoldierSprite>();

    #endregion

    #region enemy SoldierSprite

    List<SoldierSprite> m_enemyList = new List<SoldierSprite>();
    /// <summary>
    /// The m_soldier list.
    /// </summary>
    private List<SoldierSprite> m_soliderList;


    #endregion

    #region SoldierSprite

    /// <summary>
    /// The m_current arrray info.
    /// </summary>
    private List<BaseArrayInfo> m_currentArrayInfo;

    #endregion


    #region Hero

    /// <summary>
    /// The m_ihero on num.
    /// </summary>
    private int m_IHeroOnNum = 0;

    /// <summary>
    /// Gets a value indicating whether [be lefy hero on].
    /// </summary>
    /// <value>
    /// <c>true</c> if [be lefy hero on]; otherwise, <c>false</c>.
    /// </value>
    public bool BeLefyHeroOn
    {
        get
        {
            return m_IHeroOnNum > 0;
        }
    }
    /// <summary>
    /// The m_current hero sprite.
    /// </summary>
    private SoldierSprite m_currentHeroSprite = null;

    int m_RightHeroId = -1;
    
    /// <summary>
    /// Gets the right hero id.
    /// </summary>
    /// <value>
    /// The right hero id.
    /// </value>
    public int RightHeroId
    {
        get
        {
            return m_RightHeroId;
        }
    }

    /// <summary>
    /// The current hero id.
    /// </summary>
    int currentHeroId = 0;
    

    /// <summary>
    /// Gets or sets the current hero id.
    /// </summary>
    /// <value>
    /// The current hero id.
    /// </value>
    public int CurrentHeroId
       {
        get
        {
            return currentHeroId;
        }
        set
        {
            currentHeroId = value;
            // Keeps BattleData.Heroid in step with the selected hero, so BattleData must already
            // be set before this is assigned.
            this.BattleData.Heroid = this.currentHeroId;
        }
    }

    #endregion


    #region Save Battlefiled

    /// <summary>
    /// The m_local battle array.
    /// </summary>
    BattleArray m_localBattleArray;

    /// <summary>
    /// Gets or sets the local battle array.
    /// </summary>
    /// <value>
    /// The local battle array.
    /// </value>
    public BattleArray LocalBattleArray
    {
        get
        {
            if (m_localBattleArray == null)
            {
                // Loaded from file on first access only.
                m_localBattleArray = BattleArray.LoadFromFile();
            }

            return m_localBattleArray;
        }
        set
        {
            m_localBattleArray = value;
        }
    }


    /// <summary>
    /// The m_current array index.
    /// </summary>
    int m_currentArrayIndex = 0;

    /// <summary>
    /// Sets the battle array bysaved index.
    /// </summary>
    /// <param name='index'>
    /// Index.
    /// </param>
    public void SetBattleArrayBysavedIndex(int index)
    {
        ////clear all
        ClearMyArray();

        if (index < 0)
        {
            return;
        }


        if (index < LocalBattleArray.ArrayList.Count)
        {
            List<BaseArrayInfo> array = LocalBattleArray.ArrayList[index];
            Dictionary<int, int> dcInfo = GetSoldierInfo();

            foreach (BaseArrayInfo info in array)
            {
                // if soldier
                if (info.bHero == 0)
                {
                    // A saved soldier is placed only if its type is still in standby with a count
                    // above zero. Types the player no longer has are skipped silently.
                    if (dcInfo.ContainsKey(info.soldierType) && m_battleData.Standby[dcInfo[info.soldierType]] > 0)
                    {
                        SoldierInfo newInfo = new SoldierInfo();


                        if (m_battleData.SoldierBaseInfos.ContainsKey(dcInfo[info.soldierType]))
                        {
                            BattleData.FillSoldierBaseInfo(newInfo, m_battleData.SoldierBaseInfos[dcInfo[info.soldierType]]);

                            newInfo.Position = new IntVector(info.col, info.row);
                            // The cell index is col + row * colNum, the same layout ConVertToIndex
                            // uses. With 10 columns, col 3, row 2 gives 23.
                            newInfo.ObjectId = info.col + info.row * WayPointManager.GetInstance().colNum;
                            newInfo.BHero = false;

                            // Written by cell index, so a later record for the same cell replaces
                            // the earlier one.
                            m_battleData.LeftTroops[newInfo.ObjectId] = newInfo;

                            // This decrement only limits how many saved soldiers of one type are
                            // accepted in this loop. Standby is rebuilt from the totals below.
                            m_battleData.Standby[dcInfo[info.soldierType]]--;
                        }
                        else
                        {
                            Debug.LogError("m_battleData.SoldierBaseInfos do not contain" + dcInfo[info.soldierType]);
                        }

                    }
                }
                else
                {

                    // select hero change hero id and attribute
                    if (m_battleData.HeroBaseInfos.ContainsKey(info.heroObjId))
                    {
                        // The hero's shared base info object is updated in place with the saved
                        // position.
                        SoldierInfo newInfo = m_battleData.HeroBaseInfos[info.heroObjId];

                        //select hero and change battlefield "Heroid" 
                        BattleUI.GetInstance().OnSelectHero(newInfo);
                        m_battleData.Heroid = info.heroObjId;

                        ////set Position and ObjectId and BHero member
                        newInfo.Position = new IntVector(info.col, info.row);
                        newInfo.ObjectId = info.col + info.row * WayPointManager.GetInstance().colNum;
                        newInfo.BHero = true;

                        m_battleData.LeftTroops[newInfo.ObjectId] = newInfo;
                    }
                }
            }



            //reset all sprites
            m_battleData.Standby = new Dictionary<int, int>(m_totalSoldierInfos);
            SetMySoldierWittInfos(m_battleData.LeftTroops);


            dcInfo = null;
            array = null;
        }
    }

    /// <summary>
    /// Gets the soldier info.
    /// </summary>
    /// <returns>
    /// The soldier info.
    /// </returns>
    private Dictionary<int, int> GetSoldierInfo()
    {
        // Builds a map from type to standby id. Saved formations store only the type, so a saved
        // slot still loads after a soldier's id changes within the same type.
        Dictionary<int, int> info = new Dictionary<int, int>();
        foreach (var item in m_battleData.Standby)
        {
            int key = item.Key;

            // Integer division maps a standby soldier id to its type key, so 1203 becomes 12. If
            // two standby ids share a type, the later one in enumeration order overwrites the
            // earlier one.
            int keyConvert = key / 100;
            info[keyConvert] = item.Key;
        }

        return info;
    }



    /// <summary>
    /// Saves the battle arraybysaved index.
    /// </summary>
    /// <param name='index'>
    /// Index.
    /// </param>
    public void SaveBattleArrayBysavedIndex(int index)
    {
        //save the troup by battlefiled

        //clear save data;
        LocalBattleArray.ArrayList[index].Clear();

        Dictionary<int, bool> checkInfo = new Dictionary<int, bool>();



        int soiderNum = m_soliderList.Count;

        for (int i = 0; i < soiderNum; i++)
        {
            SoldierSprite ss = m_soliderList[i];
            if (ss != null)
            {
                BaseArrayInfo array = new BaseArrayInfo();
                array.bHero = ss.SoldierInfos.BHero ? 1 : 0;
                array.col = ss.CurrentPosition.x;
                array.row = ss.CurrentPosition.y;

                // One sprite fills several cells of m_soliderList, so the same soldier is met once
                // per covered cell. Reading the cell position back from the sprite gives the same
                // key each time, which keeps only one record per soldier. For example, col 3, row
                // 2 gives 302. The key stays unique only while row is below 100.
                int checKey = 100 * array.col + array.row;

                //not save same one
                if (checkInfo.ContainsKey(checKey))
                {
                    continue;
                }

                // Saved as id / 100, the type, so GetSoldierInfo can map it back to whatever
                // standby id holds that type at load time.
                array.soldierType = ss.SoldierInfos.SoliderId / 100;
                // heroObjId keeps the full id. For a hero this is the key looked up in
                // HeroBaseInfos on load.
                array.heroObjId = ss.SoldierInfos.SoliderId;
                LocalBattleArray.ArrayList[index].Add(array);

                checkInfo[checKey] = true;

                
            }
        }

        LocalBattleArray.Save();

        ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000029));
    }
    #endregion





    /// <summary>
    /// Gets the null.
    /// </summary>
    /// <returns>
    /// The null.
    /// </returns>
    public int GetNull()
    {
        int number = 0;
        foreach (SoldierSprite child in m_soliderList)
        {
            if (child == null)
            {
                number++;
            }
        }

        return number;
    }

    /// <summary>
    /// The m_scale.
    /// </summary>
    private float m_scale = 0;

    /// <summary>
    /// Gets the scale.
    /// </summary>
    /// <value>
    /// The scale.
    /// </value>
    public float Scale
    {
        get
        {
            if (m_scale == 0)
            {
                // The multiplier is 1 / 640, so a screen 640 pixels high gives a scale of 1 and a
                // 1280-pixel screen gives 2. The value is cached on first use, and 0 means it has
                // not been computed yet.
                m_scale = UnityEngine.Screen.height * 0.0015625f;
            }

            return m_scale;
        }
    }



    /// <summary>
    /// Lins the wake.
    /// </summary>
    public override void LGAwake()
    {
        UIEventListener.Get(btnSelectArmy).onClick = OnSelectOtherArmy;
        // The grid list holds one slot per cell, colNum * rowNum, and null marks an empty cell.
        int num = WayPointManager.GetInstance().colNum * WayPointManager.GetInstance().rowNum;

        //init m_all soldier
        if (m_soliderList == null)
        {
            m_soliderList = new List<SoldierSprite>();
            for (int i = 0; i < num; i++)
            {
                m_soliderList.Add(null);
            }
        }

        m_heroAndArmyOrgPosition = hersAndArmy.transform.localPosition;
        WayPointManager.GetInstance().CreateShowPoints(battleWaysTemplate, pointTemplate);
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start()
    {


    }


    /// <summary>
    /// The m_b move end.
    /// </summary>
    private bool m_bMoveEnd = true;


    /// <summary>
    /// Raises the select other army event.
    /// </summary>
    /// <param name='go'>
    /// Go.
    /// </param>
    void OnSelectOtherArmy(GameObject go)
    {
        if (m_bMoveEnd)
        {
            m_bMoveEnd = false;

            // Swaps the two reserve rows. The flag blocks a new swap until the first tween reports
            // it has finished.
            Vector3 firePos = ArmyParentObject.transform.localPosition;
            Vector3 seconPos = ArmyParentObject2.transform.localPosition;

            TweenPosition.Begin(ArmyParentObject, 0.5f, seconPos).onFinished = OnMoveFinished;
            TweenPosition.Begin(ArmyParentObject2, 0.5f, firePos);
        }
    }

    /// <summary>
    /// Raises the move finished event.
    /// </summary>
    /// <param name='tween'>
    /// Tween.
    /// </param>
    void OnMoveFinished(UITweener tween)
    {
        m_bMoveEnd = true;
    }

    /// <summary>
    /// Changes the bg.
    /// </summary>
    /// <param name='bgId'>
    /// Background identifier.
    /// </param>
    public void ChangeBg(int bgId)
    {
        UIAtlas altas = null;
        string iconName = string.Empty;

        // An id outside 1..i_MaxBattlebgNum falls back to background 1.
        if (bgId > IconHelper.i_MaxBattlebgNum || bgId < 1)
        {
            bgId = 1;
        }

        switch (bgId)
        {
            case 1:
                altas = BattleBg1;
                break;

            case 2:
                altas = BattleBg2;
                break;

            case 3:
                altas = BattleBg3;
                break;


            default:
                altas = BattleBg1;
                break;

        }

        bgSprite.atlas = altas;
        bgSprite.spriteName = IconHelper.GetBattleIconByBgId(bgId);
    }

    /// <summary>
    /// Saves the battle data.
    /// </summary>
    /// <param name='data'>
    /// Data.
    /// </param>
    public void SaveBattleData(string data)
    {
        try
        {
            string path = Path.Combine(Application.dataPath, "Battle.txt");
            StreamWriter sw;
            FileInfo t = new FileInfo(path);
            Debug.Log(path);
            t.Delete();
            sw = t.CreateText();

            sw.WriteLine(data);

            //close file stream
            sw.Close();
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }


    /// <summary>
    /// Soldier begin battle with battle data.
    /// </summary>
    /// <param name='data'>
    /// Data.
    /// </param>
    public void SoldierBeginBattleWithBattleData(BattleData data)
    {
        NGUITools.SetActive(skiilMask, false);
        // Stores the data held before the swap below. The incoming data is assigned only
        // afterwards.
        CommonData.CurrentBattleData = m_battleData;

        m_battleData = data;

        BattleGameController.GetInstance().InitLeftAndRightHP(m_battleData.LHp, m_battleData.RHp);

        StartPlayGame();
    }

    /// <summary>
    /// Resets all battle infos.
    /// </summary>
    /// <param name='battle'>
    /// Battle.
    /// </param>
    public void ResetAllBattleInfos(BattleData battle)
    {
        NGUITools.SetActive(skiilMask, false);

        // The cloud slides in only for these modes. In all other modes it is hidden.
        if (m_type == WarType.WATTYPE_TOWER || m_type == WarType.WATTYPE_JJCHBUZHEN || m_type == WarType.WATTYPE_LUEDUO)
        {
            go_yun.transform.localPosition = new Vector3(700, 0, 10);
            NGUITools.SetActive(go_yun, true);
            TweenPosition.Begin(go_yun, 1.0f, new Vector3(200, 0, 10));
        }
        else
        {
            NGUITools.SetActive(go_yun, false);
        }


        m_IHeroOnNum = 0;

        ChangeBg(battle.BgId);

        NGUITools.SetActive(stroageTemplate, true);
        NGUITools.SetActive(pointTemplate, true);



        m_currentHeroSprite = null;

        m_battleData = battle;

        BattleUI.GetInstance().ResetAll();

        BattleGameController.GetInstance().InitLeftAndRightHP(m_battleData.LHp, m_battleData.RHp);

        ReseatTotalSoldierNum();

        hersAndArmy.transform.localPosition = m_heroAndArmyOrgPosition;

        // Standby is refilled from the totals. SetMySoldierWittInfos then takes off one for each
        // troop already placed.
        m_battleData.Standby = new Dictionary<int, int>(m_totalSoldierInfos);


        NGUITools.SetActive(battleWaysTemplate, true);

        AddAllArmyStorage(m_battleData.Standby);

        SetMySoldierWittInfos(m_battleData.LeftTroops);

        SetEremySoldierWittInfos(m_battleData.RightTroops);

        WayPointManager.GetInstance().RestColAndRow();


        if (battle.Heroid > 0)
        {
            currentHeroId = battle.Heroid;
        }
        else
        {
            // Without a chosen hero, the first standby hero is used, so HeroStandby must not be
            // empty here.
            currentHeroId = battle.HeroStandby[0];
        }
        ArmyStorageInfo storageInfo = new ArmyStorageInfo();
        storageInfo.soldier = BattleUI.GetInstance().m_hero;
        UIEventListener.Get(storageInfo.soldier).onPress = OnPressStroage;
        UIEventListener.Get(storageInfo.soldier).onDragPos = OnDragSoldier;

        int heroId = this.currentHeroId;
        // The hero entry must exist in HeroBaseInfos. Its storage entry uses soliderId and index
        // 0.
        SoldierSprite script = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(battle.HeroBaseInfos[heroId], this.gameObject);
        script.SoldierInfos = battle.HeroBaseInfos[heroId];
        storageInfo.soldierScirpt = script;
        storageInfo.soliderId = 0;
        storageInfo.index = 0;
        m_StorageInfoList.Add(storageInfo);
        script.Disappear();

        NGUITools.SetActive(stroageTemplate, false);
        NGUITools.SetActive(pointTemplate, false);
    }

    /// <summary>
    /// Changes the hero.
    /// </summary>
    /// <param name='heroId'>
    /// Hero identifier.
    /// </param>
    public void ChangeHero(int heroId)
    {
        if (m_battleData.HeroBaseInfos.ContainsKey(heroId) && heroId != currentHeroId)
        {
            currentHeroId = heroId;
            m_battleData.Heroid = heroId;

            ArmyStorageInfo storageInfo = null;
            // The list is searched from the end so the most recently added hero entry is the one
            // updated.
            for (int i = m_StorageInfoList.Count - 1; i > -1; i--)
            {
                if (m_StorageInfoList[i].soldier == BattleUI.GetInstance().m_hero)
                {
                    storageInfo = m_StorageInfoList[i];
                    break;
                }
            }
            if (storageInfo != null)
            {
                HeroSprite script =(HeroSprite)BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(m_battleData.HeroBaseInfos[heroId], this.gameObject);
                script.SoldierInfos = m_battleData.HeroBaseInfos[heroId];
                storageInfo.soldierScirpt = script;
                script.Disappear();

                Debug.Log(m_currentHeroSprite != null);

                // A hero already on the field is removed when the hero changes, so the field never
                // shows the old hero.
                if (m_currentHeroSprite != null)
                {
                    RemoveSolider(m_currentHeroSprite);
                    this.m_currentHeroSprite = null;
                }
            }
        }
    }


    /// <summary>
    /// Adds the all army storage.
    /// </summary>
    /// <param name='standby'>
    /// Standby.
    /// </param>
    private void AddAllArmyStorage(Dictionary<int, int> standby)
    {
        m_armyNum = 0;
        foreach (var item in standby)
        {
            if (item.Value > 0)
            {
                AddStorage(item.Key, item.Value);
            }
        }

        // The switch button appears only when there are more soldier kinds than one row holds (6).
        if (m_armyNum <= m_earchStroageNum)
        {
            NGUITools.SetActive(btnSelectArmy, false);
        }
        else
        {
            NGUITools.SetActive(btnSelectArmy, true);
        }
    }

    /// <summary>
    /// Adds the storage.
    /// </summary>
    /// <param name='soldierId'>
    /// Soldier identifier.
    /// </param>
    /// <param name='soldiernum'>
    /// Soldiernum.
    /// </param>
    private void AddStorage(int soldierId, int soldiernum)
    {
        Vector3 pos = new Vector3(0, 0, 0);
        GameObject go;

        // The first 6 kinds go in row one, and the rest go in the second row, 150 units lower.
        if (m_armyNum < m_earchStroageNum)
        {
            go = NGUITools.AddChild(ArmyParentObject, stroageTemplate);
        }
        else
        {
            go = NGUITools.AddChild(ArmyParentObject2, stroageTemplate);
        }

        SoldierSprite script = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(soldierId, go);
        script.SoldierInfos = new SoldierInfo(m_battleData.SoldierBaseInfos[soldierId]);
        script.SetStroageSize();
        script.onPress = OnPressStroage;
        script.onDragPos = OnDragSoldier;
        // Each row is laid out 90 units apart. For example, the 8th kind (index 7) sits at x = 90
        // in row two.
        pos.x = m_armyWidth * (m_armyNum % m_earchStroageNum );
        pos.z = 0;
        go.transform.localPosition = pos;
        ArmyStorageInfo storageInfo = new ArmyStorageInfo();
        storageInfo.soldier = script.gameObject;

        ArmyStorage army = go.GetComponent<ArmyStorage>();
        storageInfo.spr_g = army.spriteBg;

        storageInfo.soldierScirpt = script;
        storageInfo.soliderId = soldierId;
        storageInfo.index = m_armyNum;
        m_StorageInfoList.Add(storageInfo);

        BattleUI.GetInstance().AddStrogaeNum(m_armyNum, soldierId, soldiernum, go);
        m_armyNum++;
    }

    /// <summary>
    /// Sets the soldier by save array.
    /// </summary>
    /// <param name='index'>
    /// Index.
    /// </param>
    public void SetSoldierBySaveArray(int index)
    {
        if (LocalBattleArray.ArrayList.Count <= index)
        {
            return;
        }
        List<BaseArrayInfo> array = LocalBattleArray.ArrayList[index];

    }

    /// <summary>
    /// Saves the soldier array.
    /// </summary>
    public void SaveSoldierArray()
    {

    }



    #region SoldierSprite


    /// <summary>
    /// Sets the soldier by soldier info.
    /// </summary>
    /// <param name='info'>
    /// Info.
    /// </param>
    /// <param name='bManager'>
    /// B manager.
    /// </param>
    /// <param name='bEremy'>
    /// B eremy.
    /// </param>
    private void SetSoldierBySoldierInfo(SoldierInfo info, bool bManager, bool bEremy)
    {
        SoldierSprite ss = null;
        if (bEremy)
        {

            LoadHeroSkillResource(info.SoldierType);
            if(m_type == WarType.WATTYPE_FUBEN)
            {
                // In this mode the enemy's hero id is taken from its soldier id.
                info.HeroId = info.SoliderId;
            }
            //create soldier
            ss = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(info, EnemySoldiersParentObject,OwenType.EremyType);

            if (ss is HeroSprite)
            {
                m_RightHeroId = info.SoliderId;
            }

            ss.SoldierInfos = info;

            ss.CurrentPosition = new IntVector(info.Position);

            ss.PlayState = AnimationPlayType.OnTheBattle;
        }
        else
        {
            ss = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(info, OurSoldiersParentObject);
        }

        if (ss == null)
        {
            MyDebug.LogError("BattleGameController SetSoldierByIdAndPosition:can not find SoldierSprite");
            return;
        }
        ss.SoldierInfos = info;
        if (bEremy)
        {
            // Enemy sprites are offset one grid width past the last column of our side, (colNum +
            // 1) * width.
            ss.ParentPositon = battleWaysTemplate.transform.localPosition + new Vector3((WayPointManager.GetInstance().colNum + 1) * WayPointManager.GetInstance().width, 0, 0);
            ss.CurrentPosition = info.Position;

            m_enemyList.Add(ss);
        }
        else
        {
            ss.ParentPositon = battleWaysTemplate.transform.localPosition;
            ss.CurrentPosition = info.Position;
            if (bManager)
            {
                AddNewSoldier(ss);

                // Replay sprites get no drag or press handlers, so they cannot be moved.
                if (m_type != WarType.WATTYPE_Replay)
                {
                    ss.onDragPos = OnDragSoldier;
                    ss.onPress = OnPressSoldier;

                }

            }
        }
    }

    /// <summary>
    /// Sets my soldier wit infos.
    /// </summary>
    /// <param name='infos'>
    /// Infos.
    /// </param>
    private void SetMySoldierWittInfos(Dictionary<int, SoldierInfo> infos)
    {
        ResetAllMySoldierList();
        foreach (KeyValuePair<int, SoldierInfo> item in infos)
        {
            SetSoldierBySoldierInfo(item.Value, true, false);
        }
    }


    /// <summary>
    /// Sets the eremy soldier wit infos.
    /// </summary>
    /// <param name='infos'>
    /// Infos.
    /// </param>
    private void SetEremySoldierWittInfos(Dictionary<int, SoldierInfo> infos)
    {
        m_enemyList.Clear();
        m_RightHeroId = -1;

        foreach (KeyValuePair<int, SoldierInfo> item in infos)
        {
            SetSoldierBySoldierInfo(item.Value, false, true);
        }
    }

    /// <summary>
    /// Clears the my soldiers.
    /// </summary>
    public void ClearMySoldiers()
    {
        int num = WayPointManager.GetInstance().colNum * WayPointManager.GetInstance().rowNum;
        for (int i = 0; i < num; i++)
        {
            if (m_soliderList[i] != null)
            {
                m_soliderList[i].Disappear();
            }
            m_soliderList[i] = null;
        }
        m_IHeroOnNum = 0;
        this.m_currentHeroSprite = null;
        // Clearing the field returns every soldier to standby and empties the left troop map.
        m_battleData.Standby = new Dictionary<int, int>(m_totalSoldierInfos);
        m_battleData.LeftTroops.Clear();
    }

    public void ReseatTotalSoldierNum()
    {
       

        // Totals are the unplaced standby counts plus one for every non-hero troop already on the
        // left side. This is the full pool that later resets of Standby copy from.
        m_totalSoldierInfos = new  Dictionary<int, int>(m_battleData.Standby);
        foreach (var item in m_battleData.LeftTroops)
        {
            if (item.Value.BHero == false)
            {
                if (m_totalSoldierInfos.ContainsKey(item.Value.SoliderId))
                {
                    m_totalSoldierInfos[item.Value.SoliderId]++;
                }
                else
                {
                    m_totalSoldierInfos[item.Value.SoliderId] = 1;
                }
            }
        }

    
    }
    /// <summary>
    /// Clears my array.
    /// </summary>
    public void ClearMyArray()
    {
        ClearMySoldiers();

        //init
        SetSoldierByStandbyInfo();
    }

    /// <summary>
    /// Sets the soldier numbyso.
    /// </summary>
    /// <param name='soldierId'>
    /// Soldier identifier.
    /// </param>
    /// <param name='num'>
    /// Number.
    /// </param>
    private void SetSoldierNumbySoldierId(int soldierId, int num)
    {
        m_battleData.Standby[soldierId] = num;
        BattleUI.GetInstance().SetSoldierNum(soldierId, num);
    }

    /// <summary>
    /// Sets the soldier by standby info.
    /// </summary>
    public void SetSoldierByStandbyInfo()
    {
        foreach (KeyValuePair<int, int> item in m_battleData.Standby)
        {
            BattleUI.GetInstance().SetSoldierNum(item.Key, item.Value);
        }
    }

    /// <summary>
    /// Adds the soldier number.
    /// </summary>
    /// <param name='soldierSprite'>
    /// Soldier sprite.
    /// </param>
    /// <param name='num'>
    /// Number.
    /// </param>
    public void AddSoldierNum(SoldierSprite soldierSprite, int num)
    {
        int soldierId = soldierSprite.SoldierInfos.SoliderId;

        if (m_battleData.Standby.ContainsKey(soldierId))
        {
            int nextNUm = m_battleData.Standby[soldierId] + num;

            SetSoldierNumbySoldierId(soldierId, nextNUm);
        }
    }

    #endregion


    #region battle

    /// <summary>
    /// Replays the battle.
    /// </summary>
    public void ReplayBattle()
    {
        ClearBattleInfos();
        BattleGameController.GetInstance().InitLeftAndRightHP(m_battleData.LHp, m_battleData.RHp);
        SetMySoldierWittInfos(m_battleData.LeftTroops);
        SetEremySoldierWittInfos(m_battleData.RightTroops);
        foreach (SoldierSprite ss in m_soliderList)
        {
            if (ss != null && !BattleGameController.GetInstance().MySoldier.ContainsValue(ss))
            {
                BattleGameController.GetInstance().MySoldier[ss.SoldierInfos.ObjectId] = ss;
                m_battleData.LeftTroops[ss.SoldierInfos.ObjectId] = ss.SoldierInfos;

                if (ss.SoldierInfos.BHero)
                {
                    ss.OnHarm = OnLeftHeroAddHarm;
                    ss.OnShowSkill = this.OnShowSkill;
                }
            }
        }

        foreach (SoldierSprite ss in m_enemyList)
        {
            if (ss.SoldierInfos.BHero)
            {
                ss.OnHarm = OnRightHeroAddHarm;
                ss.OnShowSkill = this.OnShowSkill;
            }
            BattleGameController.GetInstance().EremySoldier[ss.SoldierInfos.ObjectId] = ss;
        }

        BattleUI.GetInstance().ResetAllHeroInfos();

        // Playback is delayed by one second after the field is rebuilt.
        Invoke("StartPlayGame", 1);

    }

    /// <summary>
    /// Sets the troop info with former data.
    /// </summary>
    /// <param name='battle'>
    /// Battle.
    /// </param>
    public void SetTroopInfoWithFormerData(BattleData battle)
    {
        ClearBattleInfos();
        NGUITools.SetActive(stroageTemplate, false);
        NGUITools.SetActive(pointTemplate, false);
        NGUITools.SetActive(go_yun, false);

        m_battleData = battle;

        BattleUI.GetInstance().ResetAll();

        BattleGameController.GetInstance().InitLeftAndRightHP(m_battleData.LHp, m_battleData.RHp);
        ReseatTotalSoldierNum();
        hersAndArmy.transform.localPosition = m_heroAndArmyOrgPosition;

        NGUITools.SetActive(battleWaysTemplate, false);

        SetMySoldierWittInfos(m_battleData.LeftTroops);

        SetEremySoldierWittInfos(m_battleData.RightTroops);

        //position the hero
        hersAndArmy.transform.localPosition = m_heroAndArmyOrgPosition + new Vector3(0, -200, 0);

        //register the battle event
        foreach (SoldierSprite ss in m_soliderList)
        {
            // Registration skips sprites already added, because multi-cell soldiers repeat in the
            // grid list.
            if (ss != null && !BattleGameController.GetInstance().MySoldier.ContainsValue(ss))
            {
                BattleGameController.GetInstance().MySoldier[ss.SoldierInfos.ObjectId] = ss;
                m_battleData.LeftTroops[ss.SoldierInfos.ObjectId] = ss.SoldierInfos;

                if (ss.SoldierInfos.BHero)
                {
                    ss.OnHarm = OnLeftHeroAddHarm;
                    ss.OnShowSkill = this.OnShowSkill;
                }
            }
        }

        foreach (SoldierSprite ss in m_enemyList)
        {
            if (ss.SoldierInfos.BHero)
            {
                ss.OnHarm = OnRightHeroAddHarm;
                ss.OnShowSkill = this.OnShowSkill;
            }
            BattleGameController.GetInstance().EremySoldier[ss.SoldierInfos.ObjectId] = ss;

        }

        BattleUI.GetInstance().ResetAllHeroInfos();
    }

    /// <summary>
    /// Replays the battle from former.
    /// </summary>
    /// <param name='battle'>
    /// Battle.
    /// </param>
    public void ReplayBattleFromFormer(BattleData battle)
    {
        SetTroopInfoWithFormerData(battle);
        Invoke("StartPlayGame", 1);
    }

    /// <summary>
    /// Replays the again.
    /// </summary>
    public void ReplayAgain()
    {
        ReplayBattleFromFormer(m_battleData);
    }

    /// <summary>
    /// Starts the play game.
    /// </summary>
    public void StartPlayGame()
    {
        //start to battle
        foreach (KeyValuePair<int, SoldierSprite> item in BattleGameController.GetInstance().MySoldier)
        {
            SoldierSprite soldier = item.Value;
            // Only sprites with a matching troop record start acting. Their count is still
            // included in MySoldierNum below.
            if (m_battleData.LeftTroops.ContainsKey(soldier.SoldierInfos.ObjectId))
            {
                // The action list is copied so playback does not change the stored troop actions.
                // This lets ReplayAgain play the same battle again.
                soldier.SoldierInfos.SoldierActions = new List<SoldierAction>(m_battleData.LeftTroops[soldier.SoldierInfos.ObjectId].SoldierActions);
                soldier.BeginBattle();
            }
        }

        foreach (KeyValuePair<int, SoldierSprite> item in BattleGameController.GetInstance().EremySoldier)
        {
            SoldierSprite soldier = item.Value;
            if (m_battleData.RightTroops.ContainsKey(soldier.SoldierInfos.ObjectId))
            {
                soldier.SoldierInfos.SoldierActions = new List<SoldierAction>(m_battleData.RightTroops[soldier.SoldierInfos.ObjectId].SoldierActions);
                soldier.BeginBattle();
            }
        }
        BattleGameController.GetInstance().EremySoldierNum = BattleGameController.GetInstance().EremySoldier.Count;
        BattleGameController.GetInstance().MySoldierNum = BattleGameController.GetInstance().MySoldier.Count;
    }

    /// <summary>
    /// Determines whether this instance is empty.
    /// </summary>
    /// <returns>
    /// <c>true</c> if this instance is empty; otherwise, <c>false</c>.
    /// </returns>
    public bool IsEmpty()
    {
        foreach (SoldierSprite s in m_soliderList)
        {
            if (s != null)
            {
                return false;
            }
        }
        return true;
    }


    #endregion


    #region Move and Dargrag


    /// <summary>
    /// Raises the press stroage event.
    /// 
    /// </summary>
    /// <param name='go'>
    /// Go.
    /// </param>
    /// <param name='state'>
    /// State.
    /// </param>
    void OnPressStroage(GameObject go, bool state)
    {
        if (state)
        {
            MyDebug.Log(state.ToString());
            ArmyStorageInfo storageInfo = GetStorageInfo(go);
            if (storageInfo == null)
            {
                return;
            }

            ////check  wether archA is no empty
            if (storageInfo.soldierScirpt.SoldierInfos.BHero)
            {
                // Only one hero may be on the field. Clearing m_orgSprite makes the release branch
                // return early.
                if (this.BeLefyHeroOn)
                {
                    m_orgSprite = null;
                    return;
                }

            }
            else
            {

                // Nothing is picked up once this type's standby count reaches zero.
                if (m_battleData.Standby[storageInfo.soliderId] <= 0)
                {
                    m_orgSprite = null;
                    return;
                }
                // The slot background is switched while the slot is pressed and switched back on
                // release.
                storageInfo.spr_g.spriteName = "zhandou shibingditu";
                storageInfo.spr_g.MakePixelPerfect();

            }



            this.m_orgSprite = storageInfo.soldierScirpt;
            this.m_currentMoveScirpt = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(m_orgSprite.SoldierInfos, OurSoldiersParentObject);
            if (m_currentMoveScirpt == null)
            {
                MyDebug.LogError("BattleGameController OnPressStroage:can not find SoldierSprite");
                return;
            }
            m_currentMoveScirpt.SoldierInfos = new SoldierInfo(m_orgSprite.SoldierInfos);
            m_currentMoveScirpt.ParentPositon = battleWaysTemplate.transform.position;
            // (-1, -1) starts the new sprite off the grid, so a press without a drag is discarded
            // on release.
            m_currentMoveScirpt.CurrentPosition = new IntVector(-1, -1);
            m_currentMoveScirpt.BOwer = true;


            m_currentPosition = storageInfo.soldier.transform.position;
            m_currentPosition.z = 0;
            m_currentMoveScirpt.transform.localPosition = m_currentPosition;
        }
        else
        {
            ArmyStorageInfo storageInfo = GetStorageInfo(go);
            if (storageInfo == null)
            {
                return;
            }
            if (!storageInfo.soldierScirpt.SoldierInfos.BHero)
            {
                storageInfo.spr_g.spriteName = "zhandou shibingditu2";
                storageInfo.spr_g.MakePixelPerfect();
            }
            if (m_orgSprite == null)
            {
                return;
            }
            WayPointManager.GetInstance().HideColRowLine();
            BattleUI.GetInstance().HideSelected();
            // A release outside the field (x < 0) drops the dragged copy, and standby is not
            // touched.
            if (m_currentMoveScirpt.CurrentPosition.x < 0)
            {
                this.m_currentMoveScirpt.Disappear();
                this.m_currentMoveScirpt = null;
                return;
            }

            //if at screen ,delete me
            if (m_currentMoveScirpt.CurrentPosition.y == WayPointManager.GetInstance().rowNum)
            {
                this.m_currentMoveScirpt.Disappear();
                this.m_currentMoveScirpt = null;
                
                //recover those been coverd
                foreach(SoldierSprite s in m_coveringSoldier)
                {
                    s.onDragPos = OnDragSoldier;
                    s.onPress = OnPressSoldier;
                    s.BecomeBeNormalState();
                    AddNewSoldier(s);
                }
                this.m_coveringSoldier.Clear();
                return;
            }
            this.m_currentMoveScirpt.onDragPos = OnDragSoldier;
            this.m_currentMoveScirpt.onPress = OnPressSoldier;
            this.m_currentMoveScirpt.BecomeBeNormalState();
            AddNewSoldier(this.m_currentMoveScirpt);
            this.m_currentMoveScirpt = null;

           
        }
    }

    /// <summary>
    /// Raises the press soldier event.
    /// </summary>
    /// <param name='go'>
    /// Go.
    /// </param>
    /// <param name='state'>
    /// State.
    /// </param>
    void OnPressSoldier(GameObject go, bool state)
    {
        if (state)
        {
            this.m_orgSprite = go.GetComponent<SoldierSprite>();
            this.m_orgSprite.BecomeMovingState();
            m_currentPosition = go.transform.position;
            m_currentPosition.z = 0;
            //create a new script
            this.m_currentMoveScirpt = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(m_orgSprite.SoldierInfos, OurSoldiersParentObject);
            if (m_currentMoveScirpt == null)
            {
                MyDebug.LogError("BattleGameController OnPressStroage:can not find SoldierSprite");
                return;
            }
            // The copy takes the pressed sprite's scale so the dragged image matches it.
            m_currentMoveScirpt.transform.localScale = go.transform.localScale;
            m_currentMoveScirpt.ParentPositon = battleWaysTemplate.transform.localPosition;
            m_currentMoveScirpt.SoldierInfos = new SoldierInfo(m_orgSprite.SoldierInfos);
            m_currentMoveScirpt.transform.localPosition = m_currentPosition;
            m_currentMoveScirpt.CurrentPosition = m_orgSprite.CurrentPosition;
        }
        else
        {
            //diappear
            WayPointManager.GetInstance().HideColRowLine();
            // Dragging a placed soldier off the field removes it. RemoveSolider returns one to
            // standby, or frees the hero slot.
            if (m_currentMoveScirpt.CurrentPosition.x < 0)
            {
                RemoveSolider(m_orgSprite);
                this.m_currentMoveScirpt.Disappear();
                this.m_orgSprite.Disappear();
                this.m_currentMoveScirpt = null;
                return;
            }

            //if at screen ,delete me
            if (m_currentMoveScirpt.CurrentPosition.y == WayPointManager.GetInstance().rowNum)
            {
                RemoveSolider(m_orgSprite);
                this.m_currentMoveScirpt.Disappear();
                this.m_orgSprite.Disappear();
                //recover those been coverd
                foreach (SoldierSprite s in m_coveringSoldier)
                {
                    s.onDragPos = OnDragSoldier;
                    s.onPress = OnPressSoldier;
                    s.BecomeBeNormalState();
                    AddNewSoldier(s);
                }
                this.m_coveringSoldier.Clear();

                this.m_currentMoveScirpt = null;
                return;
            }
            this.m_currentMoveScirpt.onDragPos = OnDragSoldier;
            this.m_currentMoveScirpt.onPress = OnPressSoldier;
            this.m_currentMoveScirpt.BecomeBeNormalState();
            // The original is removed first so its cells are cleared and its count returned. Then
            // AddNewSoldier claims the new cells and takes the count again, so the net standby
            // change is zero.
            RemoveSolider(m_orgSprite);
            AddNewSoldier(this.m_currentMoveScirpt);
            this.m_currentMoveScirpt = null;
        }
    }


    /// <summary>
    /// Raises the drag soldier event.
    /// </summary>
    /// <param name='go'>
    /// Go.
    /// </param>
    /// <param name='pos'>
    /// Position.
    /// </param>
    void OnDragSoldier(GameObject go, Vector2 pos)
    {
        if (this.m_currentMoveScirpt != null)
        {
            // Converts the touch point from screen pixels (origin at the bottom-left) into the
            // centred local space by dividing out Scale. The -30 / +30 offsets shift the dragged
            // sprite relative to the finger. For example, on a 960x640 screen a touch at (480,
            // 320) maps to (-30, 30).
            m_currentPosition.x = (pos.x - Screen.width * 0.5f) / Scale - 30;
            m_currentPosition.y = (pos.y - Screen.height * 0.5f) / Scale + 30;
            m_currentPosition.z = 0;


            // GetColRow returns x < 0 outside the field. A y equal to rowNum is the extra strip
            // below the last row, which means fill the whole column.
            IntVector vec = WayPointManager.GetInstance().GetColRow(m_currentPosition);

            //-1 is out of battle field
            if (vec.x < 0)
            {
                m_currentMoveScirpt.CurrentPosition = vec;
                WayPointManager.GetInstance().HideColRowLine();
                m_currentMoveScirpt.SetVectorPosition(m_currentPosition);

                ConveredSoldierRecoverNormal();
            }
            else if (vec.x != m_currentMoveScirpt.CurrentPosition.x ||
               vec.y != m_currentMoveScirpt.CurrentPosition.y)
            {
                //if at screen
                if (vec.y == WayPointManager.GetInstance().rowNum)
                {
                    //hero can not be put on screen
                    if (m_currentMoveScirpt.SoldierInfos.BHero)
                    {
                        return;
                    }
                    this.m_currentMoveScirpt.CurrentPosition = vec;

                    //last being
                    ConveredSoldierRecoverNormal();

                    WayPointManager.GetInstance().ShowColRowLine(vec, m_currentMoveScirpt.CoverSize);
                    FillAllColWithSoldier(vec.x, m_currentMoveScirpt);

                    //new being
                    BecomeConveredSoldiers();

                    return;
                }

                //recover soldiers who be covered
                ConveredSoldierRecoverNormal();

                //get  who be covered
                m_coveredSoldier = GetSoliderByPosition(vec, m_currentMoveScirpt.CoverSize);


                BecomeConveredSoldiers();


                this.m_currentMoveScirpt.CurrentPosition = vec;

                WayPointManager.GetInstance().ShowColRowLine(vec, m_currentMoveScirpt.CoverSize);

                this.m_currentMoveScirpt.BecomeFirstShow();

            }

        }
    }

    /// <summary>
    /// Recovers the covered soldiers and removes the covering ones.
    /// </summary>
    private void ConveredSoldierRecoverNormal()
    {
        if (m_coveredSoldier.Count > 0)
        {
            foreach (SoldierSprite ss in m_coveredSoldier)
            {
                ss.BecomeBeNormalState();
            }
        }

        if (m_coveringSoldier.Count > 0)
        {
            foreach (SoldierSprite ss in m_coveringSoldier)
            {
                ss.Disappear();
            }
            m_coveringSoldier.Clear();
        }
    }

    /// <summary>
    /// Puts the covered soldiers into covered state.
    /// </summary>
    private void BecomeConveredSoldiers()
    {
        if (m_coveredSoldier.Count > 0)
        {
            foreach (SoldierSprite ss in m_coveredSoldier)
            {
                ss.BecomeBeConveredState();
            }
        }
    }

    /// <summary>
    /// Fills the whole column with soldiers of the same kind.
    /// </summary>
    /// <param name='col'>
    /// Column.
    /// </param>
    /// <param name='s'>
    /// Soldier.
    /// </param>
    private void FillAllColWithSoldier(int col, SoldierSprite s)
    {
        // Only the previous preview list is dropped here. ConveredSoldierRecoverNormal has already
        // made those sprites disappear.
        m_coveringSoldier.Clear();
        List<SoldierSprite> covered = new List<SoldierSprite>();

        int fillNum = m_battleData.Standby[s.SoldierInfos.SoliderId];
        // A column holds at most rowNum / CoverSize.y soldiers of this size. For example, 6 rows
        // and a height of 2 allow 3. The count is also capped by the number left in standby.
        int maxNum = WayPointManager.GetInstance().rowNum / s.CoverSize.y;
        if (fillNum > maxNum)
        {
            fillNum = maxNum;
        }

        // Filling starts at the bottom-most row the soldier fits in and moves up by one soldier
        // height per copy.
        int row = WayPointManager.GetInstance().rowNum - s.CoverSize.y;
        for (int i = 0; i < fillNum; i++)
        {
            IntVector vec = new IntVector(col, row);
            List<SoldierSprite> list = GetSoliderByPosition(vec, s.CoverSize);
            AddList(covered, list);

            SoldierSprite fill = BattleSoldierManager.GetInstance().CreatesoldierBySoldierId(s.SoldierInfos, OurSoldiersParentObject);
            fill.ParentPositon = battleWaysTemplate.transform.localPosition;
            fill.SoldierInfos = new SoldierInfo(s.SoldierInfos);
            fill.CurrentPosition = vec;
            fill.BecomeFillColState();
            m_coveringSoldier.Add(fill);

            row -= s.CoverSize.y;
        }

        // Replaces the covered list with everything under the fill copies. The caller then marks
        // these as covered.
        m_coveredSoldier = covered;
    }

    #endregion



    /// <summary>
    /// Gets the storage info.
    /// </summary>
    /// <returns>
    /// The storage info.
    /// </returns>
    /// <param name='go'>
    /// Go.
    /// </param>
    private ArmyStorageInfo GetStorageInfo(GameObject go)
    {
        return m_StorageInfoList.Find(stroage => stroage.soldier == go);
    }

    /// <summary>
    /// Removes the solider.
    /// </summary>
    /// <param name='soldier'>
    /// Soldier.
    /// </param>
    private void RemoveSolider(SoldierSprite soldier)
    {
        for (int i = 0, num = m_soliderList.Count; i < num; i++)
        {
            // All cells are scanned because a multi-cell soldier appears in several slots.
            if (m_soliderList[i] == soldier)
            {
                m_soliderList[i] = null;
            }
        }

        // Symmetric with AddNewSoldier. A hero lowers the counter, and a soldier gives one back to
        // standby.
        if (soldier.SoldierInfos.BHero)
        {
            m_IHeroOnNum--;
            Debug.Log("m_IHeroOnNum" + m_IHeroOnNum);
            this.m_currentHeroSprite = null;
        }
        else
        {

            AddSoldierNum(soldier, 1);
        }

        soldier.Disappear();
    }


    /// <summary>
    /// Gets the solider by position.
    /// </summary>
    /// <returns>
    /// The solider by position.
    /// </returns>
    /// <param name='vec'>
    /// Vec.
    /// </param>
    /// <param name='converSize'>
    /// Conver size.
    /// </param>
    private List<SoldierSprite> GetSoliderByPosition(IntVector vec, IntVector converSize)
    {

        List<SoldierSprite> l = new List<SoldierSprite>();
        
            int x = converSize.x;
            int y = converSize.y;
            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {
                    IntVector vec2 = new IntVector(vec.x + i, vec.y + j);
                    int index = ConVertToIndex(vec2);

                    // Breaking leaves the inner row loop at the first empty or out-of-range cell.
                    // The outer column loop still continues.
                    if (index > m_soliderList.Count - 1)
                    {
                        break;
                    }

                    SoldierSprite child = m_soliderList[index];
                    if (child == null)
                    {
                        break;
                    }
                    if (!BeInList(l, child))
                    {
                        l.Add(child);
                    }

                }
            }


        

        return l;
    }

    /// <summary>
    /// Beins the list.
    /// </summary>
    /// <returns>
    /// The list.
    /// </returns>
    /// <param name='l'>
    /// L.
    /// </param>
    /// <param name='s'>
    /// S.
    /// </param>
    private bool BeInList(List<SoldierSprite> l, SoldierSprite s)
    {
        SoldierSprite be;
        try
        {
            // Matches by reference, so two different sprites at the same spot count as distinct.
            be = l.Find(ss => ss == s);
        }
        catch (Exception excep)
        {
            be = null;
        }
        return be != null;
    }

    /// <summary>
    /// Adds the list.
    /// </summary>
    /// <returns>
    /// The list.
    /// </returns>
    /// <param name='org'>
    /// Org.
    /// </param>
    /// <param name='addLsit'>
    /// Add lsit.
    /// </param>
    private List<SoldierSprite> AddList(List<SoldierSprite> org, List<SoldierSprite> addLsit)
    {
        foreach (SoldierSprite item in addLsit)
        {
            if (!BeInList(org, item))
            {
                org.Add(item);
            }
        }
        return org;
    }

    /// <summary>
    /// Cons the VE rt_ to_ index.
    /// </summary>
    /// <returns>
    /// The VE rt_ to_ index.
    /// </returns>
    /// <param name='vec'>
    /// Vec.
    /// </param>
    private int ConVertToIndex(IntVector vec)
    {
        return vec.x + vec.y * WayPointManager.GetInstance().colNum;
    }

    /// <summary>
    /// Loads the hero skill resource.
    /// </summary>
    /// <param name='type'>
    /// Type.
    /// </param>
    private void LoadHeroSkillResource(SoldierType type)
    {
        switch (type)
        {
            case SoldierType.HongShui:
                BattleGameObjectManager.LoadSkillResource(SkillType.WaterType, 0);
                break;
            case SoldierType.LieRi:
                BattleGameObjectManager.LoadSkillResource(SkillType.FireType, 0);
                break;
            case SoldierType.WuJi:
                BattleGameObjectManager.LoadSkillResource(SkillType.TreatType, 0);
                break;
        }
    }

    /// <summary>
    /// Adds the new soldier.
    /// </summary>
    /// <param name='soldier'>
    /// Soldier.
    /// </param>
    private void AddNewSoldier(SoldierSprite soldier)
    {
        
            int x = soldier.CoverSize.x;
            int y = soldier.CoverSize.y;
            for (int i = 0; i < x; i++)
            {
                for (int j = 0; j < y; j++)
                {
                    // Every cell the soldier covers points to the same sprite. Any soldier already
                    // there is removed, which returns it to standby. The soldier's position plus
                    // its cover size must stay inside the grid, or the index leaves the list.
                    int index = soldier.CurrentPosition.x + i + (soldier.CurrentPosition.y + j) * WayPointManager.GetInstance().colNum;

                    if (m_soliderList[index] != null)
                    {
                        RemoveSolider(m_soliderList[index]);
                    }
                    m_soliderList[index] = soldier;
                }
            }

           
        // For a hero, the hero counter goes up instead of changing standby. BeLefyHeroOn relies on
        // this counter.
        if (soldier.SoldierInfos.BHero)
        {
            m_IHeroOnNum++;
            m_currentHeroSprite = soldier;
            if (BeginnersGuideController.GetInstance() != null &&BeginnersGuideController.GetInstance().b_isGuide)
            {
                    BeginnersGuideController.GetInstance().HeroOnBattle();
            }
        }
        else
        {
            
            LoadHeroSkillResource(soldier.SoldierInfos.SoldierType);
            soldier.PlayState = AnimationPlayType.OnTheBattle;
            // Placing a soldier uses one from standby and updates the UI count.
            this.AddSoldierNum(soldier, -1);
        }
    }

    /// <summary>
    /// Battles the start.
    /// </summary>
    public void BattleStart()
    {
        Debug.Log("start");
        bool bHaveSoldier = false;
        foreach (SoldierSprite ss in m_soliderList)
        {
            if (ss != null)
            {
                bHaveSoldier = true;
            }
        }

        // In tower and these formation modes an empty field may still be submitted.
        if (Type == WarType.WATTYPE_TOWER || Type == WarType.WATTYPE_JJCHBUZHEN)
        {

        }
        else if (!bHaveSoldier)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1400033));
            return;
        }

        // The controller's map of our soldiers is rebuilt from the current grid on every start.
        BattleGameController.GetInstance().MySoldier.Clear();

        List<List<Int32>> info = new List<List<int>>();
        int count = 0;

        foreach (SoldierSprite ss in m_soliderList)
        {
            // Guards against adding a sprite twice, since one sprite fills several cells of
            // m_soliderList.
            if (ss != null && !BattleGameController.GetInstance().MySoldier.ContainsValue(ss))
            {
                if (ss.SoldierInfos.BHero == false)
                {
                    // Non-hero ids are rebuilt from the server position as 1000 + x * 10 + y. For
                    // example, (3, 2) gives 1032. These ids stay distinct only while y stays below
                    // 10.
                    ss.SoldierInfos.ObjectId = 1000 + ss.ServerPosition.x * 10 + ss.ServerPosition.y;
                }
                // Each troop is sent as [objectId, isHero, x, y, id].
                List<Int32> l = new List<int>();
                l.Add(ss.SoldierInfos.ObjectId);
                int isHero = ss.SoldierInfos.BHero ?  1 : 0;
                l.Add(isHero);
                l.Add(ss.ServerPosition.x);
                l.Add(ss.ServerPosition.y);

                // In these three modes a soldier is sent as its type (id / 100). In other modes it
                // is sent as its full id. Heroes are always sent by full id.
                if (ss.SoldierInfos.BHero == false)
                {
                    if (m_type == WarType.WATTYPE_TOWER || m_type == WarType.WATTYPE_JJCHBUZHEN || m_type == WarType.WATTYPE_LUEDUO)
                    {
                        l.Add(ss.SoldierInfos.SoliderId / 100);
                    }
                    else
                    {
                        l.Add(ss.SoldierInfos.SoliderId);
                    }
                }
                else
                {
                    ss.OnHarm = OnLeftHeroAddHarm;
                    ss.OnShowSkill = OnShowSkill;
                    l.Add(ss.SoldierInfos.SoliderId);
                }
                info.Add(l);
                BattleGameController.GetInstance().MySoldier[ss.SoldierInfos.ObjectId] = ss;
                m_battleData.LeftTroops[ss.SoldierInfos.ObjectId] = ss.SoldierInfos;

                count++;
            }
        }

        foreach (SoldierSprite ss in m_enemyList)
        {
            if (ss.SoldierInfos.BHero)
            {
                ss.OnHarm = OnRightHeroAddHarm;
                ss.OnShowSkill = this.OnShowSkill;
            }
            BattleGameController.GetInstance().EremySoldier[ss.SoldierInfos.ObjectId] = ss;
        }


        #region protocol data


        Dictionary<string, System.Object> dc = new Dictionary<string, object>();
        dc["type"] = (int)Type;
        dc["id"] = BattleId;
        dc["manorid"] = CommonData.CurrentManorId;
        Dictionary<string, System.Object> dcB = new Dictionary<string, object>();
        dcB["manorid"] = CommonData.CurrentManorId;
        dcB["ltroops"] = info;
        dcB["lhp"] = m_battleData.LHp;
        dcB["heroid"] = this.currentHeroId;
        // herostate is 1 only when a hero is placed on the field.
        dcB["herostate"] = this.BeLefyHeroOn ? 1 : 0;
       
        dc["battlefield"] = dcB;

        //play record
        if (Type == WarType.WATTYPE_SLAVE)
        {
            dc["slaveid"] = CommonData.slaveInfo.slaveId;
            dc["oppmanorid"] = CommonData.slaveInfo.oppmanorId;
        }

        //for mine user get the info
        if (Type == WarType.WATTYPE_MINE)
        {
            dc["oppmanorid"] = CommonData.CurrentBattleData.enemyManorId;
        }
        #endregion

        BattleGameController.GetInstance().SendAreaChallenge(dc);

        bStarted = true;
    }

    /// <summary>
    /// Raises the show skill event.
    /// </summary>
    private void OnShowSkill()
    {
        NGUITools.SetActive(skiilMask, true);
        // The skill mask is hidden again after 2 seconds.
        Invoke("SkillDissapear", 2);
    }


    /// <summary>
    /// Skills the dissapear.
    /// </summary>
    private void SkillDissapear()
    {
        NGUITools.SetActive(skiilMask, false);
    }

    /// <summary>
    /// Raises the left hero add harm event.
    /// </summary>
    /// <param name='harm'>
    /// Harm.
    /// </param>
    private void OnLeftHeroAddHarm(int harm)
    {
        BattleUI.GetInstance().OnAddHeroHarm(harm, true);
    }

    /// <summary>
    /// Raises the right hero add harm event.
    /// </summary>
    /// <param name='harm'>
    /// Harm.
    /// </param>
    private void OnRightHeroAddHarm(int harm)
    {
        BattleUI.GetInstance().OnAddHeroHarm(harm, false);
    }

    /// <summary>
    /// Resets all drag.
    /// </summary>
    public void ResetAllDrag()
    {
        NGUITools.SetActive(battleWaysTemplate, false);
        foreach (KeyValuePair<int, SoldierSprite> item in BattleGameController.GetInstance().MySoldier)
        {
            item.Value.onDragPos = null;
            item.Value.onPress = null;
        }

        foreach (ArmyStorageInfo item in m_StorageInfoList)
        {
            item.soldierScirpt.onDragPos = null;
            item.soldierScirpt.onPress = null;
        }
                           
    }

    /// <summary>
    /// Tweens the hers and army.
    /// </summary>
    public void TweenhersAndArmy()
    {
        TweenPosition.Begin(hersAndArmy, 0.8f, m_heroAndArmyOrgPosition + new Vector3(0, -200, 0));
    }

    /// <summary>
    /// Resets all my soldier list.
    /// </summary>
    private void ResetAllMySoldierList()
    {
        int num = WayPointManager.GetInstance().colNum * WayPointManager.GetInstance().rowNum;
        for (int i = 0; i < num; i++)
        {
            m_soliderList[i] = null;
        }
    }

    /// <summary>
    /// Clears the battle infos.
    /// </summary>
    public void ClearBattleInfos()
    {
        ResetAllMySoldierList();
        if (m_enemyList != null)
        {
            m_enemyList.Clear();
        }


        // Pooled skills, soldiers and arrows are despawned before unused assets are unloaded, so
        // those assets are no longer in use.
        BattleGameObjectManager.DespanAllSkill();
        BattleGameObjectManager.DespanAllSoldiers();
        BattleGameObjectManager.DespanAllArrow();

        m_StorageInfoList.Clear();

        //destroy(clear) the storage
        UnityEngine.Object.Destroy(m_armyParentObject);
        m_armyParentObject = null;

        UnityEngine.Object.Destroy(m_armyParentObject2);
        m_armyParentObject2 = null;

        this.m_currentMoveScirpt = null;
        this.m_orgSprite = null;

        BattleGameController.GetInstance().MySoldier.Clear();
        BattleGameController.GetInstance().EremySoldier.Clear();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
    /// <summary>
    /// Gets the soldier number. 指的是同一种兵的还可以出的量
    /// </summary>
    /// <returns>
    /// The soldier number.
    /// </returns>
    /// <param name='type'>
    /// Type.
    /// </param>
    private int GetSoldierNumberByType(SoldierType type)
    {
        foreach (var item in m_battleData.Standby)
        {
            // Matches the first standby id whose type, id / 100, equals the given type. It returns
            // 0 when no id matches.
            if ((int)item.Key / 100 == (int)type)
            {
                return item.Value;
            }
        }

        return 0;
    }

    /// <summary>
    /// Gets the soldier identifier by type.
    /// </summary>
    /// <returns>
    /// The soldier identifier by type.
    /// </returns>
    /// <param name='type'>
    /// Type.
    /// </param>
    private int GetSoldierIdByType(SoldierType type)
    {
        foreach (var item in m_battleData.Standby)
        {
            if ((int)item.Key / 100 == (int)type)
            {
                return item.Key;
            }
        }

        return 0;
    }


    /// <summary>
    /// Adds the soldier.
    /// </summary>
    /// <returns>
    /// The soldier.
    /// </returns>
    /// <param name='column'>
    /// Column.
    /// </param>
    /// <param name='row'>
    /// Row.
    /// </param>
    /// <param name='type'>
    /// Type.
    /// </param>
    private int AddSoldier(int column, int row, SoldierType type)
    {
        int SoldierNUmber = GetSoldierNumberByType(type);

        if (SoldierNUmber > 0)
        {
            // Stacking stops at row 6. Large types use two rows each and only start below row 4.
            // TieQi, MengGu and the large types are placed one column left of the given one.
            for (int i = 0; i < SoldierNUmber && row < 6; i++)
            {
                
                
                if (type == SoldierType.TieQi || type == SoldierType.MengGu )
                {
                    int id = GetSoldierIdByType(type);
                    SoldierInfo info = m_battleData.SoldierBaseInfos[id];
                    if (info != null)
                    {
                        SoldierInfo newinfo = new SoldierInfo();
                        BattleData.FillSoldierBaseInfo(newinfo, info);

                        newinfo.Position = new IntVector(column - 1, row);

                        SetSoldierBySoldierInfo(newinfo, true, false);


                        row++;
                    }
                    else
                    {
                        return row;
                    }
                }
                else if (type == SoldierType.MuNiuLiuHuo || type == SoldierType.LieRi || type == SoldierType.ZhanXiang)
                {
                    if (row < 4)
                    {
                        int id = GetSoldierIdByType(type);
                        SoldierInfo info = m_battleData.SoldierBaseInfos[id];

                        if (info != null)
                        {
                            SoldierInfo newinfo = new SoldierInfo();
                            BattleData.FillSoldierBaseInfo(newinfo, info);

                            newinfo.Position = new IntVector(column - 1, row);

                            SetSoldierBySoldierInfo(newinfo, true, false);

                            row += 2; 
                        }
                        else
                        {
                            return row;
                        }
                    }
                    else
                    {
                        return row;
                    }
                }
                else
                {
                    int id = GetSoldierIdByType(type);
                    SoldierInfo info = m_battleData.SoldierBaseInfos[id];

                    if (info != null)
                    {
                        SoldierInfo newinfo = new SoldierInfo();
                        BattleData.FillSoldierBaseInfo(newinfo, info);

                        newinfo.Position = new IntVector(column, row);

                        SetSoldierBySoldierInfo(newinfo, true, false);


                        row++; 
                    }
                    else
                    {
                        return row;
                    }
                }
            }
        }
        return row;
    }
}
