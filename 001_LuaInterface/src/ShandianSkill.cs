/*
 * Pooled lightning effect with two modes. ShowShanDian strikes one soldier: it applies the harm,
 * sets the fire state, plays above the target and restores the soldier 0.2 s later. ShownBySkill
 * only plays the animation, and TianDiSkill uses it that way. Update despawns the effect when the
 * Once animation ends, running recovery first in strike mode.
 */
using UnityEngine;
using EasyMotion2D;

public class ShandianSkill : LGSkill, PoolItemInterface
{
    protected SpriteAnimation m_Animation;
    SoliderHarm m_currentHarm;
    bool beShowSoldierHarm;
    bool beAttacking;
	public  bool beSkilling{get;set;}
    public override void LGAwake()
    {      
        m_Animation = gameObject.GetComponent<SpriteAnimation>();
    }

    public void ShowShanDian(SoliderHarm harm)
    {
        m_currentHarm = harm;
        // A null harm or a null soldier does nothing and leaves beAttacking false.
        if (harm != null && harm.harmedSoldier != null)
        {
            harm.harmedSoldier.AddHarm(harm);
            harm.harmedSoldier.BecomeFireState();
            beAttacking = true;
            Vector3 newPosition = harm.harmedSoldier.gameObject.transform.localPosition;
            newPosition.y += 120;
            newPosition.z = -100;
            gameObject.transform.localPosition = newPosition;
            NGUITools.SetActive(gameObject, true);
            m_Animation.StopAll();
            m_Animation["shandianSkill"].wrapMode = WrapMode.Once;
            m_Animation.Play("shandianSkill");
            Invoke("RecoverNormal", 0.2f);
            beShowSoldierHarm = true;
        }
    }
    private void RecoverNormal()
    {
        // Dead soldiers are left as they are.
        if (m_currentHarm != null && m_currentHarm.harmedSoldier != null && !m_currentHarm.harmedSoldier.BDead)
        {
            m_currentHarm.harmedSoldier.BecomeBeNormalState();
        }
    }

    public void ShownBySkill()
    {
        beSkilling = true;
        m_Animation.StopAll();
        m_Animation["shandianSkill"].wrapMode = WrapMode.Once;
        m_Animation.Play("shandianSkill");
    }

    protected void Update()
    {
        if (beAttacking)
        {
            if (!m_Animation.isPlaying )
            {
                RecoverNormal();
                Despawn();
            }
        }
        else if (beSkilling)
        {
            if (!m_Animation.isPlaying)
            {
                Despawn();
            }
        }
    }


    /// <summary>
    /// Clears both modes and cancels a pending RecoverNormal, so the pooled object starts idle on
    /// its next use.
    /// </summary>
    public override void Despawn()
    {
        beAttacking = false;
        beSkilling = false;
        CancelInvoke();
        MyPoolManager.GetInstance().Despawn(skillPoolName, transform);
    }

    public override void Init()
    {
        base.Init();
        beAttacking = false;
        beSkilling = false;
    }
}
