/*
 * Drives a three-scene intro cartoon. Start plays scene one and the opening music, and each scene
 * then hands control back through PlayScneneTwo, then PlayScnenThree, and finally PlayMain, which
 * loads the main scene asynchronously. The two scene switches leave only the requested scene
 * object active. Update also forces a garbage collection and sends a heartbeat op about every 20
 * seconds of real time.
 */
using UnityEngine;
using System.Collections.Generic;
using BelriRix;
using LuaInterface;
using System;

public class CartoonController : DNMonoBehaviour 
	{
	public CartoonSceneOne cs_SceneOne;
	public CartoonSceneTwo cs_SceneTwo;
	public CartoonSceneThree cs_SceneThree;
	public GameObject go_Description;

	private float m_lastTime;



	// Use this for initialization
	void Start ()
		{
		cs_SceneOne.Play();
		MusicPlayer.GetInstance().PlayBegin();
		}
	
	public void PlayScneneTwo()
		{
		NGUITools.SetActive(cs_SceneOne.gameObject,false);
		NGUITools.SetActive(cs_SceneTwo.gameObject,true);
		NGUITools.SetActive(cs_SceneThree.gameObject,false);
		cs_SceneTwo.Play();
		}

	public void PlayScnenThree()
		{
		NGUITools.SetActive(cs_SceneOne.gameObject,false);
		NGUITools.SetActive(cs_SceneTwo.gameObject,false);
		NGUITools.SetActive(cs_SceneThree.gameObject,true);
		cs_SceneThree.Play();
		}

	public void HideDescription ()
		{
		NGUITools.SetActive(go_Description,false);
		}

	public void ShowDescription ()
		{
		NGUITools.SetActive(go_Description,true);
		}

	public void PlayMain ()
		{
		Application.LoadLevelAsync("DragScene");
		}

	void OnDestroy()
		{
		cs_SceneOne = null;
		cs_SceneTwo = null;
		cs_SceneThree = null;
		go_Description = null;
		}

	public virtual void Update ()
		{
		// realtimeSinceStartup ignores Time.timeScale, so the heartbeat keeps its pace even while
		// game time is paused. m_lastTime starts at zero, so the first heartbeat fires 20 seconds
		// after startup.
		if (Time.realtimeSinceStartup-m_lastTime> 20)
			{
			GC.Collect();
			this.SendOP(OpManager.OP_HEARTBEAT,(Dictionary<string,object>)null);
			m_lastTime = Time.realtimeSinceStartup;
			}
		}
	}
