/*
 * Runs the battle screen's UI: choosing the hero and formation before battle, the in-battle HUD
 * with hero and castle HP, pooled floating damage numbers, speed and skip controls, and the
 * dialogue shown before a fight. LGAwake must run first. It stores the singleton, records where
 * the right menu rests, builds a pool of 100 damage labels and wires the ten buttons to their
 * handlers. ResetAll prepares the screen for a new battle. SwitchToBattleing, BackToBattleBefore,
 * SetBattlingType and BattleEnd then move the panels between the pre-battle and battling layouts.
 * Most handlers read and write battle state through BattleGameController's arrayController, whose
 * BattleData.HeroBaseInfos supplies hero details by id.
 */
using System.Collections.Generic;


using UnityEngine;

using System;
using System.Collections.Generic;

public class BattleUI : LGClass {
	/// <summary>
	/// Called by TalkEnd once the dialogue timer runs out; ResetAll sets it to null so a handler
	/// left from an earlier battle does not fire.
	/// </summary>
	public TalkEndDelegate OnTalkEnd;
	public Transform TalkParent;
	
	public GameObject m_hero;
	
	
	public GameObject btnHeroSelect;
	private HeroSelectViewScript m_heroSelectView;
	
	public GameObject RightMenu;
	public GameObject TopMenu;
	
	public UISlider m_leftHpSlider;
	public UISlider m_rightHpSlider;
	public UILabel m_lblLefhtHp;
	public UILabel m_lblRightHp;
	
	public GameObject go_RightUserInfo;
	
	public UISprite m_sprLeftIcon;
	public UISprite m_sprRightIcon;
	public UILabel m_lblLefhtName;
	public UILabel m_lblRightName;
	public UILabel m_lblLefhtLv;
	public UILabel m_lblRightLv;
	
	public GameObject harmLabelObj;
	
	public GameObject m_BtnConfig;
	public GameObject m_BtnCancel;
	public GameObject m_BtnArm;//切换阵型
	public GameObject m_BtnClear;//清除布阵
	public GameObject m_BtnSave;//存储布阵
	public GameObject m_BtnHide;//隐藏菜单
	/// <summary>
	/// Formation cycle state: SetDefaltArmIcon sets next to 0 and current to -1, and each
	/// OnClickArm applies next as current and then advances next through 0..2.
	/// </summary>
	private int m_nextIndex = -1;
	private int m_currentIndex;
	public UISlicedSprite armSliced;
	
	public GameObject m_numObj;//Prefeb Nguid 兵缓存数量
	private int m_earchStroageNum = 6;//每个格子多宽
	private int m_armyWidth = 90;//多宽每个图标
	/// <summary>
	/// True while the right menu is slid in; OnClickHide uses it to choose between HideMenu and
	/// ShowMenu.
	/// </summary>
	private bool m_beRightShow = true;
	
	public GameObject m_selectFrame;
	
	public GameObject m_battlebeforeUI;
	public GameObject m_battlingUI;
	public GameObject m_btns;
	
	public GameObject m_btnSpeed;
	public GameObject m_btnSkip;
	public UISprite m_sprSkip;
	public GameObject m_btnReplay;
	
	public UISprite m_leftHeroIcon;
	public UISprite m_rightHeroIcon;
	public UISprite m_leftSkillIcon;
	public UISprite m_rightSkillIcon;
	
	public BattleHeroInfo m_leftheroInfo;
	public BattleHeroInfo m_rightheroInfo;
	public GameObject m_guid;
	
	/// <summary>
	/// Cycles 0, 1, 2; SetSpeedIndex maps it to a game speed and an icon slot.
	/// </summary>
	int m_currentSpeedIndex;
	UISprite m_speedIcon;
	/// <summary>
	/// Fixed pool filled in LGAwake; damage numbers are taken from it, never created per hit.
	/// </summary>
	private List<HarmLabel> m_listLabels;
	
	private Color m_addColor;
	private Color m_decreaseColor;
	private Color m_criticalColor;
	
	/// <summary>
	/// Slot-ordered labels for soldier stock counts; m_numLabel maps a soldier id to one of these
	/// labels so SetSoldierNum can update it by id.
	/// </summary>
	List<UILabel> m_numLabelNum = new List<UILabel>();
	Dictionary<int, UILabel> m_numLabel = new Dictionary<int, UILabel>();
	
	/// <summary>
	/// ResetAll reads this to decide whether the right player's info shows, and which sprite the
	/// skip button uses.
	/// </summary>
	WarType m_type = WarType.WattyType_Init;
	/// <summary>
	/// Captured once in LGAwake; Reset and ResetAll move the right menu back here.
	/// </summary>
	private Vector3 m_menuPosition;
	
	/// <summary>
	/// Set in LGAwake and cleared in OnDestroy, so GetInstance returns null before the UI wakes or
	/// after it is destroyed.
	/// </summary>
	private static BattleUI m_instance;

	//布阵相关
	public UISprite m_LeftheroPic;
	public UILabel m_LefHeroName;
	public UILabel m_LefLevel;
	public GameObject go_saveTroop;

	public BattleBeforeTalk beforTalk;
	
	public static BattleUI GetInstance(){
		return m_instance;
	}
	
	public WarType Type{
		get{
			return m_type;
		}
		set{
			m_type = value;
		}
	}

	/// <summary>
	/// Stops the animation on every pooled label, including ones that are not currently showing.
	/// </summary>
	public void RemoveAllHarmLabel(){
		foreach(HarmLabel harmlable in m_listLabels){
			harmlable.StopAnimation();
		}
	}

	public override void LGAwake () {
		m_instance = this;
		m_menuPosition = RightMenu.transform.localPosition;
		// Scales 0–255 channel values to about 0–1, e.g. 98 * 0.004 = 0.392 for the red channel of
		// the heal colour.
		float rgMul = 0.004f;
		m_listLabels = new List<HarmLabel>();
		m_addColor = new Color(98 * rgMul, 253 * rgMul, 4 * rgMul);
		m_decreaseColor = new Color(255 * rgMul, 218 * rgMul, 0 * rgMul);
		m_criticalColor = new Color(255 * rgMul, 0 * rgMul, 3 * rgMul);
		//初始化100个伤害数字
		GameObject parentObj = harmLabelObj.transform.parent.gameObject;
		// Clones the hidden template 100 times under its own parent, copying its scale so the
		// clones match it. Each starts with bUsed false so GetUnUsedLabel can hand it out.
		for(int i = 0;i<100;i++){
			GameObject go = NGUITools.AddChild(parentObj,harmLabelObj);
			go.transform.localScale = harmLabelObj.transform.localScale;
			HarmLabel label = go.GetComponent<HarmLabel>();
			label.bUsed = false;
			m_listLabels.Add(label);
		}

		UIEventListener.Get(btnHeroSelect).onClick = OnClickHeroSelect;
		UIEventListener.Get(m_BtnConfig).onClick = OnClickConfig;
		UIEventListener.Get(m_BtnCancel).onClick = OnClickCancel;
		UIEventListener.Get(m_BtnArm).onClick = OnClickArm;
		UIEventListener.Get(m_BtnClear).onClick = OnClickClear;
		UIEventListener.Get(m_BtnSave).onClick = OnClickSave;
		UIEventListener.Get(m_BtnHide).onClick = OnClickHide;
		UIEventListener.Get(m_btnSpeed).onClick = OnClickSpeed;
		UIEventListener.Get(m_btnSkip).onClick = OnClickSkip;
		UIEventListener.Get(m_btnReplay).onClick = OnClickReplay;
		// May be null; SetSpeedIndex and ResetAll only change the icon and speed when it exists.
		m_speedIcon = m_btnSpeed.GetComponent<UISprite>();
		NGUITools.SetActive(m_guid,false);
		NGUITools.SetActive(go_saveTroop,false);
		NGUITools.SetActive(m_numObj,false);
	}
	
	public delegate void TalkEndDelegate();
	
	void OnDestroy(){
		m_instance = null;
	}
	
	private void Start(){

	}
	
	/// <summary>
	/// Callback from the hero select view: refreshes the left panels, then has arrayController swap
	/// in the chosen hero by SoliderId.
	/// </summary>
	public void OnSelectHero(SoldierInfo hero){
		ReSetLeftHeroInfo(hero);
		BattleGameController.GetInstance().arrayController.ChangeHero(hero.SoliderId);
	}

	public void SelectHeroWithPicId(int picId,int heropbjId){
	}
	
	/// <summary>
	/// Fills both the formation panel and the left battle hero panel, and resets HP to full (slider
	/// 1, current and total both equal to hero.Hp).
	/// </summary>
	private void ReSetLeftHeroInfo(SoldierInfo hero){
		m_LeftheroPic.spriteName = IconHelper.GetHeroPic(hero.PicId);
		m_LefLevel.text = hero.Level.ToString();
		m_LefHeroName.text = hero.SoliderName;

		m_leftheroInfo.sp_heroIcon.spriteName = IconHelper.GetHeroPic(hero.PicId);
		m_leftheroInfo.slider_heroHp.sliderValue = 1;
		m_leftheroInfo.lbl_heroName.text = hero.SoliderName;
		m_leftheroInfo.lbl_level.text = hero.Level.ToString();
		m_leftheroInfo.totalHp = hero.Hp;
		m_leftheroInfo.currentHp = hero.Hp;
	}

	private void ReSetRigthHeroInfo(SoldierInfo hero){
		m_rightheroInfo.sp_heroIcon.spriteName = IconHelper.GetHeroPic(hero.PicId);
		m_rightheroInfo.slider_heroHp.sliderValue = 1;
		m_rightheroInfo.lbl_heroName.text = hero.SoliderName;
		m_rightheroInfo.lbl_level.text = hero.Level.ToString();
		m_rightheroInfo.totalHp = hero.Hp;
		m_rightheroInfo.currentHp = hero.Hp;
	}
	
	public void OnAddHeroHarm(int harm,bool beLeft){
		if(beLeft){
			m_leftheroInfo.AddHArm(harm);
		}else{
			m_rightheroInfo.AddHArm(harm);
		}
	}

	/// <summary>
	/// Falls back to the first standby hero when no hero is set. For example, Heroid 0 and standby
	/// [12, 7] shows hero 12. The chosen id must exist in HeroBaseInfos.
	/// </summary>
	private void ResetHeroPic(){
		int herosId = BattleGameController.GetInstance().arrayController.BattleData.Heroid;
		if(herosId <= 0){
			herosId = BattleGameController.GetInstance().arrayController.BattleData.HeroStandby[0];
		}
		ReSetLeftHeroInfo(BattleGameController.GetInstance().arrayController.BattleData.HeroBaseInfos[herosId]);
	}
	
	/// <summary>
	/// Lists the standby heroes that have base info, skipping ids with none, and sorts them. It
	/// creates the select view once, reuses it on later clicks, and returns without showing
	/// anything if the prefab lacks the view script.
	/// </summary>
	private void OnClickHeroSelect(GameObject go){
		List<SoldierInfo> list = new List<SoldierInfo>();
		//布阵的时候使用的是standby
		foreach(int id in BattleGameController.GetInstance().arrayController.BattleData.HeroStandby){
			if(BattleGameController.GetInstance().arrayController.BattleData.HeroBaseInfos.ContainsKey(id)){
				SoldierInfo info = BattleGameController.GetInstance().arrayController.BattleData.HeroBaseInfos[id];
				list.Add(info);
			}
		}
		list.Sort(HeroCompare);
		Debug.Log("m_heroSelectView.Show(true);");
		if(m_heroSelectView == null){
			GameObject obj = ResourcesManager.GetWindowObject(WindowType.WindowType_HeroSelectView);
			obj.transform.parent = this.gameObject.transform;
			obj.transform.localPosition = new Vector3(0,20,-60);
			obj.transform.localScale = new Vector3(1,1,1);
			m_heroSelectView = obj.GetComponent<HeroSelectViewScript>();
			if(m_heroSelectView == null)
				return;
			m_heroSelectView.OnSelectHero = OnSelectHero;
		}
		m_heroSelectView.Init(list);
		// Highlights the current hero, using the same first-standby fallback as ResetHeroPic.
		int currentheroid = BattleGameController.GetInstance().arrayController.BattleData.Heroid;
		if(currentheroid<=0){
			currentheroid = BattleGameController.GetInstance().arrayController.BattleData.HeroStandby[0];
		}
		m_heroSelectView.SetHeroSelect(currentheroid);
		m_heroSelectView.Show(true);
		
	}
	
	/// <summary>
	/// Sorts by HeroStar descending, then by Level descending. For example, star 5 level 10, then
	/// star 5 level 8, then star 4 level 30.
	/// </summary>
	private int HeroCompare(SoldierInfo info1,SoldierInfo info2){
		if(info1.HeroStar > info2.HeroStar){
			return -1;
		}else if(info1.HeroStar == info2.HeroStar){
			if(info1.Level > info2.Level){
				return -1;
			}else if(info1.Level == info2.Level){
				return 0;
			}else
				return 1;
		}else{
			return 1;
		}
		
	}
	
	//配置按钮
	private void OnClickConfig(GameObject go){
		Debug.Log("OnClickConfig");
		// Battle cannot start until a left hero is placed; otherwise a localized message is queued
		// and nothing else happens.
		if(!BattleGameController.GetInstance().arrayController.BeLefyHeroOn){
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000054));
			return;
		}
		if(BeginnersGuideController.GetInstance () != null && BeginnersGuideController.GetInstance ().b_isGuide) {
			NGUITools.SetActive(m_guid, false);
		}
		// Refreshes the HUD before BattleStart so both hero panels begin at full HP.
		ResetAllHeroInfos();
		//开始战斗
		BattleGameController.GetInstance().BattleStart();
	}

	/// <summary>
	/// Shows the right panel only when RightHeroId is not -1, and the left HP slider only when a
	/// left hero is placed. Left HP is restored to its stored total without reloading hero data.
	/// </summary>
	public void ResetAllHeroInfos(){
		int rightHeroId = BattleGameController.GetInstance().arrayController.RightHeroId;
		if(rightHeroId != -1){
			NGUITools.SetActive(m_rightheroInfo.gameObject,true);
			ReSetRigthHeroInfo(BattleGameController.GetInstance().arrayController.BattleData.HeroBaseInfos[rightHeroId]);
		}else{
			NGUITools.SetActive(m_rightheroInfo.gameObject,false);
		}
		if(BattleGameController.GetInstance().arrayController.BeLefyHeroOn){
			NGUITools.SetActive(m_leftheroInfo.slider_heroHp.gameObject,true);
		}else{
			NGUITools.SetActive(m_leftheroInfo.slider_heroHp.gameObject,false);
		}
		m_leftheroInfo.slider_heroHp.sliderValue = 1;
		m_leftheroInfo.currentHp = m_leftheroInfo.totalHp;
	}
	
	//英雄取消按钮
	private void OnClickCancel(GameObject go){//战斗中途英雄退出按钮
		// These war types ask for confirmation with a type-specific message before OnConfigQuite
		// runs; any other type quits at once.
		if(Type == WarType.WATTYPE_FUBEN){//fuben
			ConfigWindow.Show(string.Empty,LanguageManager.GetInstance().Get(3000026),OnConfigQuite);
		}else if(Type == WarType.WATTYPE_MINE){//矿洞
			ConfigWindow.Show(string.Empty,LanguageManager.GetInstance().Get(3000026),OnConfigQuite);
		}else if(Type == WarType.WATTYPE_LUEDUO){//掠夺
			ConfigWindow.Show(string.Empty,LanguageManager.GetInstance().Get(3000027),OnConfigQuite);
		}else if(Type == WarType.WATTYPE_JINGJICHANG){//竞技场
			ConfigWindow.Show(string.Empty,LanguageManager.GetInstance().Get(3000028),OnConfigQuite);
		}else if(Type == WarType.WATTYPE_SLAVE){//奴隶战
			ConfigWindow.Show(string.Empty,LanguageManager.GetInstance().Get(3000027),OnConfigQuite);
		}else{
			OnConfigQuite(true);
		}
	}
	
	/// <summary>
	/// Acts only when the player confirms: hides the guide marker, then ends the battle.
	/// </summary>
	private void OnConfigQuite(bool bquite){
		if(bquite){
			if(BeginnersGuideController.GetInstance () != null && BeginnersGuideController.GetInstance ().b_isGuide) {
				NGUITools.SetActive(m_guid, false);
			}
			BattleGameController.GetInstance().BattleEnd();
		}
	}
	
	//设置阵型进度信号
	private void SetDefaltArmIcon(){
		// Next click applies formation 0 and shows the sprite numbered 1.
		m_nextIndex = 0;
		m_currentIndex = -1;
		armSliced.spriteName = "zhandou zhenxing1";
	}
	
	//切换阵型按钮
	private void OnClickArm(GameObject go){
		// The trace after a reset: click 1 gives current 0, next 1 and sprite 2; click 2 gives
		// current 1, next 2 and sprite 3; click 3 gives current 2, next wraps to 0 and sprite 1.
		// The saved array applied is always current.
		m_currentIndex = m_nextIndex;
		m_nextIndex++;
		if(m_nextIndex < 3){
			armSliced.spriteName = "zhandou zhenxing" + (m_nextIndex+1);
		}else{
			m_nextIndex = 0;
			armSliced.spriteName = "zhandou zhenxing1";
		}
		BattleGameController.GetInstance().SetSavedBattleArray(m_currentIndex);
	}
	
	//撤销按钮
	private void OnClickClear(GameObject go){
		BattleGameController.GetInstance().ClearMyArray();
	}
	
	//保存按钮
	private void OnClickSave(GameObject go){
		// Only reveals the save panel; ResetAll hides it again.
		NGUITools.SetActive(go_saveTroop,true);
	}
	
	//隐藏菜单
	private void OnClickHide(GameObject go){
		if(m_beRightShow){
			HideMenu();
		}else{
			ShowMenu();
		}
	}
	
	private void OnClickSpeed(GameObject go){
		// Advances 0→1→2→0 and applies the new index.
		m_currentSpeedIndex++;
		if(m_currentSpeedIndex == 3){
			m_currentSpeedIndex = 0;
		}
		SetSpeedIndex(m_currentSpeedIndex);
	}
	
	private void SetSpeedIndex(int index){
		m_currentSpeedIndex = index;
		float speed = 1;
		int num = 0;
		// Index 0 is 1x speed with icon slot 1, index 1 is 2x with slot 2, and index 2 is 3x with
		// slot 0. Any other index keeps 1x and slot 0.
		switch (index) {
		case 0:
			speed = 1f;
			num = 1;
			break;
		case 1:
			speed = 2f;
			num = 2;
			break;
		case 2:
			speed = 3f;
			num = 0;
			break;
		}
		if(m_speedIcon != null){
			m_speedIcon.spriteName = GameBaseConfig.battle_SpeedIcon[num];
			BattleGameController.GetInstance().GameSpeed = speed;
		}
	}
	
	//跳过战斗
	private void OnClickSkip(GameObject go){
		// In a replay the battle simply ends. Otherwise skipping needs vipLev above 0, and stops
		// the soldiers and shows the win window directly; without it a message is queued.
		if(Type == WarType.WATTYPE_Replay){
			BattleGameController.GetInstance().BattleEnd();
		}else if(CommonData.User.vipLev >0){
			BattleGameController.GetInstance().StopAllsoldiers();
			BattleGameController.GetInstance().ShowWinWindow();
		}else{
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000048));
		}
	}
	
	private void ConfigWindowSeletDelegate(bool bselect){
	}
	//重播
	private void OnClickReplay(GameObject go){
		BattleGameController.GetInstance().ReplayAgain();
	}
	
	/// <summary>
	/// Restores only the menu position; m_beRightShow is left as it was.
	/// </summary>
	public void Reset(){
		//menu default
		RightMenu.transform.localPosition = m_menuPosition;
	}
	
	public void HideMenu(){
		// Slides the menu 100 units right over 0.5s and turns the toggle button to 90°; ShowMenu
		// reverses this to the origin and 270°.
		TweenPosition.Begin(RightMenu,0.5f,new Vector3(100,0,0));
		TweenRotation.Begin(m_BtnHide,0.5f,Quaternion.Euler(0,0,90));
		m_beRightShow = false;
	}
	
	public void ShowMenu(){
		TweenPosition.Begin(RightMenu,0.5f,Vector3.zero);
		TweenRotation.Begin(m_BtnHide,0.5f,Quaternion.Euler(0,0,270));
		m_beRightShow = true;
	}
	
	public void SetSpeedsBtnsBottom(){
		m_btns.transform.localPosition = new Vector3(-400,-100,0);
	}
	
	private void SetSpeedsBtnsNormal(){
		m_btns.transform.localPosition = new Vector3(-400,25,0);
	}
	
	/// <summary>
	/// Snaps the buttons to y = -100, then tweens them up to their normal y = 25.
	/// </summary>
	private void TweenSpeedsBtns(){
		SetSpeedsBtnsBottom();
		TweenPosition.Begin(m_btns,0.5f,new Vector3(-400,25,0));
	}
	
	public void SwitchToBattleing(){
		// Resets to 1x, hides the menu, and moves the toggle button off the screen as well. The
		// pre-battle panel drops to y = -200, the battling panel rises to 0, and the top menu
		// moves up to 400.
		SetSpeedIndex(0);
		HideMenu();
		//no HideMenu Btn Too
		TweenPosition.Begin(m_BtnHide,0.5f,new Vector3(120,0,0));
		NGUITools.SetActive(m_battlebeforeUI,true);
		NGUITools.SetActive(m_battlingUI,true);
		TweenPosition.Begin(m_battlebeforeUI,0.8f,new Vector3(0,-200,0));
		TweenPosition.Begin(m_battlingUI,0.8f,new Vector3(0,0,0));
		TweenPosition.Begin(TopMenu,0.8f,new Vector3(0,400,0));
		
	}
	
	//取消所有的Tween回调
	public void CancelAllTweenInvoke(){
		// Cancels every pending Invoke on this component, including the TalkEnd scheduled by
		// ShowHeroTalk.
		this.CancelInvoke();
	}
	
	public void BattleEnd(){
		NGUITools.SetActive(m_battlebeforeUI,false);
		NGUITools.SetActive(m_battlingUI,false);
	}
	
	public void BackToBattleBefore(){
		// Cancels any pending TalkEnd before restoring the layout, so it cannot fire afterwards.
		// Positions are the reverse of SwitchToBattleing.
		CancelAllTweenInvoke ();
		TweenPosition.Begin(m_BtnHide,0.5f,new Vector3(0,0,0));
		NGUITools.SetActive(m_battlebeforeUI,true);
		NGUITools.SetActive(m_battlingUI,true);
		TweenPosition.Begin(m_battlebeforeUI,0.8f,new Vector3(0,0,0));
		TweenPosition.Begin(m_battlingUI,0.8f,new Vector3(0,-200,0));
		TweenPosition.Begin(TopMenu,0.8f,new Vector3(0,250,0));
	}
	
	public void SetTouchEnable(bool beEnable){
	}
	
	//show battle talk
	public void ShowTalk(int leftHeroId,int rightHeroId,string leftWord,string rightWord,bool beLeftFirst){
		// Resolves both heroes' picture and name from HeroBaseInfos, so both ids must be present
		// there.
		SetTouchEnable(false);
		NGUITools.SetActive(beforTalk.gameObject,true);
		
		SoldierInfo rightinfo = BattleGameController.GetInstance().arrayController.BattleData.HeroBaseInfos[rightHeroId];
		SoldierInfo leftinfo = BattleGameController.GetInstance().arrayController.BattleData.HeroBaseInfos[leftHeroId];
		ShowHeroTalk(leftinfo.PicId,leftinfo.SoliderName,leftWord,rightinfo.PicId,rightinfo.SoliderName,rightWord,beLeftFirst);
	}
	
	public void ShowTalk(string leftWord,string rightWord,bool beLeftFirst){

		// Uses the player's current hero on the left and the opponent's hero on the right.
		int rightHeroId = BattleGameController.GetInstance().arrayController.RightHeroId;
		int currentPlayerHeroId = BattleGameController.GetInstance().arrayController.CurrentHeroId;
		ShowTalk(currentPlayerHeroId,rightHeroId,leftWord,rightWord,beLeftFirst);
	}
	
	public void ShowHeroTalk(int heroIcon,string heroName,string heroTalk,int heroIcon2,string heroName2,string heroTalk2,bool beLeftFirst){
		// Hides every battle panel while the dialogue plays. TalkEnd runs 2 × 3s = 6s later,
		// unless CancelAllTweenInvoke cancels it.
		NGUITools.SetActive(m_battlebeforeUI,false);
		NGUITools.SetActive(m_battlingUI,false);
		NGUITools.SetActive(TopMenu,false);
		NGUITools.SetActive(RightMenu,false);
		NGUITools.SetActive(m_BtnHide,false);
		float animTime = 3.0f;
		beforTalk.ShowTalkInfo(heroIcon,heroName,heroTalk,heroIcon2,heroName2,heroTalk2,beLeftFirst,animTime);
		this.Invoke("TalkEnd",animTime*2f);
	}
	
	/// <summary>
	/// Hides only the dialogue. Restoring the panels is left to TalkEndFBShow or
	/// TalkEndCartoonShow, depending on the flow.
	/// </summary>
	private void TalkEnd(){
		SetTouchEnable(true);
		NGUITools.SetActive(beforTalk.gameObject,false);
		if(OnTalkEnd != null){
			OnTalkEnd();
		}
	}
	
	public void TalkEndFBShow(){
		NGUITools.SetActive(m_battlebeforeUI,true);
		NGUITools.SetActive(TopMenu,true);
		NGUITools.SetActive(RightMenu,true);
		NGUITools.SetActive(m_BtnHide,true);
	}
	
	/// <summary>
	/// Starts play through arrayController, shows the battling HUD and parks the speed buttons at
	/// the bottom.
	/// </summary>
	public void TalkEndCartoonShow(){
		NGUITools.SetActive(beforTalk.gameObject,false);
		BattleGameController.GetInstance().arrayController.StartPlayGame();
		NGUITools.SetActive(m_battlingUI,true);
		SetSpeedsBtnsBottom();
	}

	
	public void SetCurrentArmIndex(int index){
	}
	
	public void AddHarm(Vector3 vec,int num,bool baoji){
		// If all 100 pooled labels are busy, the number is logged and dropped.
		HarmLabel harmLabel = GetUnUsedLabel();
		if(harmLabel == null){
			Debug.LogError("no fin HarmLabel");
			return;
		}
		// A positive value shows "+n" in the heal colour and zero shows "miss". A negative value
		// already carries its minus sign and shows in the critical colour when baoji is set,
		// otherwise in the damage colour.
		if(num > 0){
			string txt = "+" + num.ToString();
			harmLabel.SetTextWithcolor(txt,m_addColor);
		}else if(num == 0){
			harmLabel.SetTextWithcolor("miss", m_decreaseColor);
		}else{
			string txt = num.ToString();
			if(baoji){
				harmLabel.SetTextWithcolor(txt, m_criticalColor);
			}else{
				harmLabel.SetTextWithcolor(txt, m_decreaseColor);
			}
			
		}
		// The label animates from the hit point to 30 units above it.
		harmLabel.StartAnimation(vec,vec + m_moveVec);
	}
	
	private Vector3 m_moveVec = new Vector3(0,30,0);
	
	private HarmLabel GetUnUsedLabel(){
		//返回找到的第一个匹配元素；否则，返回该类型的默认值。
		return m_listLabels.Find((label)=>{return !label.bUsed;});
	}
	
	//add solidier num in top 
	public void AddStrogaeNum(int index,int soldierId,int num,GameObject go){
		//try to get label
		if(index > m_numLabelNum.Count-1){
			UILabel label = go.GetComponentInChildren<UILabel>();
			label.text = num.ToString();
			m_numLabelNum.Add(label);
			m_numLabel[soldierId] = label;
		}else{
			m_numLabel[soldierId] = m_numLabelNum[index];
			m_numLabel[soldierId].text = num.ToString();
		}
	}
	
	public void SetSoldierNum(int soldierId,int num){
		// Ids that were never registered through AddStrogaeNum are ignored.
		if(m_numLabel.ContainsKey(soldierId)){
			m_numLabel[soldierId].text = num.ToString();
		}
	}
	
	public void ShowSelected(int index){
	}
	
	public void HideSelected(){
	}
	
	public void ResetTopMenu(bool beshow){
		if(beshow){
		}
	}
	
	//战斗前本方的英雄与阵型选择
	public void ResetAll(){//战斗开始前的一些英雄阵型设置
		OnTalkEnd = null;
		NGUITools.SetActive(RightMenu,true);
		RightMenu.transform.localPosition = m_menuPosition;
		NGUITools.SetActive(m_rightheroInfo.lbl_SpeakWord.gameObject,false);
		NGUITools.SetActive(m_leftheroInfo.lbl_SpeakWord.gameObject,false);
		SetSpeedsBtnsNormal();
		NGUITools.SetActive(go_saveTroop,false);

		// The right player's info is hidden for WATTYPE_LUEDUO, WattyType_Init and
		// WATTYPE_JJCHBUZHEN, and shown for every other type.
		if(m_type == WarType.WATTYPE_LUEDUO || m_type == WarType.WattyType_Init || m_type == WarType.WATTYPE_JJCHBUZHEN){
			NGUITools.SetActive(go_RightUserInfo,false);
		}else{
			NGUITools.SetActive(go_RightUserInfo,true);
		}

		if(Type == WarType.WATTYPE_Replay){
			m_sprSkip.spriteName = "dacha";
		}else{
			m_sprSkip.spriteName = "pass";
		}
		
		// The guide marker is shown only while the beginner guide is active.
		NGUITools.SetActive(m_guid,false);
		if(BeginnersGuideController.GetInstance () != null && BeginnersGuideController.GetInstance ().b_isGuide) {
			NGUITools.SetActive(m_guid,true);
		}

		// Emptied so AddStrogaeNum rebuilds its slots from index 0 in the next battle.
		m_numLabel.Clear();
		m_numLabelNum.Clear();
		if(m_heroSelectView != null)
			NGUITools.SetActive(m_heroSelectView.gameObject,false);
		NGUITools.SetActive(TopMenu,true);
		TopMenu.transform.localPosition = new Vector3(0,250,0);
		m_BtnHide.transform.localPosition = Vector3.zero;
		m_BtnHide.transform.localRotation = Quaternion.Euler(0,0,270);
		foreach(UILabel label in m_numLabelNum){
			NGUITools.SetActive(label.gameObject,false);
		}
		//menu default
		RightMenu.transform.localPosition = m_menuPosition;
		m_beRightShow = true;
		
		m_battlebeforeUI.transform.localPosition = new Vector3(0,0,0);
		m_battlingUI.transform.localPosition = new Vector3(0,-200,0);
		NGUITools.SetActive(m_battlebeforeUI,true);
		if(m_speedIcon != null){
			m_speedIcon.spriteName = GameBaseConfig.battle_SpeedIcon[0];
			m_currentSpeedIndex = 0;
		}
		// Resets the formation cycle so the next formation click applies formation 0.
		SetDefaltArmIcon();
		
		BattleData data = BattleGameController.GetInstance().arrayController.BattleData;

		m_sprLeftIcon.spriteName = "head" + UserInfo.GetHeadNameByPicId(data.LeftPlayIcon);
		m_sprRightIcon.spriteName = "head" + UserInfo.GetHeadNameByPicId(data.RightPlayIcon);
		
		m_lblLefhtName.text = data.LeftPlayName;
		m_lblRightName.text = data.RightPlayName;
		m_lblLefhtLv.text = data.LeftManorLv.ToString();
		m_lblRightLv.text = data.RightManorLv.ToString();
		
		// A replay hides the menu toggle, shows the replay button and jumps straight to the
		// battling layout.
		if(m_type != WarType.WATTYPE_Replay){
			NGUITools.SetActive(m_BtnHide,true);
			NGUITools.SetActive(m_btnReplay,false);
		}else{
			NGUITools.SetActive(m_BtnHide,false);
			NGUITools.SetActive(m_btnReplay,true);
			SetBattlingType();
		}
		
		// Runs last; it reads BattleData for the left hero, falling back to the first standby
		// hero.
		ResetHeroPic();
	}
	
	public void SetCastleHP(int current,int total,bool bLeft){
		// A total of zero or less is set to 1 so the division below works. For example, current
		// 300 and total 1200 give the label "300/1200" and slider 0.25.
		if(total<=0){
			Debug.LogWarning("Error MAx Hp Cannot < 0 ");
			total = 1;
		}
		float percent = current*1.0f/total;
		if(bLeft){
			m_lblLefhtHp.text = current + "/" + total;
			m_leftHpSlider.sliderValue = percent;
		}else{
			m_lblRightHp.text = current + "/" + total;
			m_rightHpSlider.sliderValue = percent;
		}
	}

	//设置为战斗中形态, for replay
	public void SetBattlingType(){
		// Sets the battling layout at once, without tweens: 1x speed, the menu pushed to x = 500,
		// and the top menu hidden.
		SetSpeedIndex(0);
		RightMenu.transform.localPosition = new Vector3(500,0,0);
		NGUITools.SetActive(m_battlebeforeUI,false);
		NGUITools.SetActive(m_battlingUI,true);
		
		m_battlingUI.transform.localPosition = new Vector3(0,0,0);
		
		NGUITools.SetActive(TopMenu,false);
	}
}
