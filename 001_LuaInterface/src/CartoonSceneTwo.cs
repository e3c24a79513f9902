/*
 * Second cartoon scene. Play places the scene zoomed in and offset, then pans it across, and
 * ScaleCamera zooms it back out to the centre. When the zoom completes, isShowLabel is set so that
 * Update fades the background and shows a label. Fight then loads a battle from a text resource
 * and runs it as a replay through BattleGameController. When that battle ends, BattleEndCall frees
 * the battle objects and moves on to scene three.
 */
using UnityEngine;
using System.Collections.Generic;

public class CartoonSceneTwo : MonoBehaviour 
	{
	public GameObject go_scene;
	public UISprite spr_background;
	public UILabel lab_Description;
	public GameObject go_Label;

	public float f_ScaleCameraTime;
	public float f_MoveCameraTime;
	public LGTypewriterEffect typeEffect;

	private CartoonController m_cartoonController;
	private bool isShowLabel=false;
	private float f_startTime;


	// Use this for initialization
	void Start ()
		{
		m_cartoonController = transform.parent.GetComponent<CartoonController>();
		}

	public void Play()
		{
		go_scene.transform.localScale=new Vector3(2.0f,2.0f,2.0f);
		// The pan runs from x 300 to x -300 over f_MoveCameraTime, and ScaleCamera then brings it
		// back to x 0.
		go_scene.transform.localPosition = new Vector3(300.0f,0,0);
		lab_Description.text = LanguageManager.GetInstance().Get (2000532);
		typeEffect.ReStart();
		iTween.MoveTo(go_scene,iTween.Hash("position",new Vector3(-300.0f,0,0),"islocal",true,"easetype",iTween.EaseType.linear,"time",f_MoveCameraTime,"oncomplete","ScaleCamera"));
		}

	void OnDestroy ()
		{
		m_cartoonController=null;
		Destroy (BattleGameController.GetInstance().gameObject);
		}

	void ScaleCamera ()
		{
		iTween.ScaleTo(go_scene,iTween.Hash("scale",new Vector3(1.0f,1.0f,1.0f),"time",f_ScaleCameraTime,"easetype",iTween.EaseType.linear,"oncomplete","ShowLabel"));
		iTween.MoveTo(go_scene,iTween.Hash("position",new Vector3(0,0,0),"islocal",true,"easetype",iTween.EaseType.linear,"time",f_ScaleCameraTime));
		}

	void Update ()
		{
		if (isShowLabel)
			{
			// Lerp clamps its factor to 0..1, and the start time is set one second ahead, so the
			// factor starts at -1. The sprite stays white for one second, then fades to black over
			// the next second.
			spr_background.color = Color.Lerp(Color.white,Color.black,Time.time-f_startTime);
			if ((Time.time-f_startTime)>0.5f)
				{
				NGUITools.SetActive (go_Label,true);
				}
			if ((Time.time-f_startTime)>1.5f)
				{
				// isShowLabel is cleared before calling Fight so that the battle starts only once.
				isShowLabel = false;
				Fight();
				typeEffect.DestroySelf();
				}
			}
		}

	void ShowLabel ()
		{
		isShowLabel=true;
		// With the extra second and the thresholds in Update, the label appears 1.5 s and the
		// battle starts 2.5 s after the zoom ends.
		f_startTime = Time.time+1.0f;
		m_cartoonController.HideDescription();
		}

	void Fight ()
		{
		TextAsset textAsset = Resources.Load("TxtFiles/battle") as TextAsset;
		// If the resource is missing, no battle runs and BattleEndCall never fires, so scene three
		// is not reached.
		if(textAsset != null)
			{
			BattleData data = BattleData.LoadFromBattleJson(MiniJSON.Json.Deserialize(textAsset.text) as Dictionary<string, object>);
			data.beTalked=true;
			data.leftWord = LanguageManager.GetInstance().Get (3000067);
			data.rightWord = LanguageManager.GetInstance().Get (3000068);
			data.beLeftFirst=false;
			ShowBattleWitBackFunction (data);
			}
		Debug.Log ("Fight");
		}

	public void ShowBattleWitBackFunction(BattleData data)
		{
		BattleGameController battleController = BattleGameController.GetInstance();
		NGUITools.SetActive(battleController.gameObject,true);
		// BattleEndCall is registered before PlayCartoon, so the end of the battle continues the
		// cartoon.
		battleController.SetBattleEndCall(BattleEndCall);
		battleController.Battleid=0;
		battleController.Type = WarType.WATTYPE_Replay;
		battleController.beFirstCartoon=true;
		battleController.PlayCartoon(data);
		MusicPlayer.GetInstance().PlayBattle();
		}

	private void BattleEndCall()
		{
		Destroy (BattleGameController.GetInstance().gameObject);
		// The cartoon's root is reactivated before scene three is played from it.
		NGUITools.SetActive (this.transform.parent.gameObject, true);
		BattleGameObjectManager.FreeAll ();
		m_cartoonController.PlayScnenThree();
		}
	}
