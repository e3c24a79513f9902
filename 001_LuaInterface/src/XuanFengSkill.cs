/*
 * Plays the xuanfeng sprite effect. It places the skill object beside the start point, tweens the
 * animation downward for one second, schedules the damage display halfway through, and destroys
 * itself when the tween ends.
 */
using UnityEngine;
using System.Collections.Generic;

internal class XuanFengSkill : BaseSkill
{
    public XuanFengSkill()
    {

    }

    public void ShowXuanFeng(List<SoliderHarm> harms,Vector3 startPosition,bool bOwer)
    {
        // The harms are stored before the empty check, so even an empty list replaces the previous
        // one.
        m_Eremyharms = harms;
        if (harms.Count < 1)
        {
            return;
        }

        BattleGameController battleController = BattleGameController.GetInstance();
        if (battleController == null)
        {
            return;
        }

        NGUITools.SetActive(this.gameObject, true);

        Vector3 pos = startPosition;
        pos.y = 200f;

        // The effect is offset 100 units away from the start point, in the direction set by the
        // owning side, and it targets that side's soldier sprites.
        if (bOwer)
        {
            pos.x -= 100f;
            m_tagSoldierSprites = battleController.MySoldier;
        }
        else
        {
            pos.x += 100f;
            m_tagSoldierSprites = battleController.EremySoldier;
        }

        m_selfTrans.localPosition = pos;

        pos.y = -200f;
        // Moves from y = 200 down to y = -200 in one second at constant speed.
        m_tweener = TweenPosition.Begin(m_Animation.gameObject, 1f,pos );
        m_tweener.method = UITweener.Method.Linear;
        m_tweener.onFinished = OnTweenFinished;

        m_Animation.StopAll();

        m_Animation.Play("xuanfengSpriteAnimation");

        m_bAttacking = true;

        // Runs ShowHarm at 0.5 s, which is halfway through the one-second tween.
        Invoke("ShowHarm", 0.5f);

        return;
    }

    void OnTweenFinished(UITweener tween)
    {
        // Destroys the whole skill object, so every call shows the effect once.
        Destroy(gameObject);
        return;
    }
}
