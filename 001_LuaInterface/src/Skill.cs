/*
 * Small data holders for hero skills, gen skills, LveduoInfo ids and unread mail counts. Skill and
 * GenSkills fill themselves from server dictionaries by lowercase key. The total-count setter in
 * uReadMailNum ignores negative values.
 */
using System.Collections.Generic;
using UnityEngine;

 
//英雄技能
public class Skill
{
    public int skillid;
    public int type;
    public int level;
    public int status;
    public int colddown;
    public int skilldamage ; // 技能日均伤害/低物攻*100的整数
    public Skill()
    {
        
    }
    public Skill(Dictionary<string, object> msg)
    {
        skillid = DictionaryUnity.GetSafeIntValue(msg, "skillid");
        type = DictionaryUnity.GetSafeIntValue(msg, "type");
        level = DictionaryUnity.GetSafeIntValue(msg, "level");
        status = DictionaryUnity.GetSafeIntValue(msg, "status");
        colddown = DictionaryUnity.GetSafeIntValue(msg, "colddown");
        skilldamage = DictionaryUnity.GetSafeIntValue(msg, "skilldamage");
    }
}


//属性技能
public class GenSkills
{
    public int genSkillID;
    public List<object> mValueList; 
    public GenSkills()
    {

    }
    public GenSkills(Dictionary<string, object> dic)
    {
        genSkillID = DictionaryUnity.GetSafeIntValue(dic, "genskillid");
        // mvalue is kept as a raw object list and is not converted.
        mValueList = DictionaryUnity.GetSafeListValue(dic, "mvalue");
    }
}



public class LveduoInfo
{
    public int attackedUserid;
    public int defdendcity; 
    public LveduoInfo()
    {
       
    }
}

public class uReadMailNum
{
    /// <summary>
    /// Private backing field, changed only through UReadTolMailNum, so it can never be set
    /// negative.
    /// </summary>
    private int uReadTolMailNum;
    public int uReadSysMailNum;
    public int uReadNorMailNum;
    public int uReadAtkMailNum;
    public int uReadDefMailNum;
    public uReadMailNum()
    {

    }

    public int UReadTolMailNum
    {
        get { return uReadTolMailNum; }
        set
        {
            // A negative total is ignored and the old count stays. The main menu window is looked
            // up only when the main scene panel transform exists.
            if (value >= 0)
            {
                uReadTolMailNum = value;

                if (ResourcesManager.MainScenePanelTransform != null)
                {
                    GameObject MainMenuGo = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);

                    MainMenuViewScript ms = MainMenuGo.GetComponent<MainMenuViewScript>();
                }
            }
        }
    }
}
