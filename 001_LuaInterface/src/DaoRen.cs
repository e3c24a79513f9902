/*
 * Slides the effect 300 units along x over 0.5 s, rightward when beattackEnemy is true and
 * leftward otherwise, and returns it to the pool when the tween finishes.
 */
using UnityEngine;
using EasyMotion2D;


public class DaoRen : BaseSkill
{
    public void Show(bool beattackEnemy)
    {
        Vector3 newpos = gameObject.transform.localPosition;
        if (beattackEnemy)
        {
            newpos.x += 300;
        }
        else
        {
            newpos.x -= 300;
        }
        m_tweener = TweenPosition.Begin(gameObject, 0.5f, newpos);
        m_tweener.onFinished = TweenFinish;
        Invoke("Disapear", 0.5f);
    }
    private void TweenFinish(UITweener tween)
    {
        Despawn();
    }
}
