/*
 * Plays the first cartoon scene as a chain of tween callbacks. Play zooms the scene from scale 2
 * to 1 while two clouds drift, and the zoom's oncomplete calls SoldiersMove. When the soldiers'
 * move completes, SoldiersMoveEnd fires the arrows and, 3 seconds later, tells the parent
 * CartoonController to switch to scene two. The description text and typewriter effect are
 * restarted at each stage.
 */
using UnityEngine;
using System.Collections.Generic;

public class CartoonSceneOne : MonoBehaviour 
	{
	public GameObject go_scene;
	public GameObject go_soldiers;
	public GameObject go_soldiersWithFlag;
	public GameObject go_Cloud1;
	public GameObject go_Cloud2;

	public UILabel lab_description;
	public LGTypewriterEffect typeEffect;

	public bool b_IsPlaying = false;
	public List<FireArrowScript> fireArrows;

	public float f_ScaleCameraTime;
	public float f_MoveSoldierTime;
	private float f_StartTime;

	private CartoonController m_cartoonController;



	// Use this for initialization
	void Start ()
		{
		// The controller is taken from this object's parent, and PlayNextScnen relies on this
		// reference.
		m_cartoonController = transform.parent.GetComponent<CartoonController>();
		}
	
	void FixedUpdate ()
		{
		if (b_IsPlaying)
			{

			}
		}

	void OnDestroy ()
		{
		m_cartoonController = null;
		}

	public void Play ()
		{
		b_IsPlaying = true;
		f_StartTime = Time.time;
		go_scene.transform.localScale = new Vector3(2.0f,2.0f,2.0f);
		lab_description.text = LanguageManager.GetInstance().Get (2000530);
		// No oncompletetarget is given here, so iTween sends the SoldiersMove message to go_scene
		// itself.
		iTween.ScaleTo(go_scene,iTween.Hash("scale",new Vector3(1.0f,1.0f,1.0f),"time",f_ScaleCameraTime,"easetype",iTween.EaseType.linear,"oncomplete","SoldiersMove"));
		// The clouds move for the whole zoom-plus-march time plus 3 seconds. For example, a 2 s
		// zoom and a 4 s march give a 9 second drift, so they keep moving until about when scene
		// two takes over.
		iTween.MoveTo(go_Cloud1,iTween.Hash("position",new Vector3(-100,124,0),"time",(f_ScaleCameraTime+f_MoveSoldierTime+3.0f),"easetype",iTween.EaseType.linear,"islocal",true));
		iTween.MoveTo(go_Cloud2,iTween.Hash("position",new Vector3(0,173,0),"time",(f_ScaleCameraTime+f_MoveSoldierTime+3.0f),"easetype",iTween.EaseType.linear,"islocal",true));
		typeEffect.ReStart();
		}

	void SoldiersMove ()
		{
		iTween.MoveTo(go_soldiers,iTween.Hash("position",new Vector3(0.0f,-165.0f,0.0f),"islocal",true,"time",f_MoveSoldierTime,"easetype",iTween.EaseType.linear,"oncomplete","SoldiersMoveEnd","oncompletetarget",this.gameObject));
		// No time is passed, so the flag bearers use iTween's default duration rather than
		// f_MoveSoldierTime.
		iTween.MoveTo(go_soldiersWithFlag,iTween.Hash("position",new Vector3(400.0f,-45.0f,0.0f),"islocal",true,"easetype",iTween.EaseType.linear));
		lab_description.text = LanguageManager.GetInstance().Get (2000531);
		typeEffect.ReStart();
		NGUITools.SetActive (lab_description.gameObject,true);
		}

	void SoldiersMoveEnd ()
		{
		// Each arrow waits at most half a second and then flies for half a second. The 3 second
		// delay therefore lets the whole volley finish before the switch.
		Invoke("PlayNextScnen",3.0f);
		FireArrows();
		}

	void PlayNextScnen ()
		{
		m_cartoonController.PlayScneneTwo();
		}

	void FireArrows ()
		{
		foreach (FireArrowScript fire in fireArrows)
			{
			fire.Fire();
			}
		}
	}
