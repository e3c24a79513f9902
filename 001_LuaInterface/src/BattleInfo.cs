/*
 * Holds plain data for units in battle. SoldierAction describes one timed action and its parameter
 * lists, HeroEquip keeps four equipment ids, and SoldierInfo gathers one unit's identity, stats,
 * placement, actions and equipment. None of these types has logic beyond property access, with one
 * exception: setting SoliderId also works out SoldierType. The copy constructors make new outer
 * lists but share the list contents and the equipment object with the source. A caller that gives
 * a unit its own SoldierType must set it after SoliderId, because the SoliderId setter overwrites
 * it.
 */
using System.Collections.Generic;

//战斗动作
public class SoldierAction
{
    public int startTime = 0;//动作开始事件
    public int actionSpeed;//动作效果比率
    public int skillId = 0;//技能Id
    public AnimationType actionType;//动作类型
    public List<List<int>> actionParams;//动作参数

    /// <summary>
    /// Copies the scalar fields and builds a new outer parameter list. The inner List&lt;int&gt;
    /// objects are shared with sa, so editing one inner list changes both actions. sa.actionParams
    /// must not be null, because the List constructor throws on a null source.
    /// </summary>
    public SoldierAction(SoldierAction sa)
    {
        startTime = sa.startTime;
        actionType = sa.actionType;
        actionSpeed = sa.actionSpeed;
        skillId = sa.skillId;
        actionParams = new List<List<int>>(sa.actionParams);
    }

    /// <summary>
    /// Leaves actionParams null and startTime and skillId at 0, so actionParams must be set before
    /// this object is passed to the copy constructor.
    /// </summary>
    public SoldierAction()
    {
               
    }
}

//装备属性
public class HeroEquip
{
    /// <summary>
    /// Each slot holds an equipment id and stays 0 until it is set.
    /// </summary>
    int m_equipweapon; //所装备的武器
    int m_equiphead;   //所装备的头饰
    int m_equipBody;  //所装备的衣服
    int m_equipHandLeg; //所装备的护甲

    public HeroEquip()
    {

    }

    public int EquipWeapon
    {
        set
        {
            m_equipweapon = value;
        }
        get
        {
            return m_equipweapon;
        }
    }
    public int EquipHead
    {
        set
        {
            m_equiphead = value;
        }
        get
        {
            return m_equiphead;
        }
    }
    public int EquipBody
    {
        set
        {
            m_equipBody = value;
        }
        get
        {
            return m_equipBody;
        }
    }
    public int EquipHandLeg
    {
        set
        {
            m_equipHandLeg = value;
        }
        get
        {
            return m_equipHandLeg;
        }
    }
};

//战士信息
public class SoldierInfo
{ 
    int m_objectId;//对象Id

    int m_soliderId; //兵type
    bool m_bHero;  // 是否是英雄
    int m_heroStar;               // 英雄品阶
    string m_soliderName;          //士兵名字
    string m_soliderDes;          //士兵描述
    
    bool m_bOwer;  //是否是自己的士兵
    int m_level;  //士兵英雄的级别


    //兵的信息
    IntVector m_position; // 兵所在位置
    IntVector m_size;   // 兵的占位大小
    int m_hp;
    int m_attack;
    int m_atktype;
    int m_attackspeed;
    int m_attackLong;
    int m_attackrange;
    int m_defdend;
    int m_deftype;
    int m_movspeed;

    int m_force;         //  武力
    int m_intelligence;  //  智力
    int m_control;       //  统率
    int m_politics;      //  政治
    int m_skillicon;     // 技能图标
    int m_genskillid;    // 武将技ID
    /// <summary>
    /// Both constructors create a list here, so it is null only if a caller assigns null.
    /// </summary>
    List<SoldierAction> m_soldierActions;//战斗动作

    SoldierType  m_soldiertype;
    int m_PicId;

    HeroEquip m_Equip;
    HeroTypes m_heroType;
    int m_heroId;// 英雄Id

    /// <summary>
    /// A new unit starts as owned by the local side, at position (-1, -1), with a 1 by 1 footprint
    /// and an empty action list. All stats, names and Equip keep their defaults of 0 or null.
    /// </summary>
    public SoldierInfo()
    {
        m_bOwer = true;

        m_position = new IntVector(-1, -1);
        m_size = new IntVector(1, 1);
        SoldierActions = new List<SoldierAction>();
    }

    /// <summary>
    /// Copies another unit field by field. Hero-only values (attributes, skill icon and id, star,
    /// picture) are copied only when info is a hero, so for other units they stay 0. Equip ends up
    /// as the same HeroEquip object as info's.
    /// </summary>
    public SoldierInfo(SoldierInfo info)
    {
        HeroId = info.HeroId;
        ObjectId = info.ObjectId;
        Attack = info.Attack;
        AttackLong = info.AttackLong ;
        AttackRange = info.AttackRange;
        AttackSpeed = info.AttackSpeed ;
        AttackType = info.AttackType ;
        BHero = info.BHero ;
        BOwer = info.BOwer;
        Defend = info.Defend ;
        DefType = info.DefType ;
        Hp = info.Hp ;
        Level = info.Level;
        MovSpeed = info.MovSpeed ;
        Position = info.Position;
        Size = info.Size;
        SoliderDes = info.SoliderDes;
        // Assigning SoliderId here also works out SoldierType, and the branch below then
        // overwrites that value.
        SoliderId = info.SoliderId;
        SoliderName = info.SoliderName;
        // info.SoldierActions must be non-null, or the List constructor throws. The new list holds
        // the same SoldierAction objects, so changing an action changes it in both units.
        SoldierActions = new List<SoldierAction>(info.SoldierActions);
        // A non-hero takes its type from the hundreds of its id, so id 305 gives 305 / 100 = 3. A
        // hero casts its whole id to SoldierType.
        if (!BHero)
        {
            SoldierType = (SoldierType)(info.SoliderId / 100);
        }
        else
        {
            SoldierType = (SoldierType)(info.SoliderId);
            Force = info.Force;
            Intelligence = info.Intelligence;
            Control = info.Control;
            Politics = info.Politics;
            Skillicon = info.Skillicon;
            Genskillid = info.Genskillid;
            Level = info.Level;
            HeroStar = info.HeroStar;
            PicId = info.PicId;

        }
        Equip = info.Equip;
        HeroType = info.HeroType ;
    }

    public int ObjectId 
    { 
        set
        {
            m_objectId = value;
        }
        get
        {
            return m_objectId;
        }
    }

    // 兵类型
    public int SoliderId
    {
        set
        {
            m_soliderId = value;
            // Integer division drops the last two digits, so ids 300 to 399 all map to type 3.
            // This replaces any SoldierType assigned earlier, including a hero's.
            m_soldiertype = (SoldierType)(m_soliderId / 100);
        }
        get
        {
            return m_soliderId;
        }
    }

    // 是否是英雄
    public bool BHero
    {
        set
        {
            m_bHero = value;
        }
        get
        {
            return m_bHero;
        }
    }

    public int HeroStar
    {
        set
        {
            m_heroStar = value;
        }
        get
        {
            return m_heroStar;
        }
    }

    public string SoliderName
    {
        set
        {
            m_soliderName = value;
        }
        get
        {
            return m_soliderName;
        }
    }

    public string SoliderDes
    {
        set
        {
            m_soliderDes = value;
        }
        get
        {
            return m_soliderDes;
        }
    }

    // 是否是自己的士兵
    public bool BOwer
    {
        set
        {
            m_bOwer = value;
        }
        get
        {
            return m_bOwer;
        }
    }

    public int Level
    {
        set
        {
            m_level = value;
        }
        get
        {
            return m_level;
        }
    }

    public IntVector Position
    {
        set
        {
            m_position = value;
        }
        get
        {
            return m_position;
        }
    }
    public IntVector Size
    {
        set
        {
            m_size = value;
        }
        get
        {
            return m_size;
        }
    }
    public int Hp
    {
        set
        {
            m_hp = value;
        }
        get
        {
            return m_hp;
        }
    }
    public int Attack
    {
        set
        {
            m_attack = value;
        }
        get
        {
            return m_attack;
        }
    }

    public int AttackType
    {
        set
        {
            m_atktype = value;
        }
        get
        {
            return m_atktype;
        }
    }

    public int AttackSpeed
    {
        set
        {
            m_attackspeed = value;
        }
        get
        {
            return m_attackspeed;
        }
    }

    public int AttackLong
    {
        set
        {
            m_attackLong = value;
        }
        get
        {
            return m_attackLong;
        }
    }

    public int AttackRange
    {
        set
        {
            m_attackrange = value;
        }
        get
        {
            return m_attackrange;
        }
    }

    public int Defend
    {
        set
        {
            m_defdend = value;
        }
        get
        {
            return m_defdend;
        }
    }

    public int  DefType
    {
        set
        {
            m_deftype = value;
        }
        get
        {
            return m_deftype;
        }
    }

    public int MovSpeed
    {
        set
        {
            m_movspeed = value;
        }
        get
        {
            return m_movspeed;
        }
    }

    public int Force //武力
    {
        set
        {
            m_force = value;
        }
        get
        {
            return m_force;
        }
    }

    public int Intelligence//智力
    {
        set
        {
            m_intelligence = value;
        }
        get
        {
            return m_intelligence;
        }
    }

    public int Control//统率
    {
        set
        {
            m_control = value;
        }
        get
        {
            return m_control;
        }
    }

    public int Politics//政务
    {
        set
        {
            m_politics = value;
        }
        get
        {
            return m_politics;
        }
    }

    public int Skillicon//技能图标
    {
        set
        {
            m_skillicon = value;
        }
        get
        {
            return m_skillicon;
        }
    }

    public int Genskillid//武将技
    {
        set
        {
            m_genskillid = value;
        }
        get
        {
            return m_genskillid;
        }
    }

    /// <summary>
    /// Internal, so only code in the same assembly can read or replace the action list.
    /// </summary>
    internal List<SoldierAction> SoldierActions
    {
        set
        {
            m_soldierActions = value;
        }
        get
        {
            return m_soldierActions;
        }
    }

    /// <summary>
    /// A value assigned here lasts only until the next SoliderId assignment, which works out the
    /// type again.
    /// </summary>
    public SoldierType  SoldierType
    {
        set
        {
            m_soldiertype = value;
        }
        get
        {
            return m_soldiertype ;
        }
    }
    public int PicId
    {
        set
        {
            m_PicId = value;
        }
        get
        {
            return m_PicId;
        }
    }

    public HeroEquip Equip
    {
        set
        {
            m_Equip = value;
        }
        get
        {
            return m_Equip;
        }
    }

    public HeroTypes HeroType
    {
        set
        {
            m_heroType = value;
        }
        get
        {
            return m_heroType;
        }
    }

    public int HeroId //英雄ID
    {
        set
        {
            m_heroId = value;
        }
        get
        {
            return m_heroId;
        }
    }
};
