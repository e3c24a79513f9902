/*
 * One arrow of a volley: Fire waits a random 0 to 0.5 seconds, then shrinks the arrow and moves it
 * to targetPos, both over half a second with easeInCubic easing.
 */
using UnityEngine;

public class FireArrowScript : MonoBehaviour 
	{
	public Vector3 targetPos;

	public void Fire ()
		{
		float waitTime = Random.Range(0,0.5f);
		Invoke("play",waitTime);
		}

	void play ()
		{
		iTween.ScaleTo(this.gameObject,iTween.Hash("scale",new Vector3(0.3f,0.3f,1.0f),"easetype",iTween.EaseType.easeInCubic,"time",0.5f));
		iTween.MoveTo (this.gameObject,iTween.Hash ("position",targetPos,"islocal",true,"easetype",iTween.EaseType.easeInCubic,"time",0.5f));
		}
	}
