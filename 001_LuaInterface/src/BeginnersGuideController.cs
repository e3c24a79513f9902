/*
 * Runs a numbered tutorial. Each step is an entry in a JSON text asset, keyed by step number, that
 * places a mask and a description label over a UI spot or a building. While the guide is active, a
 * global before-click hook moves it forward through NextStep. Progress is kept on two scales:
 * m_CurrentStep indexes the JSON, and m_KeyStep is a coarse checkpoint. UpdateServerStep raises
 * m_KeyStep at fixed steps and reports it to the server, and DealGuideStepPackage turns a saved
 * checkpoint back into a step. Three phases (m_CurrentKeyGuide 1 to 3) each end once the step
 * passes that phase's max field. Start reads the mask that LGAwake creates, so LGAwake has to have
 * run first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// A single live instance is kept in the static field. LGAwake sets it and OnDestroy clears it.
/// </summary>
public class BeginnersGuideController : DNMonoBehaviour {
	
	public GameObject go_StartButton;
	public GameObject go_PassButton;
	public GameObject go_Prompt;
	public GameObject go_GuideMaskPrefab;
	public UILabel lab_Description;
	public HandGuideController hgc_HandGuide;
	public delegate void HeroInBattleField();
	/// <summary>
	/// Phase bounds: phase one ends once the next step exceeds 38, phase two runs from 39 to 41,
	/// and phase three starts and ends at 42.
	/// </summary>
	public int n_MaxKeyStepOne = 38;
	public int n_MaxKeyStepTwo = 41;
	public int n_MaxKeyStepThree = 42;
	public int n_StartKeyStepTwo = 39;
	public int n_StartKeyStepThree = 42;
	public GameObject go_Tip;
	public UILabel lab_TipLab;
	public UILabel lab_PromptLab;
	public GameObject go_EndButton;
	/// <summary>
	/// Gates NextStep, the click hook and LateUpdate tracking. Init setting it true before Start is
	/// what stops Start from hiding the guide visuals.
	/// </summary>
	public bool b_isGuide = false;
	/// <summary>
	/// Wraps the private static b_BeingGuide, which only this setter writes. It is separate from
	/// the instance flag b_isGuide.
	/// </summary>
	public static bool BeingGuide {
		get {
			return b_BeingGuide;
		}
		set {
			b_BeingGuide = value;
		}
	}
	/// <summary>
	/// Holds the step's "building" value plus "(Clone)", the suffix Unity gives instantiated
	/// objects. It is null when the step names no building.
	/// </summary>
	public string str_optionBuilding = null;
	public HeroInBattleField hasHero;
	private static BeginnersGuideController instance;

	/// <summary>
	/// Reparents the window under the given transform and resets its local position and scale. It
	/// returns null if the window could not be obtained.
	/// </summary>
	public static GameObject CreateBeginnersGuide (Transform parent)
	{
		GameObject obj = ResourcesManager.GetWindowObject(WindowType.WindowType_BeginnersGuide);
		
		if (obj != null) {
			obj.transform.parent = parent;
			obj.transform.localPosition = Vector3.zero;
			obj.transform.localScale = Vector3.one;
		}
		return obj;
	}

	private GameObject m_GuideMask;

	private GuideMaskScript gms_Mask;

	/// <summary>
	/// Root of the guide JSON. Keys are step numbers as strings, and each entry may hold "pos",
	/// "pos2", "des" and "building".
	/// </summary>
	private Dictionary<string, object> m_GuideData;

	/// <summary>
	/// Holds the step that NextStep will show next. NextStep renders it and then adds one, so after
	/// a call it is one past the visible step; ResetParent uses m_CurrentStep - 1 for that reason.
	/// </summary>
	private int m_CurrentStep;

	/// <summary>
	/// When true, LateUpdate moves the mask onto m_target every frame. NextStep clears it before
	/// each new step.
	/// </summary>
	private bool m_needFixPos = false;

	private DragObject m_target;

	private bool m_isPass = false;

	/// <summary>
	/// Set once CameraMoveEnd starts focusing on the target. LateUpdate then drops the target when
	/// the focus movement stops.
	/// </summary>
	private bool m_HasMoveDown = false;

	/// <summary>
	/// Checkpoint sent to the server and mirrored into CommonData.User.isteached.
	/// </summary>
	private int m_KeyStep;

	private bool m_IsRotationCamera = false;

	/// <summary>
	/// True only for the first NextStep after resuming or entering a phase. It keeps some steps
	/// from hiding the mask and makes step 49 refocus the camera; NextStep clears it at its end.
	/// </summary>
	private bool m_IsJustBegine=false;

	/// <summary>
	/// Current phase, 1 to 3. It picks which end check in NextStep and which branch in the button
	/// handlers applies.
	/// </summary>
	private int m_CurrentKeyGuide;

	public int CurrentKeyGuideStep{
		get{
			return m_CurrentKeyGuide;
		}
	}

	private static bool b_BeingGuide = false;

	/// <summary>
	/// Uses the cached instance when there is one, otherwise searches the scene. It returns null if
	/// no controller exists.
	/// </summary>
	public static BeginnersGuideController GetInstance() {
		if (instance == null) {
			instance = FindObjectOfType(typeof(BeginnersGuideController)) as BeginnersGuideController;
			if (instance == null){
				return null;
			}
		}
		return instance;
	}

	/// <summary>
	/// The guide JSON is loaded here before any step can be rendered. The mask is created as a
	/// child at local z -110, and server responses for guide progress and daily sign-in are bound.
	/// </summary>
	public override void LGAwake ()
	{
		instance = this;
		// This static hook replaces any earlier one, and OnDestroy resets it to null.
		UIEventListener.onClickBeforeDelegate = ClickCommonDelegate;
		MoveCarema.GetInstance().moveEnd = CameraMoveEnd;
		LoadData ();
		m_GuideMask = (GameObject)NGUITools.AddChild (gameObject, go_GuideMaskPrefab);
		m_GuideMask.transform.localPosition = new Vector3 (0, 0, -110);
		Bind (OpManager.OP_GUIDE_INFO, DealGuideFinishPackage);
		Bind (OpManager.OP_GUIDE_INFO_STEP, DealGuideStepPackage);
		Bind (OpManager.OP_DAYREWARD_SIGN, SignSerRetHandler);
		UIEventListener.Get (go_StartButton).onClick = StartButtonOnClickHandler;
		UIEventListener.Get (go_PassButton).onClick = PassButtonOnClickHandler;
		UIEventListener.Get (go_EndButton).onClick = EndButtonOnClickHandler;
		
	}
	/// <summary>
	/// Clears the static click hook and the instance so a destroyed controller is no longer reached
	/// through them.
	/// </summary>
	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		UIEventListener.onClickBeforeDelegate = null;
		hasHero = null;
		instance = null;
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// While guiding, a click anywhere advances the guide, except on mask colliders, on the pass
	/// button or in the battle scene. If ConfigWindow is open, only 25 and 19 advance, which are
	/// the steps after the visible steps 24 and 18. At 41 (n_MaxKeyStepTwo) the guide reports and
	/// closes instead.
	/// </summary>
	private void ClickCommonDelegate (GameObject target)
	{
		if (this.b_isGuide == true && !IsMask (target) && target != this.go_PassButton && ResourcesManager.currentMainPanelTransform != ResourcesManager.BattleScenePanelTransform) {
			if (ConfigWindow.m_IsOpen == false) {
				NextStep ();
			} else {
				if (m_CurrentStep == 25 || m_CurrentStep == 19) {
					NextStep ();
				} else if (m_CurrentStep == n_MaxKeyStepTwo) {

					UpdateServerStep();
					CloseGuide();
				}
			}
		}
	}

	/// <summary>
	/// Reattaches the guide to the current main panel and puts the mask at the visible step's
	/// "pos". true brings the mask to z -192 and moves the label 70 nearer while hiding the pass
	/// button; false reverses this. The label shift is relative to where it is, so a true call
	/// followed by a false call returns it to its old place.
	/// </summary>
	public void ResetParent (bool otherCarmera)
	{
		transform.parent = ResourcesManager.currentMainPanelTransform;
		transform.localPosition = new Vector3 (0, 0, 0);
		
			if (otherCarmera) {
				Vector3 pos = GetPos (m_CurrentStep - 1);
				pos.z = -192;
				m_GuideMask.transform.localPosition = pos;
				lab_Description.transform.localPosition = lab_Description.transform.localPosition + new Vector3 (0, 0, -70);
				NGUITools.SetActive (go_PassButton, false);
			} else {
				Vector3 pos = GetPos (m_CurrentStep - 1);
				pos.z = -110;
				m_GuideMask.transform.localPosition = pos;
				lab_Description.transform.localPosition = lab_Description.transform.localPosition + new Vector3 (0, 0, 70);
				NGUITools.SetActive (go_PassButton, true);
			}
	}
	
	/// <summary>
	/// Hides all guide visuals unless Init has already switched the guide on, then caches the mask
	/// script that HideMarsk and LateUpdate use.
	/// </summary>
	void Start () {
		if (!b_isGuide) {
			NGUITools.SetActive(m_GuideMask, false);
			NGUITools.SetActive(hgc_HandGuide.gameObject, false);
			NGUITools.SetActive(go_Tip,false);
			NGUITools.SetActive(go_EndButton,false);
		}
		gms_Mask = m_GuideMask.GetComponent<GuideMaskScript>();
		m_isPass = false;
	}
	
	/// <summary>
	/// In phase one this asks the server for the saved checkpoint, and DealGuideStepPackage later
	/// sets the step and calls NextStep again. NextStep also runs straight away with whatever
	/// m_CurrentStep holds.
	/// </summary>
	private void StartButtonOnClickHandler (GameObject target)
	{
		MainControll.GetInstance().ShowMenu();
		NGUITools.SetActive(go_Prompt, false);
		NGUITools.SetActive(m_GuideMask, true);
		NGUITools.SetActive(lab_Description.gameObject, true);
		b_isGuide = true;
		if(m_CurrentKeyGuide==1){
			SendOP(OpManager.OP_GUIDE_INFO_STEP, null,true);
		}else{
			NGUITools.SetActive(go_PassButton, false);
		}
		MoveCarema.GetInstance().SetIsRotation(false);
		NextStep ();
	}

	/// <summary>
	/// Phase one records checkpoint 10 and opens the activity view. Phase three records 99 and
	/// turns touch back on. Phase two only hides the guide.
	/// </summary>
	private void EndButtonOnClickHandler(GameObject target){
		MainControll.GetInstance().ShowMenu();
		b_isGuide = false;
		NGUITools.SetActive(base.gameObject,false);

		if(m_CurrentKeyGuide==1){
			CommonData.User.isteached=10;
			MainControll.GetInstance().ShowActivityView();
		}else if(m_CurrentKeyGuide==3){
			NGUITools.SetActive(base.gameObject,false);
			TouchControler.isTouchAble = true;
			CommonData.User.isteached = 99;
			MainControll.GetInstance().ShowMenu();
		}
	}
	
	/// <summary>
	/// Skipping needs confirmation; the answer goes to ConfirmOnClickHandler.
	/// </summary>
	private void PassButtonOnClickHandler (GameObject target)
	{
		ConfigWindow.Show (LanguageManager.GetInstance ().Get (2000452),null, ConfirmOnClickHandler);
		
	}
	
	/// <summary>
	/// Skipping phase one sets step 39 and checkpoint 10. UpdateServerStep has no rule for the pair
	/// (10, 39), so nothing is sent and only isteached becomes 10. Phase two behaves the same way
	/// with (11, 42). Phase three sends the finish op and sets m_isPass so the reply destroys the
	/// guide. Cancelling turns touch off.
	/// </summary>
	private void ConfirmOnClickHandler (bool isConfirm)
	{
		if (isConfirm) {
			if(m_CurrentKeyGuide==1){
				m_CurrentStep=n_StartKeyStepTwo;
				m_KeyStep=10;
				UpdateServerStep();
				CloseGuide();
				CommonData.User.isteached=m_KeyStep;
				MoveCarema.GetInstance().SetIsRotation(false);
			}else if(m_CurrentKeyGuide==2){
				m_CurrentStep=n_StartKeyStepThree;
				m_KeyStep=11;
				UpdateServerStep();
				CommonData.User.isteached=m_KeyStep;
				CloseGuide();
			}else if(m_CurrentKeyGuide==3){
				Dictionary<string,object> dic=new Dictionary<string, object>();
				dic["isteached"]=99;
				dic["jump"]=1;
				SendOP(OpManager.OP_GUIDE_INFO,dic);
				m_isPass = true;
			}else{
				CloseGuide();
			}
		} else {
			TouchControler.isTouchAble = false;
		}
	}

	private void SignMethod ()
	{
		// Sends a sign-in request only when the stored sign time falls on a different date than
		// today's local date.
		DateTime lastTime = MathCal.ConvertTimestampToDateTime<int> (CommonData.User.lastSignTime);
		if (lastTime.Date.CompareTo (System.DateTime.Now.Date) != 0) {
			Dictionary<string,object> dic = new Dictionary<string, object> ();
			SendOP (OpManager.OP_DAYREWARD_SIGN, dic);
		}
	}

	/// <summary>
	/// On ret 0 this opens and initialises the sign reward window at z -90. If the window cannot be
	/// found, it logs and stops.
	/// </summary>
	private void SignSerRetHandler (int receiveOP, Dictionary<string, object> msg)
	{
		int result = (int)msg ["ret"];
		if (result == 0) {
			GameObject go_SignRewardView = ResourcesManager.GetMainSceneWindowObject (WindowType.WindowType_SignView);
			
			if (go_SignRewardView == null) {
				Debug.LogError ("can not find SignRewardView");
				return;
			}
			
			go_SignRewardView.transform.localPosition = new Vector3 (0, 0, -90);
			
			SignRewardViewScript script = go_SignRewardView.GetComponent<SignRewardViewScript> ();
			script.Init ();
		}
	}
	
	
	/// <summary>
	/// Reply to every OP_GUIDE_INFO send, which covers both checkpoint updates and finish. On
	/// success after a phase-three skip it destroys the guide, otherwise it mirrors m_KeyStep into
	/// isteached. On failure it shows the server's errmsg and turns touch back on.
	/// </summary>
	private void DealGuideFinishPackage (int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close();
		int result = (int)msg ["ret"];
		if (result == 0) {
			if(m_isPass){
				b_isGuide=false;
				TouchControler.isTouchAble=true;
				MainControll.GetInstance().ShowMenu();
				Destroy(gameObject);
			}else{
				CommonData.User.isteached=m_KeyStep;
			}
		} else {
			ConfigWindow.Show (GetSafeStringValue(msg,"errmsg"),null,null);
			TouchControler.isTouchAble = true;
		}
	}
	/// <summary>
	/// Maps the saved checkpoint (0 to 9) to the step where phase one resumes and then shows it.
	/// For example, checkpoint 3 resumes at step 16, the same step where UpdateServerStep raises 2
	/// to 3, so nothing is resent. Any other value leaves m_CurrentStep unchanged.
	/// </summary>
	private void DealGuideStepPackage(int receiveOP, Dictionary<string, object> msg){
		WaitingView.Close();
		int result = (int)msg ["ret"];
		if (result == 0) {
			m_KeyStep=DictionaryUnity.GetSafeIntValue(msg, "isteached");
			m_IsJustBegine=true;
			switch(m_KeyStep){
			case 0:
				m_CurrentStep=1;
				break;
			case 1:
				m_CurrentStep=5;
				break;
			case 2:
				m_CurrentStep=11;
				break;
			case 3:
				m_CurrentStep=16;
				break;
			case 4:
				m_CurrentStep=20;
				break;
			case 5:
				m_CurrentStep=26;
				break;
			case 6:
				m_CurrentStep=32;
				break;
			case 7:
				m_CurrentStep=36;
				break;
			case 8:
				m_CurrentStep=39;
				break;
			case 9:
				m_CurrentStep=44;
				break;
			}
			m_CurrentKeyGuide=1;
			NextStep();
		}
	}
	
	private void LoadData ()
	{
		// The guide table is read once, from the TxtFiles/Guide text asset.
		string str = TxtHelper.ReadTxtFileToString ("TxtFiles/Guide");
		m_GuideData = Json.Deserialize (str) as Dictionary<string,object>;
	}

	/// <summary>
	/// Shows step m_CurrentStep and then moves to the next one. The phase end checks come first,
	/// then mask position, building name, label, tip and server report. SpecialStep runs before the
	/// increment, so it sees the visible step and may rewrite it. For example, at step 5 with no
	/// gold mine it goes back to 1, shows step 1 again, and the increment makes 2 the next step.
	/// </summary>
	public void NextStep () {
		if (b_isGuide) {
			m_needFixPos = false;
			NGUITools.SetActive(hgc_HandGuide.gameObject, false);
			// Phase one is done. The end prompt takes over and b_isGuide turns off.
			if (m_CurrentStep > n_MaxKeyStepOne && m_CurrentKeyGuide == 1) {
				NGUITools.SetActive (lab_Description.gameObject, false);
				NGUITools.SetActive(m_GuideMask, false);
				CommonData.User.isteached = 11;
				UpdateServerStep();
				
				ShowEndTip(LanguageManager.GetInstance().Get(2000585));
				return;
			}

			// Here isteached is set to 12 after UpdateServerStep has already mirrored m_KeyStep,
			// so 12 is the value that remains.
			if (m_CurrentKeyGuide == 2 && m_CurrentStep > n_MaxKeyStepTwo) {
				NGUITools.SetActive (lab_Description.gameObject, false);
				NGUITools.SetActive(m_GuideMask, false);
				UpdateServerStep();
				ShowEndTip(LanguageManager.GetInstance().Get(2000517));
				CommonData.User.isteached = 12;
				return;
			}

			// While the battle scene is the current panel, the step is clamped back to 42 and that
			// step is shown again instead of finishing. Outside battle, phase three ends and the
			// finish message is sent.
			if (m_CurrentKeyGuide == 3 && m_CurrentStep > n_MaxKeyStepThree) {
				if(ResourcesManager.currentMainPanelTransform==ResourcesManager.BattleScenePanelTransform){
					m_CurrentStep=n_MaxKeyStepThree;
				}else{
					NGUITools.SetActive (lab_Description.gameObject, false);
					NGUITools.SetActive(m_GuideMask, false);
					ShowEndTip(LanguageManager.GetInstance().Get(2000519));
					SendFinishMessage();
					return;
				}
			} else {
				NGUITools.SetActive(m_GuideMask, true);
			}
			m_GuideMask.transform.localPosition = GetPos(m_CurrentStep);
			str_optionBuilding = GetDes (m_CurrentStep);
			SetDescription(m_CurrentStep);
			ShowTip();
			UpdateServerStep();
			SpecialStep();
			m_CurrentStep++;
			m_IsJustBegine=false;
		}
	}

	/// <summary>
	/// Keeps the mask's current z and takes x and y from the step's "pos" list, read as ints. A
	/// missing entry or list gives (0, 0, -110).
	/// </summary>
	private Vector3 GetPos (int step) {
		Dictionary<string, object> dic = GetSafeDictionaryValue(m_GuideData, step.ToString());
		if (dic != null) {
			List<object> list = GetSafeListValue(dic, "pos");
			if (list != null) {
				Vector3 v3 = m_GuideMask.transform.localPosition;
				v3.x = (int)list[0];
				v3.y = (int)list[1];
				return v3;
				
			}
		}
		return new Vector3(0, 0, -110);
	}
	
	/// <summary>
	/// The "(Clone)" suffix lets the result match the names of instantiated buildings.
	/// </summary>
	private string GetDes (int step) {
		Dictionary<string, object> dic = GetSafeDictionaryValue(m_GuideData, step.ToString());
		
		if (dic != null && dic.ContainsKey("building")) {
			
			return GetSafeStringValue(dic, "building") + "(Clone)";
		}
		
		return null;
	}
	
	/// <summary>
	/// The label moves only when the step has "pos2". Its text is replaced whenever the step entry
	/// exists, and a missing entry leaves the label unchanged.
	/// </summary>
	private void SetDescription (int step) {
		Dictionary<string, object> dic = GetSafeDictionaryValue(m_GuideData, step.ToString());
		if (dic != null) {
			List<object> list = GetSafeListValue(dic, "pos2");
			if (list != null) {
				Vector3 pos = lab_Description.transform.localPosition;
				if (list != null) {
					pos.x = (int)list[0];
					pos.y = (int)list[1];
					lab_Description.transform.localPosition = pos;
				}
			}
			lab_Description.text = GetSafeStringValue(dic, "des");
		}
	}
	
	/// <summary>
	/// Clicks on any collider under the mask count as mask clicks, so ClickCommonDelegate does not
	/// advance on them.
	/// </summary>
	public bool IsMask (GameObject target) {
		BoxCollider[] array = m_GuideMask.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider bc in array) {
			if (bc.gameObject == target) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Per-step changes, keyed on the visible step. Several branches find a building by its clone
	/// name and project its centre through the world camera's viewport into the UI camera. They
	/// place the mask there at z 260 and set m_target and m_needFixPos so LateUpdate keeps it
	/// aligned.
	/// </summary>
	public void SpecialStep () {
		if (m_CurrentStep == 3 || m_CurrentStep == 4 || m_CurrentStep == 8) {
			NGUITools.SetActive(m_GuideMask, false);
			if (m_CurrentStep == 3) {
				NGUITools.SetActive(hgc_HandGuide.gameObject, true);
			} 
			if (m_CurrentStep == 8) {
				NGUITools.SetActive(hgc_HandGuide.gameObject, true);
				hgc_HandGuide.ChangeEndPos();
			}
			
		} else if (m_CurrentStep == 2) {
			HideMarsk(true);
		} else if (m_CurrentStep == 5) {
			int gold_mine = 0;
			foreach (DragObject holder in DataManager.Buildings) {
				if (holder.name == "Goldmine1(Clone)") {
					gold_mine++;
				}
			}
			
			// No gold mine has been built yet, so the guide falls back to step 1 (see NextStep).
			if (gold_mine <= 0) {
				m_CurrentStep = 1;
				m_GuideMask.transform.localPosition = GetPos(m_CurrentStep);
				str_optionBuilding = GetDes (m_CurrentStep);
				SetDescription(m_CurrentStep);
			}
			
		} else if (m_CurrentStep == 6 || m_CurrentStep == 9) {
			HideMarsk(true);
			m_target = null;
		} else if (m_CurrentStep == 10) {
			int barrackCnt = 0;
			foreach (DragObject holder in DataManager.Buildings) {
				if (holder.name == "Barrack1(Clone)") {
					barrackCnt++;
				}
			}
			// With no barrack built, the guide shows step 5 again and the increment makes 6 the
			// next step.
			if (barrackCnt <= 0) {
				m_CurrentStep = 5;
				m_GuideMask.transform.localPosition = GetPos(m_CurrentStep);
				str_optionBuilding = GetDes (m_CurrentStep);
				SetDescription(m_CurrentStep);
				HideMarsk(false);
			} else {
				HideMarsk(true);
			}
		} else if (m_CurrentStep == 11) {
			int barrackCnt = 0;
			foreach (DragObject holder in DataManager.Buildings) {
				if (holder.name == "Barrack1(Clone)") {
					Vector3 posinwork = holder.transform.position;
					posinwork += holder.centerPoint;
					// Projecting through the world camera's viewport and then the UI camera places
					// the mask over the building's on-screen position.
					Vector2 v3ViewPoint = CameraManager.GetInstance().camera.WorldToViewportPoint(posinwork);
                	Vector3 v3 = CameraManager.GetInstance().MyUICamera.ViewportToWorldPoint(v3ViewPoint);
					v3.z = 260;
					m_GuideMask.transform.position = v3;
					m_target = holder;
					CameraMoveEnd();
					m_needFixPos =true;
					barrackCnt++;
					break;
				}
			}
			// If no barrack is found, the guide returns to step 5 as in the previous branch.
			if (barrackCnt <= 0) {
				m_CurrentStep = 5;
				m_GuideMask.transform.localPosition = GetPos(m_CurrentStep);
				str_optionBuilding = GetDes (m_CurrentStep);
				SetDescription(m_CurrentStep);
				HideMarsk(false);
			}
			m_needFixPos =true;
		} else if (m_CurrentStep == 13) {
			HideMarsk(true);
		} else if (m_CurrentStep == 16) {
			if(!m_IsJustBegine){
				HideMarsk(true);
			}
			
			foreach (DragObject holder in DataManager.Buildings) {
				if (holder.name == "Barrack1(Clone)") {
					Vector3 posinwork = holder.transform.position;
					posinwork += holder.centerPoint;
					Vector2 v3ViewPoint = CameraManager.GetInstance().camera.WorldToViewportPoint(posinwork);
                	Vector3 v3 = CameraManager.GetInstance().MyUICamera.ViewportToWorldPoint(v3ViewPoint);
					v3.z = 260;
					m_GuideMask.transform.position = v3;
					m_target = holder;
					DragObject dragObject = holder.GetComponent<DragObject> ();
					if (dragObject != null) {
						// Status 0 hides the mask and keeps tracking. Status 2 jumps to step 19:
						// it recentres the camera on the barrack and offsets the mask by three
						// times centerPoint. The increment then makes the next step 20, and the
						// step-19 branch of this method does not run here.
						if (dragObject.houseInfo.status == 0) {
							HideMarsk (true);
							m_needFixPos =true;
						}
						if (dragObject.houseInfo.status == 2) {
							m_CurrentStep = 19;
							m_target = null;
							SetDescription(m_CurrentStep);
							CameraManager.GetInstance().Distance = CameraManager.GetInstance().NormalDistance;
							CameraManager.ChangeCameraPositionByLookAtPos(holder.transform.position);
							Vector3 posinwork2 = holder.transform.position;
							posinwork2 += holder.centerPoint * 3.0f;
							Vector3 v3ViewPoint2 = CameraManager.GetInstance().camera.WorldToViewportPoint(posinwork2);
		                	v3 = CameraManager.GetInstance().MyUICamera.ViewportToWorldPoint(v3ViewPoint2);
							v3.z = 260;
							m_GuideMask.transform.position = v3;
						}
					}
					break;
				}
			}
		} else if (m_CurrentStep == 18) {
			HideMarsk(true);
			NGUITools.SetActive(go_PassButton,false);

			// The whole guide is pushed to local z -195 for this step.
			Vector3 NowGuidePos = this.gameObject.transform.localPosition;
			NowGuidePos.z = -195;
			this.gameObject.transform.localPosition = NowGuidePos;

		} else if (m_CurrentStep == 19) {
			if(!m_IsJustBegine){
				HideMarsk(true);
			}
			NGUITools.SetActive(go_PassButton,true);
			foreach (DragObject holder in DataManager.Buildings) {
				if (holder.name == "Barrack1(Clone)") {
					Vector3 posinwork2 = holder.transform.position;
					posinwork2 += holder.centerPoint * 2.0f;
					Vector2 v3ViewPoint = CameraManager.GetInstance().camera.WorldToViewportPoint(posinwork2);
                	Vector3 v3 = CameraManager.GetInstance().MyUICamera.ViewportToWorldPoint(v3ViewPoint);
					v3.z = 260;
					m_GuideMask.transform.position = v3;
					break;
				}
			}
		} else if (m_CurrentStep == 20) {
			foreach (DragObject holder in DataManager.Buildings) {
				if (holder.name == "Tavern(Clone)") {
					Vector3 posinwork = holder.transform.position;
					posinwork += holder.centerPoint;
					Vector2 v3ViewPoint = CameraManager.GetInstance().camera.WorldToViewportPoint(posinwork);
                	Vector3 v3 = CameraManager.GetInstance().MyUICamera.ViewportToWorldPoint(v3ViewPoint);
					v3.z = 260;
					m_GuideMask.transform.position = v3;
					m_target = holder;
					CameraMoveEnd();
					break;
				}
			}
			m_needFixPos = true;
		} else if (m_CurrentStep == 23 || m_CurrentStep == 28 || m_CurrentStep == 29 || m_CurrentStep == 31 || m_CurrentStep == 34) {
			HideMarsk(true);
		}
		else if (m_CurrentStep == 25) {
			// The mask is placed, the background is made pixel perfect, and the mask is placed
			// again with a small x/y offset.
			m_GuideMask.transform.localPosition = GetPos(m_CurrentStep);
			gms_Mask.spr_BG.MakePixelPerfect();
			HideMarsk(false);
			m_GuideMask.transform.localPosition = GetPos(m_CurrentStep) + new Vector3(0.1f, 0.1f, 0);
		}else if ( m_CurrentStep == 26) {
			foreach (DragObject holder in DataManager.Buildings) {
				if (holder.name == "GeneralCamp(Clone)") {
					Vector3 posinwork = holder.transform.position;
					posinwork += holder.centerPoint;
					Vector2 v3ViewPoint = CameraManager.GetInstance().camera.WorldToViewportPoint(posinwork);
                	Vector3 v3 = CameraManager.GetInstance().MyUICamera.ViewportToWorldPoint(v3ViewPoint);
					v3.z = 260;
					m_GuideMask.transform.position = v3;
					m_target = holder;
					CameraMoveEnd();
					break;
				}
			}
			m_needFixPos = true;
		} else if (m_CurrentStep == 36) {
			if(!m_IsJustBegine){
				HideMarsk(true);
			}
		} else if (m_CurrentStep == 37) {
			NGUITools.SetActive(go_PassButton, false);
		} else if (m_CurrentStep == 39) {
			if(!m_IsJustBegine){
				HideMarsk(true);
			}	
		} else if (m_CurrentStep == 42) {
			NGUITools.SetActive(go_PassButton,false);
		} else if (m_CurrentStep == 43) {
			NGUITools.SetActive(go_PassButton,true);
			HideMarsk(true);
		} else if (m_CurrentStep == 49) {
			// With the main city as target, the camera focuses on it only when the guide has just
			// resumed. Tracking through LateUpdate happens in both cases.
			NGUITools.SetActive(m_GuideMask, true);
			foreach (DragObject holder in DataManager.Buildings) {
				if (holder.name == "MainCity(Clone)") {
					HideMarsk(false);
					m_target = holder;
					if(m_IsJustBegine){
						CameraMoveEnd();
					}
					m_needFixPos = true;
					break;
				}
			}
		}
	}
	/// <summary>
	/// While tracking, the mask follows the target each frame and its local z is forced to -110,
	/// not the 260 used on first placement; the build option box is hidden. Once a focus move has
	/// started and ClickControler stops moving, the target is dropped and the mask stays where it
	/// is.
	/// </summary>
	void LateUpdate () {
		if (b_isGuide) {
			if (m_needFixPos) {
				if (m_target != null) {
					Vector3 posinwork = m_target.transform.position;
					posinwork += m_target.centerPoint;
					Vector2 v3ViewPoint = CameraManager.GetInstance().camera.WorldToViewportPoint(posinwork);
                	Vector3 v3 = CameraManager.GetInstance().MyUICamera.ViewportToWorldPoint(v3ViewPoint);
					m_GuideMask.transform.position = v3;
					v3 = m_GuideMask.transform.localPosition;
					v3.z = -110;
					m_GuideMask.transform.localPosition = v3;
					MainControll.GetInstance().hideBuildOptionBox();
				}
				if (m_HasMoveDown && !ClickControler.IsMoving) {
					m_target = null;
					m_HasMoveDown = false;
				}
				
			}
			// The rotation flag set by Init is cleared once the camera has stopped both rotating
			// and zooming.
			if (m_IsRotationCamera && !MoveCarema.GetInstance().IsRotation() && !MoveCarema.GetInstance().IsZoomIn()) {
				m_IsRotationCamera = false;
			}
			gms_Mask.spr_BG.MakePixelPerfect();	
		}
	}

	/// <summary>
	/// Calls the subscribed callback, or does nothing if there is none.
	/// </summary>
	public void HeroOnBattle(){
		if (hasHero != null) {
			hasHero();
		}
	}

	/// <summary>
	/// Same payload as the phase-three skip, but m_isPass stays unset, so the reply only mirrors
	/// m_KeyStep and does not destroy the guide.
	/// </summary>
	public void SendFinishMessage(){
		Dictionary<string,object> dic=new Dictionary<string, object>();
		dic["isteached"]=99;
		dic["jump"]=1;
		SendOP(OpManager.OP_GUIDE_INFO,dic);
	}

	/// <summary>
	/// Also registered as the camera's moveEnd callback. It focuses only when the target has
	/// houseInfo, and it marks the move so LateUpdate can release the target.
	/// </summary>
	private void CameraMoveEnd () {
		if (m_target != null && m_target.houseInfo != null) {
			ClickControler.FocusAtBuilding(m_target.houseInfo.houseid, m_target.houseInfo.id);
			m_HasMoveDown = true;
		}
	}

	// update the server step;
	private void UpdateServerStep () {
		if (m_KeyStep==0 && m_CurrentStep == 5) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		} else if (m_KeyStep == 1 && m_CurrentStep == 10) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		} else if (m_KeyStep == 2 && m_CurrentStep == 16) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		} else if (m_KeyStep == 3 && m_CurrentStep == 20) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		} else if (m_KeyStep == 4 && m_CurrentStep == 25) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		}else if (m_KeyStep == 5 && m_CurrentStep == 31) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		} else if (m_KeyStep == 6 && m_CurrentStep == 36) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		} else if (m_KeyStep == 7 && m_CurrentStep == 39) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		}else if (m_KeyStep == 8 && m_CurrentStep == 40) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		}else if (m_KeyStep == 9 && m_CurrentStep == 43) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		}else if (m_KeyStep == 10 && m_CurrentStep == 45) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		}else if (m_KeyStep == 11 && m_CurrentStep == 49) {
			m_KeyStep++;
			SendStepMessage(m_KeyStep);
		}
		CommonData.User.isteached = m_KeyStep;
	}

	/// <summary>
	/// Sends a checkpoint with jump 0, as opposed to the finish message, which sends 99 with jump
	/// 1.
	/// </summary>
	private void SendStepMessage(int step){
		Dictionary<string,object> dic=new Dictionary<string, object>();
		dic["isteached"]=step;
		dic["jump"]=0;
		SendOP(OpManager.OP_GUIDE_INFO,dic,true);
	}

	/// <summary>
	/// Steps 1, 5, 32 and 45 leave the tip as it is. Steps 20, 39 and 50 show their own text, and
	/// every other step hides the tip.
	/// </summary>
	private void ShowTip(){
		if(m_CurrentStep==1){
			return;
		}else if(m_CurrentStep==5 || m_CurrentStep==32 || m_CurrentStep==45){
			return;
		}else if(m_CurrentStep==20){
			lab_TipLab.text = LanguageManager.GetInstance().Get(2000483);
			NGUITools.SetActive(go_Tip,true);
		}else if(m_CurrentStep==39){
			lab_TipLab.text = LanguageManager.GetInstance().Get(2000542);
			NGUITools.SetActive(go_Tip,true);
		}else if(m_CurrentStep==50){
			lab_TipLab.text = LanguageManager.GetInstance().Get(2000521);
			NGUITools.SetActive(go_Tip,true);
		}else{
			NGUITools.SetActive(go_Tip,false);
		}
	}

	/// <summary>
	/// Phases one and two switch to the prompt with the end button. Phase three only turns touch
	/// off.
	/// </summary>
	public void ShowFinishView(){
		if(m_CurrentKeyGuide==1 || m_CurrentKeyGuide==2){
			MainControll.GetInstance().HideMenu();
			TouchControler.isTouchAble=false;
			NGUITools.SetActive(go_Prompt,true);
			NGUITools.SetActive(m_GuideMask,false);
			NGUITools.SetActive(go_StartButton, false);
			NGUITools.SetActive(go_EndButton,true);
			NGUITools.SetActive(go_PassButton,false);
			lab_PromptLab.text = LanguageManager.GetInstance().Get(2000485);
			lab_Description.gameObject.SetActive(false);
           	lab_Description.enabled=false;
		}else{
			TouchControler.isTouchAble=false;
		}
	}

	/// <summary>
	/// The tip follows the mask only when gms_Mask exists, which is after Start. When showing, the
	/// tip reappears only on step 39.
	/// </summary>
	public void HideMarsk(bool isHide){
		if(isHide){
			NGUITools.SetActive(lab_Description.gameObject, false);
			if(gms_Mask!=null){
				gms_Mask.Hide();
				NGUITools.SetActive(go_Tip,false);
			}
		}else{
			
			NGUITools.SetActive(lab_Description.gameObject, true);
			if(gms_Mask!=null){
				gms_Mask.Show();
				if(m_CurrentStep==39){
					NGUITools.SetActive(go_Tip,true);
				}
			}
		}
	}

	/// <summary>
	/// A returning user (isteached above 0) gets the start and pass buttons. A new user gets the
	/// camera zoom and rotation intro instead. Both cases switch the guide on in phase one.
	/// </summary>
	public void Init(){
		if(CommonData.User.isteached>0){
			NGUITools.SetActive(go_StartButton,true);
			NGUITools.SetActive(go_PassButton,true);
			NGUITools.SetActive(m_GuideMask,false);
			NGUITools.SetActive(hgc_HandGuide.gameObject, false);
			NGUITools.SetActive(go_Tip,false);
			NGUITools.SetActive(go_EndButton,false);
		}else{
			NGUITools.SetActive(go_StartButton,false);
			NGUITools.SetActive(go_PassButton,false);
			MoveCarema.GetInstance().ZoomInAndRotation();
			NGUITools.SetActive(m_GuideMask,false);
			NGUITools.SetActive(hgc_HandGuide.gameObject, false);
			NGUITools.SetActive(go_Tip,false);
			NGUITools.SetActive(go_EndButton,false);
			m_IsRotationCamera = true;
		}
		b_isGuide = true;
		m_CurrentKeyGuide = 1;
	}

	/// <summary>
	/// Hides the guide and gives touch and the menu back to the player.
	/// </summary>
	public void CloseGuide(){
		b_isGuide = false;
		NGUITools.SetActive(base.gameObject,false);
		TouchControler.isTouchAble =true;
		MainControll.GetInstance().ShowMenu();
	}

	/// <summary>
	/// Enters phase two at step 39 with checkpoint 11. The pair (11, 39) matches no rule in
	/// UpdateServerStep, so nothing is sent. HideMarsk(false) runs after NextStep to force the mask
	/// visible whatever SpecialStep did.
	/// </summary>
	public void StartKeyStepTwo(){
		NGUITools.SetActive(base.gameObject, true);
		m_CurrentStep=n_StartKeyStepTwo;
		m_KeyStep=11;
		m_IsJustBegine=true;
		TouchControler.isTouchAble=false;
		b_isGuide = true;
		m_CurrentKeyGuide = 2;
		MainControll.GetInstance().ShowMenu();
		NGUITools.SetActive(go_Prompt,false);
		NGUITools.SetActive(m_GuideMask,true);
		NGUITools.SetActive(go_Tip,false);
		lab_Description.gameObject.SetActive(true);
      	lab_Description.enabled=true;
		NextStep();

		HideMarsk(false);
	}

	/// <summary>
	/// Unlike phase two, this shows the prompt and waits. Step 42 is rendered only after the start
	/// button calls NextStep.
	/// </summary>
	public void StartKeyStepThree(){
		NGUITools.SetActive(base.gameObject, true);
		NGUITools.SetActive(go_Prompt,true);
		NGUITools.SetActive(m_GuideMask,false);
		NGUITools.SetActive(go_StartButton, true);
		NGUITools.SetActive(go_PassButton, true);
		NGUITools.SetActive(go_EndButton,false);
		NGUITools.SetActive(go_Tip,false);
		NGUITools.SetActive(hgc_HandGuide.gameObject,false);
		lab_PromptLab.text = LanguageManager.GetInstance().Get(2000518);
		
		m_CurrentStep=n_StartKeyStepThree;
		m_KeyStep=12;
		m_CurrentKeyGuide=3;
		m_IsJustBegine=true;
		TouchControler.isTouchAble=false;
		b_isGuide = true;
		MainControll.GetInstance().HideMenu();

		lab_Description.enabled=true;
		lab_Description.gameObject.SetActive(false);


		HideMarsk(false);
	}

	/// <summary>
	/// Turning b_isGuide off stops clicks from advancing; the end button handles the exit.
	/// </summary>
	private void ShowEndTip(string content){
		NGUITools.SetActive (m_GuideMask, false);
		NGUITools.SetActive (go_StartButton, false);
		NGUITools.SetActive (go_PassButton, false);
		NGUITools.SetActive (go_Tip, false);
		TouchControler.isTouchAble =false;
		MainControll.GetInstance().HideMenu();
		b_isGuide = false;
		lab_PromptLab.text = content;
		NGUITools.SetActive (go_Prompt, true);
		NGUITools.SetActive (go_EndButton, true);
		gms_Mask.Hide ();
	}


	public void ShowWordOne(){
		lab_PromptLab.text = LanguageManager.GetInstance().Get(2000540);
	}

	/// <summary>
	/// Along with its text, this also brings back the start and pass buttons.
	/// </summary>
	public void ShowWordTwo(){

		lab_PromptLab.text = LanguageManager.GetInstance().Get(2000541);
		
		NGUITools.SetActive(go_StartButton, true);
		NGUITools.SetActive(go_PassButton, true);
	}
}
