/*
 * Plays the "gong" sprite animation at a start point and slides it linearly over 1 s toward one
 * side. Through BaseSkill it applies the harms 0.5 s after the start and restores the soldiers 0.5
 * s after that.
 */
using System.Collections.Generic;
using EasyMotion2D;
using UnityEngine;


public class GongSkill : BaseSkill
{
    public void ShowGong(List<SoliderHarm> harms, Vector3 startPosition, bool bOwer)
    {
        m_Eremyharms = harms; ;
        if (harms.Count < 1)
        {
            return;
        }

        BattleGameController tmpController = BattleGameController.GetInstance();
        if (tmpController == null)
        {
            return;
        }
              
         if (bOwer)
         {
             m_tagSoldierSprites = tmpController.MySoldier;
         }
         else
         {
             m_tagSoldierSprites = tmpController.EremySoldier;
         }
        NGUITools.SetActive(gameObject, true);
       
         m_selfTrans.localPosition = startPosition;
         Vector3 tmpPositioin = startPosition;
         SoldierSprite tmpSoldier;
         if (bOwer)
         {
             // The travel distance is five WayPointManager widths; with a width of 60 the effect
             // moves 300 units left when bOwer is true.
             tmpPositioin.x -= WayPointManager.GetInstance().width*5;
             m_selfTrans.localScale = new Vector3(-1, 1, 1);
         }
         else
         {
             tmpPositioin.x += WayPointManager.GetInstance().width * 5;
             m_selfTrans.localScale = new Vector3(1, 1, 1);
         }
         m_tweener = TweenPosition.Begin(m_Animation.gameObject, 1, tmpPositioin);
         m_tweener.method = UITweener.Method.Linear;
         m_tweener.onFinished = OnTweenFinished;

        m_Animation.StopAll();
        m_Animation.Play("gong");
        m_bAttacking = true;
        Invoke("ShowHarm", 0.5f);
    }


    /// <summary>
    /// Destroys the object rather than despawning it; BaseSkill.Update may already have destroyed
    /// it when the animation ended.
    /// </summary>
    private void OnTweenFinished(UITweener tween)
    {
        Destroy(gameObject);
    }
}
