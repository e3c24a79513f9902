/*
 * Plays the claw clip 50 units above the given point and schedules ShowHarm 0.6 s later, keeping
 * the caller's harm list without copying it.
 */
using UnityEngine;

class LongZhuaSkill : BaseSwfSkill
{

    public void ShowLongZhua(System.Collections.Generic.List<SoliderHarm> harms, UnityEngine.Vector3 startPosition, bool bOwer)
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
        // x and z stay as given in both branches; bOwer only picks the mirrored scale and which
        // side's soldier dictionary is stored. (200, 10, 5) becomes (200, 60, 5).
        if (bOwer)
        {
            startPosition.x = startPosition.x;
            startPosition.y += 50;
            m_tagSoldierSprites = m_tagSoldierSprites = tmpController.MySoldier;
            m_selfTrans.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            startPosition.x = startPosition.x;
            startPosition.y += 50;
            m_tagSoldierSprites = tmpController.EremySoldier;
            m_selfTrans.localScale = new Vector3(1, 1, 1);
        }
        m_selfTrans.localPosition = startPosition;
        m_Animation.movieClip.stopAll();
	
	m_Animation.movieClip.gotoAndPlay(0);
	
          m_bAttacking = true;
          Invoke("ShowHarm", 0.6f);
    }
}
