/*
 * Plays the water clip on the first listed soldier and at once applies that soldier's harm and
 * calls BecomeMinusSpeedState on it.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

public class WaterSkill : BaseSwfSkill
{

    public void ShowWater(System.Collections.Generic.List<SoliderHarm> harms, bool bOwer)
    {
        if (harms.Count < 1)
        {
            return;
        }

        BattleGameController tmpController = BattleGameController.GetInstance();
        if (tmpController == null)
        {
            return;
        }

        // Only harms[0] is used, and nothing happens if its soldier is null. m_Eremyharms is never
        // set in this class, so the base recovery finds no list and the base Update only despawns.
        SoldierSprite tmpSoldier = harms[0].harmedSoldier;
        if (tmpSoldier != null)
        {
            Vector3 tmpPos = tmpSoldier.transform.localPosition;
            tmpPos.z = -100;
            m_selfTrans.localPosition = tmpPos;
            NGUITools.SetActive(gameObject,true);
            m_Animation.movieClip.stopAll();
            m_Animation.movieClip.gotoAndPlay(0);
              m_bAttacking = true;
              tmpSoldier.AddHarm(harms[0]);
              tmpSoldier.BecomeMinusSpeedState();
        }
    }
}
