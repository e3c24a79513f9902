/*
 * Places and plays the ground-quake clip for a skill and schedules the base ShowHarm 0.4 s later;
 * the harm list is kept by reference, not copied.
 */
using UnityEngine;

class DiZhenSkill : BaseSwfSkill
{

    public void ShowDizhen(System.Collections.Generic.List<SoliderHarm> harms, UnityEngine.Vector3 startPosition, bool bOwer)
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
        // With bOwer the effect moves 100 left, is mirrored and sits at z -20; otherwise it moves
        // 100 right at z -100. A start of (400, 80, 0) with bOwer gives (300, 25, -20).
        if (bOwer)
        {
            startPosition.x -= 100;
            startPosition.y = 25;
            startPosition.z = -20;
            m_tagSoldierSprites = m_tagSoldierSprites = tmpController.MySoldier;
            m_selfTrans.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            startPosition.x += 100;
            startPosition.y = 25;
            startPosition.z = -100;
            m_tagSoldierSprites = tmpController.EremySoldier;
            m_selfTrans.localScale = new Vector3(1, 1, 1);
        }
        m_selfTrans.localPosition = startPosition;
        m_Animation.movieClip.stopAll();
        m_Animation.movieClip.gotoAndPlay(0);
          m_bAttacking = true;
          Invoke("ShowHarm", 0.4f);
    }
}
