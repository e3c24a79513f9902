/*
 * Drives a sprite animation through a fixed cycle of named clips, moving one step each time the
 * current clip finishes, and jumps back into the middle of the cycle when a trigger collider is
 * entered. Clip names come from the inspector or, when that list is empty, from the clips on the
 * same object. A position tween toward distance units along x is prepared in Awake but kept
 * disabled.
 */
using UnityEngine;
using System.Collections.Generic;

class Animationtest1 : LGClass
{
    EasyMotion2D.SpriteAnimation m_ani;
    /// <summary>
    /// Current step of the Update cycle, 0 to 5; step 5 wraps back to 0.
    /// </summary>
    int m_currentOp = 0;
    /// <summary>
    /// Counts plays of the current step's clip, e.g. step 0 starts at 0, plays once to reach 1,
    /// then on its second play advances and resets to 0.
    /// </summary>
    int reputNum = 0;
    public List<string> aniNames;
    public float distance;
    TweenPosition m_tween;
    void Awake()
    {
        m_ani = gameObject.GetComponent<EasyMotion2D.SpriteAnimation>();
        m_ani.StopAll();
        // The tween target is computed from distance as set when Awake runs, and the tween is
        // switched off at once so the object stays put.
        m_tween = TweenPosition.Begin(gameObject, 10, gameObject.transform.localPosition + new Vector3(distance, 0, 0));
        m_tween.enabled = false;
    }
    void Start()
    {
        EasyMotion2D.SpriteAnimation ani = gameObject.GetComponent<EasyMotion2D.SpriteAnimation>();
        EasyMotion2D.SpriteAnimationClip[] clips = EasyMotion2D.SpriteAnimationUtility.GetAnimationClips(ani);
     
            // Names are collected only when the inspector list is empty; the cycle reads
            // aniNames[0] through aniNames[4], so at least five names are needed.
            if (aniNames.Count == 0)
            {
                aniNames = new List<string>();
                for (int i = 0; i < clips.Length; i++)
                {
                    aniNames.Add(clips[i].name);
                }
            }
        
      
    }


    void Update()
    {
        // A new step is chosen only once nothing is playing, so each clip runs to its end before
        // the next Play.
        if (m_ani != null && !m_ani.isPlaying)
        {
            switch (m_currentOp)
            {
                case 0:
                    m_ani.Play(aniNames[0]);
                    if (reputNum == 1)
                    {
                        m_currentOp++;
                        reputNum = 0;
                    } else
                    {
                        reputNum++;
                    }
                    break;
                case 1:
                    m_ani.Play(aniNames[1]);
                    if (reputNum == 1)
                    {
                        m_currentOp++;
                        // Leaving reputNum at 2 instead of 0 makes step 2 play three times: 2 to
                        // 3, 3 to 4, then advance on the third play.
                        reputNum = 2;
                    }
                    else
                    {
                        reputNum++;
                    }
                    break;
                case 2:
                    m_ani.Play(aniNames[2]);
                    m_tween.enabled = false;
                    if (reputNum == 4)
                    {
                        m_currentOp++;
                        reputNum = 0;
                    }
                    else
                    {
                        reputNum++;
                    }
                    break;
                case 3:
                    m_ani.Play(aniNames[3]);
                    if (reputNum == 1)
                    {
                        m_currentOp++;
                        reputNum = 0;
                    }
                    else
                    {
                        reputNum++;
                    }
                    break;

                case 4:
                    m_ani.Play(aniNames[4]);
                    m_currentOp++;
                    break;
                case 5:
                    // This step plays nothing, so one finished-clip frame passes before step 0
                    // restarts the cycle.
                    m_currentOp = 0;
                    break;
            }


        }

    }

    /// <summary>
    /// Stopping playback lets the next Update act at once and restart at step 2; reputNum keeps its
    /// value, so the number of step 2 repeats depends on where the cycle was.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        m_ani.StopAll();
        m_currentOp = 2;
    }

}
