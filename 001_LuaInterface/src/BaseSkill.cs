/*
 * Base for skill effects drawn with an EasyMotion2D SpriteAnimation. A subclass fills
 * m_Eremyharms, starts the animation, sets m_bAttacking and schedules ShowHarm, which damages each
 * listed soldier and puts it into its fire state, then restores them 0.5 s later. Update watches
 * the animation and tears the effect down once it ends.
 */
using UnityEngine;
using EasyMotion2D;
using System.Collections.Generic;

public class BaseSkill : LGSkill, PoolItemInterface
{
    protected SpriteAnimation m_Animation;
    protected Transform m_selfTrans;
    protected bool m_bAttacking;
    protected UITweener m_tweener;
    protected List<SoliderHarm> m_Eremyharms;
    protected Dictionary<int, SoldierSprite> m_tagSoldierSprites;
    public override void LGAwake()
    {
        
        m_selfTrans = gameObject.transform;
        m_Animation = gameObject.GetComponent<SpriteAnimation>();
        
    }
    /// <summary>
    /// 使受技能影响的兵变结束
    /// </summary>
    protected virtual void ShowHarm()
    {
        foreach (SoliderHarm tmpharm in m_Eremyharms)
        {
            SoldierSprite tmpSodlier = tmpharm.harmedSoldier;
            tmpSodlier.AddHarm(tmpharm);
            tmpSodlier.BecomeFireState();
        }
        // The list and every harmedSoldier in it must be non-null by the time this runs.
        Invoke("ShowRecoverNormal", 0.5f);
    }
    /// <summary>
    /// 恢复受技能影响的兵
    /// </summary>
    protected virtual void ShowRecoverNormal()
    {
        foreach (SoliderHarm tmpharm in m_Eremyharms)
        {
            SoldierSprite tmpSoldier = tmpharm.harmedSoldier;
            tmpSoldier.BecomeBeNormalState();
        }
    }
    /// <summary>
    /// 重置变量
    /// </summary>
    protected virtual void SkillOver()
    {
    }
    protected virtual void Update()
    {
        // Only fires after a Show call has set m_bAttacking; the object is then destroyed, not
        // returned to a pool.
        if (!m_Animation.isPlaying && m_bAttacking)
        {
            ShowRecoverNormal();
            SkillOver();         
            Destroy(gameObject);
        }
    }
}
