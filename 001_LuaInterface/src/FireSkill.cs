/*
 * Plays the fire clip above the last soldier in the harm list and schedules ShowHarm 0.6 s later.
 */
using UnityEngine;

public class FireSkill : BaseSwfSkill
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

        // The last entry decides both placement and facing, using its bOwen rather than the bOwer
        // argument, and its harmedSoldier must not be null. A soldier at (120, 0, 0) puts the
        // effect at (70, 200, -100).
        int index = harms.Count - 1;
        SoldierSprite tmpSprite = harms[index].harmedSoldier;
        Vector3 tmpPosition = tmpSprite.transform.localPosition;

        NGUITools.SetActive(gameObject,true);
        m_selfTrans.localPosition = tmpPosition + new Vector3(-50, 200, -100);
        if (!harms[index].bOwen)
        {
            m_selfTrans.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            m_selfTrans.localScale = new Vector3(-1, 1, 1);
        }

        m_Animation.movieClip.gotoAndPlay(0);
          m_bAttacking = true;
          Invoke("ShowHarm", 0.6f);
    }
}
