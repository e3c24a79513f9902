/*
 * Plays the clip above the first listed soldier and applies that soldier's harm at once; the other
 * entries are ignored.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;

public class WujiAttack : BaseSwfSkill
{
	
	public void ShowWujiAttack( System.Collections.Generic.List<SoliderHarm> harms, bool bOwer )
	{
		if( harms.Count < 1 )
		{
			return;
		}
		
		BattleGameController tmpController = BattleGameController.GetInstance();
		if( tmpController == null )
		{
			return;
		}
		
		SoldierSprite tmpSoldier = harms[0].harmedSoldier;
		if( tmpSoldier != null )
		{
			Vector3 tmpPos = tmpSoldier.transform.localPosition;
			// The height is the soldier's atttackY plus 20, so a soldier at y 0 with atttackY 60
			// puts the effect at y 80, z -100.
			tmpPos.y += tmpSoldier.atttackY+20;
			tmpPos.z = -100;
			m_selfTrans.localPosition = tmpPos;
			NGUITools.SetActive( gameObject, true );
			m_Animation.movieClip.stopAll();
			m_Animation.movieClip.gotoAndPlay(0);
			m_bAttacking = true;
			
			tmpSoldier.AddHarm( harms[0] );
		}
	}
}
