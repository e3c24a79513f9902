/*
 * Floating damage text. StartAnimation shows the label at one point and moves it to another while
 * its alpha fades from 1 to 0 over 1 s, then hides it after that second. bUsed is set on start and
 * cleared on stop, so a caller can tell whether the label is free.
 */
using System.Linq;
using UnityEngine;

public class HarmLabel : LGClass
{
    public TweenPosition m_tweenPosition;
    public TweenAlpha m_tweenAlpha;
    public UILabel m_label;
    public bool bUsed = false;
    public GameObject m_self;
    public Transform m_trans;
    public override void LGAwake()
    {
        m_self = gameObject;
        m_trans = m_self.transform;
        StopAnimation();
    }

    public void SetTextWithcolor(string s, Color c)
    {
        m_label.text = s;
        m_label.color = c;
    }

    public void StartAnimation(Vector3 from,Vector3 to)
    {
        m_tweenPosition.active = true;
        m_tweenAlpha.active = true;
        m_label.active = true;
        bUsed = true;

        m_trans.localPosition = from;
        m_label.alpha = 1;
        // Begin returns the tweener on this object, replacing the cached references; both tweens
        // follow time scale, as Invoke below does.
        m_tweenPosition = TweenPosition.Begin(m_self, 1, to);
        m_tweenPosition.ignoreTimeScale = false;
        m_tweenAlpha = TweenAlpha.Begin(m_self, 1, 0);
        m_tweenAlpha.ignoreTimeScale = false;

        Invoke("StopAnimation", 1);
    }

    public void StopAnimation()
    {
        m_tweenPosition.active = false;
        m_tweenAlpha.active = false;
        m_label.active = false;
        bUsed = false;
    }
}
