/*
 * Plays the heal clip at the given point at z -100 and returns it to the pool when it ends; it
 * applies no harm.
 */
using UnityEngine;
using EasyMotion2D;
using pumpkin.display;
using pumpkin.events;


public class TreatSkill : BaseSwfSkill
{
    private MovieClip m_clip;
    private float treadX = 50;
    private float treadY = 90;
    public void Show(Vector3 position)
    {
         position.z = -100;
        m_selfTrans.localPosition = position;
        m_Animation.movieClip.stopAll();
        m_Animation.movieClip.gotoAndPlay(0);
        m_bAttacking = true;
    }

    /// <summary>
    /// Unlike the base, it runs no CancelInvoke and no recovery before despawning.
    /// </summary>
    protected override void Update()
    {
        if (m_Animation != null)
        {
            if (!m_Animation.movieClip.isPlaying && m_bAttacking)
            {
                Despawn();
            }
        }
    }
}
