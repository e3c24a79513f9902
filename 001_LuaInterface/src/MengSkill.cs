/*
 * Plays the clip at the first listed soldier plus (-50, 200, -21) and schedules ShowHarm 0.3 s
 * later; harms[0].harmedSoldier must not be null.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.swf;

class MengSkill : BaseSwfSkill
{

    public void ShowFire(System.Collections.Generic.List<SoliderHarm> harms, bool bOwer)
    {
        m_Eremyharms = harms;
        if (harms.Count < 1)
        {
            return;
        }

        BattleGameController tmpController = BattleGameController.GetInstance();
        if (tmpController == null)
        {
            return;
        }

        SoldierSprite tmpSprite = harms[0].harmedSoldier;
        Vector3 tmpPosition = tmpSprite.transform.localPosition;

        NGUITools.SetActive(gameObject,true);
        m_selfTrans.localPosition = tmpPosition + new Vector3(-50, 200, -21);
       
        // play() resumes from the current frame rather than restarting from frame 0 as the other
        // effects do.
        m_Animation.movieClip.play();
        m_bAttacking = true;
        Invoke("ShowHarm", 0.3f);
    }
}
