/*
 * Pulses a sprite's alpha. After a random delay of 0 to 4 whole seconds, it fades down at f_speed
 * per second, then back up. On reaching full alpha it calls WaveEnd and fades again. ReWave jumps
 * to the rising phase. WaveEnd is invoked directly, so it must be set before the first full cycle,
 * as LotusEffect does in Start.
 */
using UnityEngine;

/// <summary>
/// Lotus wave.
/// </summary>
public class LotusWave : MonoBehaviour
{
	public UISprite spr_wave;
	
	private bool m_IsFade;
	
	private float m_StartTime;
	
	public delegate void WaveEndDelegate(GameObject target);
	
	public WaveEndDelegate WaveEnd;
	
	public float f_speed = 1f;
	
	
	// Use this for initialization
	void Start () 
	{
		m_IsFade = true;
		m_StartTime = Random.Range(0,5) + Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Time.time > m_StartTime)
		{
			if(m_IsFade)
			{
				spr_wave.alpha -= Time.deltaTime * f_speed;
				
				if(spr_wave.alpha < 0)
				{
					m_IsFade = false;
				}
			}
			else
			{
				spr_wave.alpha += Time.deltaTime * f_speed;
				
				if(spr_wave.alpha > 1)
				{	
					WaveEnd(gameObject);
					
					m_IsFade = true;
				}
			}
		}
	}
	
	public void ReWave()
	{
		m_IsFade = false;
	}
}
