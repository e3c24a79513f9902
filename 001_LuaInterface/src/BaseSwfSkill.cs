/*
 * Base for skill effects played as a pumpkin SWF MovieClip and recycled through the pool. Awake
 * caches the transform and the MovieClipBehaviour and calls Init, which pool respawns also reach
 * through InitAfterSpan, so m_bAttacking starts false on every use. A subclass's Show method
 * stores the harm list, plays the clip, sets m_bAttacking and schedules ShowHarm. ShowHarm applies
 * the harms and schedules ShowRecoverNormal 0.4 s later, and Update despawns the effect once the
 * clip stops.
 */
using UnityEngine;
using pumpkin.display;
using System;
using pumpkin.swf;
using pumpkin.events;
using System.Collections.Generic;

public class BaseSwfSkill : LGSkill, PoolItemInterface
{
    /// <summary>
    /// 这个技能发动者; 
    /// </summary>
    protected bool m_battackOwer;
    protected MovieClipBehaviour m_Animation;
    protected Transform m_selfTrans;
    protected bool m_bAttacking;
    protected UITweener m_tweener;
    /// <summary>
    /// 受技能的士兵
    /// </summary>
    protected List<SoliderHarm> m_Eremyharms;
    protected Dictionary<int, SoldierSprite> m_tagSoldierSprites = new Dictionary<int, SoldierSprite>();
    protected virtual void Awake()
    {
        m_selfTrans = gameObject.transform;
        m_Animation = gameObject.GetComponent<MovieClipBehaviour>();
        Init();
    }

    void OnDestroy()
    {
        // Subclasses store the caller's list without copying it, so clearing it here empties it
        // for the caller too.
        if (m_Eremyharms != null)
            m_Eremyharms.Clear();
        m_tagSoldierSprites = null;
        m_Eremyharms = null;
        m_Animation = null;
    }

    /// <summary>
    /// 使受技能影响的兵变结束
    /// </summary>
    protected virtual void ShowHarm()
    {
        if (m_Eremyharms != null && m_Eremyharms.Count > 0)
        {
            foreach (SoliderHarm tmpharm in m_Eremyharms)
            {
                SoldierSprite tmpSodlier = tmpharm.harmedSoldier;
                if (tmpSodlier != null)
                {
                    tmpSodlier.AddHarm(tmpharm);
                    tmpSodlier.BecomeFireState();
                }
            }
            // Scheduled only when there was something to apply, so an empty or null list leaves
            // every soldier untouched.
            Invoke("ShowRecoverNormal", 0.4f);
        }
    }
    /// <summary>
    /// 恢复受技能影响的兵
    /// </summary>
    protected virtual void ShowRecoverNormal()
    {
        if (m_Eremyharms != null && m_Eremyharms.Count > 0)
        {
            foreach (SoliderHarm tmpharm in m_Eremyharms)
            {
                SoldierSprite tmpSoldier = tmpharm.harmedSoldier;
                if (tmpSoldier != null)
                {
                    tmpSoldier.BecomeBeNormalState();
                }
            }
        }
    }


    public override void Init()
    {
        m_bAttacking = false;
    }

    protected virtual void Update()
    {
        if (m_Animation != null)
        {
            if (!m_Animation.movieClip.isPlaying && m_bAttacking)
            {
                // Drops any pending ShowHarm or ShowRecoverNormal so that a pooled instance used
                // again later cannot run a stale call; recovery is then run at once.
                CancelInvoke();
                ShowRecoverNormal();
                Despawn();
            }
        }
    }
	
	public virtual void ShowHArm(List<SoliderHarm> harms,bool bOwer)
	{
	
	}

      public virtual void OnTriggerEnter(Collider collision)
      {
          SoldierSprite tmpCollision = collision.gameObject.GetComponent<SoldierSprite>();
          if (tmpCollision == null)
              return;
          if (tmpCollision.BOwer == m_battackOwer && BeInHarms(m_Eremyharms, tmpCollision) != null)
          {

          }
  
      }
   
      /// <summary>
      /// Returns the first harm whose harmedSoldier is the given soldier, or null when none
      /// matches; any exception from the search, such as one from a null list, is swallowed and
      /// also yields null.
      /// </summary>
      public static SoliderHarm BeInHarms(List<SoliderHarm> harms, SoldierSprite soldier)
      {
          SoliderHarm tmpharm = null;
          try
          {
              tmpharm = harms.Find((SoliderHarm harm) =>
              {
                  return soldier == harm.harmedSoldier;
              });
          }
          catch (Exception)
          {
          	
          }
          return tmpharm;
      }
}
