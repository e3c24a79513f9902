/*
 * Chains LotusWave children: each wave's end callback restarts the next wave in lw_WaveList, and
 * the last one starts nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lotus effect.
/// </summary>
public class LotusEffect : MonoBehaviour {
	
	public List<LotusWave> lw_WaveList;
	
	// Use this for initialization
	void Start () 
	{
		for(int i = 0; i < lw_WaveList.Count; i++)
		{
			lw_WaveList[i].WaveEnd = StartNext;
		}
	}
	
	public void StartNext(GameObject target)
	{
		for(int i = 0; i < lw_WaveList.Count; i++)
		{
			if(lw_WaveList[i].gameObject == target)
			{
				if(i < lw_WaveList.Count -1)
				{
					lw_WaveList[i+1].ReWave();
				}
				
				return;
			}
		}
	}
	
}
