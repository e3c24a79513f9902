/*
 * A pooled battle unit that sits on the formation grid, forwards drag and press input through
 * callbacks, and replays a timed list of actions during a battle. Update advances a millisecond
 * clock from BeginBattle and runs, in list order, each SoldierAction of SoldierInfos whose
 * startTime has passed. Those actions walk, stand, attack, heal, show a hero skill or kill the
 * unit. Attacks turn action parameters into SoliderHarm records, handed to projectiles or skill
 * effects or, for melee, applied by a delayed HitTargets. Delayed steps use Invoke, so
 * StopBattle's CancelInvoke drops pending hits, death removal and fire recovery alike.
 * SoldierInfos must be set before BeginBattle, since Update reads its action list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EasyMotion2D;

/// <summary>
/// 战斗中的兵（英雄的基类）：格子定位、布阵拖拽、按战斗步骤播放行走、攻击、技能和死亡。
/// 步骤时间单位为毫秒，从 BeginBattle 起算。
/// </summary>
public class SoldierSprite : MonoBehaviour, PoolItemInterface
{
    /// <summary>
    /// 正常缩放
    /// </summary>
    public float nomalScale = 1f;
    /// <summary>
    /// 箭和特效击中的高度
    /// </summary>
    public float atttackY = 30f;
    public int AnimationId;
    /// <summary>
    /// Pool name used by Disappear and Destroy; it must be the name the unit was spawned under.
    /// </summary>
    public string poolItemName = string.Empty;
    /// <summary>
    /// True for the player's side; taken from SoldierInfos, it picks facing, walking direction and
    /// which side's dictionary is attacked or healed.
    /// </summary>
    public bool BOwer = true;
    public bool BDead = false;
    public SoldierShowState State = SoldierShowState.SoldierShowState_battle;
    /// <summary>
    /// 布阵格子原点
    /// </summary>
    public Vector3 ParentPositon;

    public Action<GameObject, Vector2> onDragPos;
    public Action<GameObject, bool> onPress;
    /// <summary>
    /// 英雄血量变化（负数为伤害）
    /// </summary>
    public Action<int> OnHarm;
    public Action OnShowSkill;

    protected SpriteAnimation m_Animation;
    protected SpriteRenderer m_spriteRender;
    protected Transform m_selfTransform;
    /// <summary>
    /// Copied to the renderer's depth on every Update; reset to 0 when the unit is taken from the
    /// pool.
    /// </summary>
    protected int m_renderDepth = 0;
    protected OwnType m_OwenType = OwnType.Mine;
    protected SkillType m_currentType;
    protected List<SoliderHarm> m_soldierHarms = new List<SoliderHarm>();
    /// <summary>
    /// 状态名对应的动画名
    /// </summary>
    protected Dictionary<string, string> AnimationClipNames = new Dictionary<string, string>()
    {
        { "Stand", "stand" },
        { "Walk", "walk" },
        { "Attack", "attack" },
        { "Skill", "skill" },
        { "Dead", "dead" },
        { "Win", "win" }
    };

    SoldierInfo m_soldierInfos;
    /// <summary>
    /// (-1, -1) marks a unit that is not on the grid.
    /// </summary>
    IntVector m_currentPosition = new IntVector(-1, -1);
    AnimationPlayType m_playState;

    bool m_bBattling = false;
    /// <summary>
    /// Milliseconds since BeginBattle, compared with each action's startTime.
    /// </summary>
    float m_battleTime;
    /// <summary>
    /// Index of the next action to run; actions before it have already run.
    /// </summary>
    int m_actionIndex;
    bool m_bWalking = false;
    float m_walkSpeed;
    /// <summary>
    /// Multiplies both walking speed and animation speed; 0.5 while slowed, 1 otherwise.
    /// </summary>
    float m_speedRate = 1f;
    /// <summary>
    /// Melee harms waiting for HitTargets.
    /// </summary>
    List<SoliderHarm> m_hitHarms = new List<SoliderHarm>();
    /// <summary>
    /// Damage to the enemy wall gathered by GetHarms and applied once by HitTargets.
    /// </summary>
    int m_castleHarm;

    /// <summary>
    /// 攻击的表现
    /// </summary>
    enum AttackKind
    {
        Melee,
        Arrow,
        Water,
        Fire,
        Wuji,
        ShanDian,
        Qiu
    }

    public SpriteAnimation Animation
    {
        get
        {
            return m_Animation;
        }
    }

    public SoldierInfo SoldierInfos
    {
        get
        {
            return m_soldierInfos;
        }
        set
        {
            m_soldierInfos = value;
            // A null value throws here.
            BOwer = value.BOwer;
            m_OwenType = BOwer ? OwnType.Mine : OwnType.Eremy;
            // 敌方朝左
            m_selfTransform.localScale = new Vector3(BOwer ? nomalScale : -nomalScale, nomalScale, 1);
            // Virtual hook; the base class shows no name.
            SetName(value.SoliderName, value.HeroStar);
        }
    }

    /// <summary>
    /// 所占格子数
    /// </summary>
    public IntVector CoverSize
    {
        get
        {
            if (m_soldierInfos == null)
            {
                // Before SoldierInfos is set a unit counts as one cell.
                return new IntVector(1, 1);
            }
            return m_soldierInfos.Size;
        }
    }

    /// <summary>
    /// 所在格子；x 小于 0 表示不在格子上，此时不移动
    /// </summary>
    public IntVector CurrentPosition
    {
        get
        {
            return m_currentPosition;
        }
        set
        {
            m_currentPosition = new IntVector(value);
            // Negative coordinates are only stored, so the unit keeps its current spot.
            if (m_currentPosition.x >= 0 && m_currentPosition.y >= 0)
            {
                WayPointManager wp = WayPointManager.GetInstance();
                Vector3 pos = ParentPositon;
                // Centres the unit over all the cells it covers: with width 50, x 2 and
                // CoverSize.x 2, pos.x grows by (2 + 0.5) * 50 = 125, the middle of cells 2 and 3.
                pos.x += (m_currentPosition.x + (CoverSize.x - 1) * 0.5f) * wp.width;
                pos.y += (m_currentPosition.y + (CoverSize.y - 1) * 0.5f) * wp.height;
                // The z offset equals the row index, so units in different rows sit at different
                // depths.
                pos.z += m_currentPosition.y;
                m_selfTransform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// 服务器坐标：从前线数起的列，自下而上反转的行（BattleData.FillSoldierBaseInfo 的逆变换）
    /// </summary>
    public IntVector ServerPosition
    {
        get
        {
            WayPointManager wp = WayPointManager.GetInstance();
            // With rowNum 5, a one-row unit in row 0 gets y 4. An own-side unit one column wide at
            // x 2 with colNum 10 gets x 7, counted from the other edge; enemy columns are kept as
            // they are.
            int y = wp.rowNum - CoverSize.y - m_currentPosition.y;
            if (BOwer)
            {
                return new IntVector(wp.colNum - CoverSize.x - m_currentPosition.x, y);
            }
            return new IntVector(m_currentPosition.x, y);
        }
    }

    public AnimationPlayType PlayState
    {
        get
        {
            return m_playState;
        }
        set
        {
            m_playState = value;
            // Only OnTheBattle starts an animation; other states are just stored.
            if (m_playState == AnimationPlayType.OnTheBattle)
            {
                PlayClip("Stand", WrapMode.Loop);
            }
        }
    }

    /// <summary>
    /// The transform is cached here; the SoldierInfos and CurrentPosition setters use it, so they
    /// need Awake to have run.
    /// </summary>
    void Awake()
    {
        m_selfTransform = transform;
        m_Animation = GetComponent<SpriteAnimation>();
        m_spriteRender = GetComponent<SpriteRenderer>();
    }

    protected virtual void Update()
    {
        if (m_spriteRender != null && m_spriteRender.depth != m_renderDepth)
        {
            m_spriteRender.depth = m_renderDepth;
        }
        if (!m_bBattling)
        {
            return;
        }
        // Scaled by Time.deltaTime, so the action timeline follows Unity's time scale.
        m_battleTime += Time.deltaTime * 1000f;
        if (m_bWalking)
        {
            Vector3 pos = m_selfTransform.localPosition;
            // Own units walk toward +x and enemies toward -x, at m_walkSpeed units per second
            // times the slow-down rate.
            pos.x += (BOwer ? 1 : -1) * m_walkSpeed * m_speedRate * Time.deltaTime;
            m_selfTransform.localPosition = pos;
        }
        List<SoldierAction> actions = m_soldierInfos.SoldierActions;
        // Several actions can run in one frame after a long frame; the m_bBattling check stops the
        // loop as soon as an action such as Dead ends the battle.
        while (m_bBattling && m_actionIndex < actions.Count && actions[m_actionIndex].startTime <= m_battleTime)
        {
            DoAction(actions[m_actionIndex]);
            m_actionIndex++;
        }
    }

    #region 输入
    void OnPress(bool isPressed)
    {
        if (onPress != null)
        {
            onPress(gameObject, isPressed);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (onDragPos != null)
        {
            // Passes the screen position of the mouse rather than the drag delta.
            onDragPos(gameObject, Input.mousePosition);
        }
    }
    #endregion

    #region 显示
    public virtual void SetName(string name, int herostar)
    {
    }

    public void SetVectorPosition(Vector3 position)
    {
        m_selfTransform.localPosition = position;
    }

    /// <summary>
    /// 放进兵营格子：格子中心，大兵缩小到一格大小
    /// </summary>
    public void SetStroageSize()
    {
        // A unit covering 2 x 1 cells is scaled to nomalScale / 2 so it fits one storage cell.
        float scale = nomalScale / Mathf.Max(CoverSize.x, CoverSize.y);
        m_selfTransform.localPosition = Vector3.zero;
        m_selfTransform.localScale = new Vector3(scale, scale, 1);
    }

    public void PlayWalk()
    {
        PlayClip("Walk", WrapMode.Loop);
    }

    public void Stand()
    {
        // StopBattle first, so Update runs no further actions over the stand animation.
        StopBattle();
        PlayClip("Stand", WrapMode.Loop);
    }

    public void Win()
    {
        StopBattle();
        PlayClip("Win", WrapMode.Loop);
    }

    public void StopAll()
    {
        StopBattle();
        if (m_Animation != null)
        {
            m_Animation.StopAll();
        }
    }

    /// <summary>
    /// 回到对象池
    /// </summary>
    public void Disappear()
    {
        StopBattle();
        MyPoolManager.GetInstance().Despawn(poolItemName, transform);
    }

    public void BecomeBeNormalState()
    {
        // Also the Invoke target that ends fire colouring.
        m_speedRate = 1f;
        SetColor(Color.white);
    }

    /// <summary>
    /// 被拖起的原兵
    /// </summary>
    public void BecomeMovingState()
    {
        SetColor(new Color(1f, 1f, 1f, 0.5f));
    }

    /// <summary>
    /// 拖动中的兵落到格子上
    /// </summary>
    public void BecomeFirstShow()
    {
        SetColor(Color.white);
        PlayClip("Stand", WrapMode.Loop);
    }

    /// <summary>
    /// 将被覆盖的兵
    /// </summary>
    public void BecomeBeConveredState()
    {
        SetColor(new Color(1f, 0.3f, 0.3f, 0.6f));
    }

    /// <summary>
    /// 整列填充的预览兵
    /// </summary>
    public void BecomeFillColState()
    {
        SetColor(new Color(1f, 1f, 1f, 0.6f));
        PlayClip("Stand", WrapMode.Loop);
    }

    public void BecomeFireState()
    {
        SetColor(new Color(1f, 0.4f, 0.4f, 1f));
    }

    /// <summary>
    /// 减速：行走和动画都变慢，直到恢复正常
    /// </summary>
    public void BecomeMinusSpeedState()
    {
        m_speedRate = 0.5f;
        SetColor(new Color(0.5f, 0.6f, 1f, 1f));
    }

    public void BeFiredWithNormalTime(float time)
    {
        BecomeFireState();
        // time is in seconds; a StopBattle or BeginBattle before then cancels the recovery.
        Invoke("BecomeBeNormalState", time);
    }

    /// <summary>
    /// 受到伤害：显示数字（harm 为正是伤害，负是治疗），英雄通知血条
    /// </summary>
    public void AddHarm(SoliderHarm harm)
    {
        if (BDead)
        {
            // A dead unit ignores further harm.
            return;
        }
        // Positive harm is damage, so 30 damage reaches OnHarm and the floating number as -30; a
        // healing harm of -20 arrives as +20.
        int change = -harm.harm;
        if (OnHarm != null)
        {
            OnHarm(change);
        }
        if (BattleUI.GetInstance() != null)
        {
            BattleUI.GetInstance().AddHarm(m_selfTransform.localPosition + new Vector3(0, atttackY, 0), change, harm.type == HarmType.Critical);
        }
    }
    #endregion

    #region 战斗
    /// <summary>
    /// 从头播放 SoldierInfos.SoldierActions
    /// </summary>
    public void BeginBattle()
    {
        // Clears hits, death removal or recovery still pending from an earlier battle or pool use.
        CancelInvoke();
        BDead = false;
        m_battleTime = 0;
        m_actionIndex = 0;
        m_bWalking = false;
        m_speedRate = 1f;
        m_bBattling = true;
        PlayClip("Stand", WrapMode.Loop);
    }

    protected virtual void ShowHeroSkill(SoldierAction action)
    {
    }

    void StopBattle()
    {
        CancelInvoke();
        m_bBattling = false;
        m_bWalking = false;
    }

    void DoAction(SoldierAction action)
    {
        switch (action.actionType)
        {
            case AnimationType.AnimationAttack:
                Attack(action);
                break;
            case AnimationType.AnimationEffect:
                Effect(action);
                break;
            case AnimationType.AnimationHeroSkill:
                // The hero skill stops walking but leaves the walk animation to the subclass.
                m_bWalking = false;
                ShowHeroSkill(action);
                break;
            case AnimationType.AnimationDead:
                Dead();
                break;
            case AnimationType.AnimationEffectOver:
                BecomeBeNormalState();
                break;
            case AnimationType.AnimationStand:
                m_bWalking = false;
                PlayClip("Stand", WrapMode.Loop);
                break;
            default:
                // 0 为行走，速度为每秒移动的距离
                if ((int)action.actionType == 0)
                {
                    // A positive actionSpeed overrides the unit's MovSpeed.
                    m_walkSpeed = action.actionSpeed > 0 ? action.actionSpeed : m_soldierInfos.MovSpeed;
                    m_bWalking = true;
                    PlayClip("Walk", WrapMode.Loop);
                }
                break;
        }
    }

    /// <summary>
    /// 攻击：参数每项为 [目标 id, 伤害, 可选 HarmType]，目标 -1 为对方城墙
    /// </summary>
    void Attack(SoldierAction action)
    {
        m_bWalking = false;
        // actionSpeed is the attack's length in milliseconds; PlayClip fits the animation into it.
        PlayClip("Attack", WrapMode.Once, action.actionSpeed);
        // Attack targets are the other side's units, keyed by the ids in the action parameters.
        Dictionary<int, SoldierSprite> targets = BOwer ? BattleGameController.GetInstance().EremySoldier : BattleGameController.GetInstance().MySoldier;
        List<SoliderHarm> harms = GetHarms(action, targets);
        Transform parent = m_selfTransform.parent;
        Vector3 shootPos = m_selfTransform.localPosition + new Vector3(0, atttackY, 0);
        m_hitHarms = new List<SoliderHarm>();

        switch (GetAttackKind())
        {
            case AttackKind.Arrow:
                GongType gong = m_soldierInfos.BHero ? GongType.GongType_Hero : (m_soldierInfos.SoldierType == SoldierType.Yuanrong ? GongType.GongType_Nu : GongType.GongType_Normal);
                foreach (SoliderHarm harm in harms)
                {
                    // One arrow per harmed unit, each given its own harm; the arrow sets out from
                    // the attacker's strike height.
                    WeaponArrowGong arrow = BattleGameObjectManager.GetBattleArrow(gong);
                    if (arrow != null)
                    {
                        arrow.transform.parent = parent;
                        arrow.transform.localPosition = shootPos;
                        arrow.Type = gong;
                        arrow.StartAttackSoldier(harm);
                    }
                }
                break;
            case AttackKind.Water:
                WaterSkill water = BattleGameObjectManager.GetSkillByType(SkillType.WaterType, 0, parent) as WaterSkill;
                if (water != null)
                {
                    water.ShowWater(harms, !BOwer);
                }
                break;
            case AttackKind.Fire:
                FireSkill fire = BattleGameObjectManager.GetSkillByType(SkillType.FireType, 0, parent) as FireSkill;
                if (fire != null)
                {
                    fire.ShowFire(harms, !BOwer);
                }
                break;
            case AttackKind.Wuji:
                WujiAttack wuji = BattleGameObjectManager.GetSkillByType(SkillType.WujiAttacjType, 0, parent) as WujiAttack;
                if (wuji != null)
                {
                    wuji.ShowWujiAttack(harms, !BOwer);
                }
                break;
            case AttackKind.ShanDian:
                foreach (SoliderHarm harm in harms)
                {
                    ShandianSkill shandian = BattleGameObjectManager.GetSkillByType(SkillType.ShanDianType, 0, parent) as ShandianSkill;
                    if (shandian != null)
                    {
                        shandian.ShowShanDian(harm);
                    }
                }
                break;
            case AttackKind.Qiu:
                WeaponQiu qiu = BattleGameObjectManager.GetQiu();
                if (qiu != null)
                {
                    qiu.transform.parent = parent;
                    qiu.transform.localPosition = shootPos;
                    qiu.ShowQiu(harms, !BOwer, m_renderDepth);
                }
                break;
            // For every kind above m_hitHarms stays empty, so HitTargets only applies wall damage.
            default:
                // 近战：攻击动作过半时造成伤害
                m_hitHarms = harms;
                break;
        }
        // Half of actionSpeed in seconds: an 800 ms attack hits after 0.4 s.
        Invoke("HitTargets", action.actionSpeed * 0.0005f);
    }

    /// <summary>
    /// 巫姬的效果是给己方治疗，参数每项为 [目标 id, 治疗量]；其他兵同攻击
    /// </summary>
    void Effect(SoldierAction action)
    {
        // Heroes and every type other than WuJi treat an effect as an ordinary attack.
        if (m_soldierInfos.BHero || m_soldierInfos.SoldierType != SoldierType.WuJi)
        {
            Attack(action);
            return;
        }
        m_bWalking = false;
        PlayClip("Attack", WrapMode.Once, action.actionSpeed);
        // Healing targets the unit's own side.
        Dictionary<int, SoldierSprite> targets = BOwer ? BattleGameController.GetInstance().MySoldier : BattleGameController.GetInstance().EremySoldier;
        foreach (SoliderHarm harm in GetHarms(action, targets))
        {
            // Negating makes AddHarm report a gain: a heal of 20 becomes harm -20 and a change of
            // +20. Heals apply at once, with no delay.
            harm.harm = -harm.harm;
            harm.bOwen = BOwer;
            TreatSkill treat = BattleGameObjectManager.GetSkillByType(SkillType.TreatType, 0, m_selfTransform.parent) as TreatSkill;
            if (treat != null)
            {
                treat.Show(harm.harmedSoldier.transform.localPosition);
            }
            harm.harmedSoldier.AddHarm(harm);
        }
    }

    /// <summary>
    /// 远程和法术兵种的攻击表现，其他为近战
    /// </summary>
    AttackKind GetAttackKind()
    {
        if (m_soldierInfos.BHero)
        {
            // Only two hero types attack from range; every other hero fights in melee.
            switch (m_soldierInfos.HeroType)
            {
                case HeroTypes.HTYPE_GONGSHOU:
                    return AttackKind.Arrow;
                case HeroTypes.HTYPE_WUJI:
                    return AttackKind.Wuji;
            }
            return AttackKind.Melee;
        }
        switch (m_soldierInfos.SoldierType)
        {
            case SoldierType.ChangGong:
            case SoldierType.Yuanrong:
                return AttackKind.Arrow;
            case SoldierType.HongShui:
                return AttackKind.Water;
            case SoldierType.LieRi:
                return AttackKind.Fire;
            case SoldierType.WuJi:
                return AttackKind.Wuji;
            case SoldierType.ZhanGu:
                return AttackKind.ShanDian;
            case SoldierType.MuNiuLiuHuo:
                return AttackKind.Qiu;
        }
        return AttackKind.Melee;
    }

    /// <summary>
    /// 把动作参数变成对 targets 中兵的伤害；城墙伤害记在 m_castleHarm
    /// </summary>
    List<SoliderHarm> GetHarms(SoldierAction action, Dictionary<int, SoldierSprite> targets)
    {
        List<SoliderHarm> harms = new List<SoliderHarm>();
        // Reset on every call, so only the latest action's wall damage is kept.
        m_castleHarm = 0;
        foreach (List<int> param in action.actionParams)
        {
            if (param.Count < 2)
            {
                // Entries with fewer than two values are skipped.
                continue;
            }
            if (param[0] == -1)
            {
                m_castleHarm += param[1];
                continue;
            }
            SoldierSprite target;
            // Ids missing from targets, or whose unit is gone, are skipped.
            if (targets.TryGetValue(param[0], out target) && target != null)
            {
                SoliderHarm harm = new SoliderHarm();
                harm.harmedSoldier = target;
                harm.harm = param[1];
                harm.bOwen = !BOwer;
                if (param.Count > 2)
                {
                    // An optional third value is cast to HarmType, such as Critical for the
                    // floating number.
                    harm.type = (HarmType)param[2];
                }
                harms.Add(harm);
            }
        }
        return harms;
    }

    void HitTargets()
    {
        foreach (SoliderHarm harm in m_hitHarms)
        {
            harm.harmedSoldier.AddHarm(harm);
        }
        m_hitHarms = new List<SoliderHarm>();
        // Zeroed before the controller call, so wall damage is applied once per attack.
        if (m_castleHarm > 0)
        {
            int castleHarm = m_castleHarm;
            m_castleHarm = 0;
            BattleGameController.GetInstance().CastleAddHArm(castleHarm, !BOwer);
        }
    }

    /// <summary>
    /// 死亡：播放死亡动画后消失，己方或敌方存活数减一（为 0 时结束战斗）
    /// </summary>
    void Dead()
    {
        // Stops Update at once so no later action runs on a dead unit.
        m_bBattling = false;
        m_bWalking = false;
        BDead = true;
        float length = PlayClip("Dead", WrapMode.Once);
        // Removed half a second after the death clip ends; with no animation that is 0.5 s.
        Invoke("Disappear", length + 0.5f);
        if (BOwer)
        {
            // The controller's count of live units on this unit's side drops by one.
            BattleGameController.GetInstance().MySoldierNum -= 1;
        }
        else
        {
            BattleGameController.GetInstance().EremySoldierNum -= 1;
        }
    }
    #endregion

    /// <summary>
    /// 播放状态对应的动画，返回动画长度；duration（毫秒）大于 0 时调整速度使动画在该时间内播完
    /// </summary>
    float PlayClip(string stateName, WrapMode mode, int duration = 0)
    {
        if (m_Animation == null)
        {
            // With no SpriteAnimation nothing plays and the length is 0.
            return 0f;
        }
        // stateName must be a key of AnimationClipNames, or the lookup throws.
        string clipName = AnimationClipNames[stateName];
        float length = 0f;
        SpriteAnimationState state = m_Animation[clipName];
        if (state != null)
        {
            length = state.length;
            state.wrapMode = mode;
            state.speed = m_speedRate;
            if (duration > 0 && length > 0)
            {
                // A 1.2 s clip with a 600 ms duration plays at speed 2, times the slow-down rate.
                state.speed = length / (duration * 0.001f) * m_speedRate;
            }
        }
        m_Animation.Play(clipName);
        return length;
    }

    void SetColor(Color color)
    {
        if (m_spriteRender != null)
        {
            m_spriteRender.color = color;
        }
    }

    #region PoolItemInterface
    /// <summary>
    /// 从池中取出时清掉上次使用留下的状态
    /// </summary>
    public void InitAfterSpan()
    {
        // Cancels timers and clears callbacks, damage lists, depth and colour left by the unit's
        // last use.
        StopBattle();
        BDead = false;
        onDragPos = null;
        onPress = null;
        OnHarm = null;
        OnShowSkill = null;
        m_renderDepth = 0;
        m_playState = default(AnimationPlayType);
        State = SoldierShowState.SoldierShowState_battle;
        m_soldierHarms = new List<SoliderHarm>();
        m_hitHarms = new List<SoliderHarm>();
        BecomeBeNormalState();
    }

    public void DoSomethingAfterDespawn()
    {
    }

    public void Destroy()
    {
        // Takes the unit out of both pool lists and destroys it, so it is never reused.
        MyPoolManager.GetInstance().DestroyPoolItem(poolItemName, transform);
    }
    #endregion
}
