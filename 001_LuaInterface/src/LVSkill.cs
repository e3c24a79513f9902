/*
 * Plays "LvSkill" at the fixed spot (-50, 0, -100) and applies the harms 0.5 s later through
 * BaseSkill.ShowHarm.
 */
using UnityEngine;
using EasyMotion2D;
using pumpkin.display;

public class LVSkill : BaseSkill
{
    private MovieClip m_clip;
    private float treadX = 50;
    private float treadY = 90;
    public void Show(System.Collections.Generic.List<SoliderHarm> harms)
    {
        // Copies the list, so later changes to the hero's list do not reach this effect.
        m_Eremyharms = new System.Collections.Generic.List<SoliderHarm>(harms);

        Vector3 newpos = new Vector3(-50,0,-100);
        gameObject.transform.localPosition = newpos;

        m_Animation.StopAll();
        m_Animation.Play("LvSkill");
        m_bAttacking = true;
        Invoke("ShowHarm", 0.5f);
    }

    /// <summary>
    /// Returns to the pool instead of being destroyed, and skips the immediate recovery the base
    /// runs.
    /// </summary>
    protected override void Update()
    {
        if (m_Animation != null)
        {
            if (!m_Animation.isPlaying && m_bAttacking)
            {
                Despawn();
            }
        }
    }
}
