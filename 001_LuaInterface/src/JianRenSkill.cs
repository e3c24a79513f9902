/*
 * Plays the arrow clip 50 units above the given point at z -100 and schedules ShowHarm 0.3 s
 * later, keeping the caller's harm list without copying it.
 */
using UnityEngine;

class JianRenSkill : BaseSwfSkill
{

    public void ShowJianRen(System.Collections.Generic.List<SoliderHarm> harms, UnityEngine.Vector3 startPosition, bool bOwer)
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

        NGUITools.SetActive(gameObject,true);
        // Both branches place the effect the same way; bOwer only chooses the mirrored scale and
        // which side's soldier dictionary is stored. A start of (200, 10, 0) gives (200, 60,
        // -100).
        if (bOwer)
        {
            startPosition.x = startPosition.x;
            startPosition.y +=50;
            startPosition.z = -100;
            m_tagSoldierSprites = m_tagSoldierSprites = tmpController.MySoldier;
            m_selfTrans.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            startPosition.x = startPosition.x;
            startPosition.y +=50;
            startPosition.z = -100;
            m_tagSoldierSprites = tmpController.EremySoldier;
            m_selfTrans.localScale = new Vector3(1, 1, 1);
        }
        m_selfTrans.localPosition = startPosition;
        m_Animation.movieClip.stopAll();
	
	m_Animation.movieClip.gotoAndPlay(0);
	
          m_bAttacking = true;
          Invoke("ShowHarm", 0.3f);
    }
}
