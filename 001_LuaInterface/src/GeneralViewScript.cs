/*
 * Drives the hero window. Opening it resets to the property tab and asks the server for hero info.
 * The reply handler rebuilds the shared hero list in CommonData, sorts it, fills the hero list and
 * refreshes the four sub-panels. Tab clicks choose which one of the property, equipment and skill
 * panels is active, and a click on a hero head pushes that hero into every panel. HeroInfo turns
 * one server dictionary into a hero record with points, skills, equipment and generic skills, and
 * serves both the full list and single-hero updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralViewScript : DNWindow {
	public GameObject go_CloseButton;

	public GeneralPropertyScript gps_PropertyView;
	public GeneralEquipmentScript ges_EquipmentView;
	public GeneralSkillScript gss_SkillView;
	public GeneralShowScript gss_GeneralShow;

	public GeneralListController glc_HeroList;

	public GeneralTrainScript gts_TrainView;
	public GameObject go_TrainViewParent;

	public TapButtonsController pms_Menu;

	/// <summary>
	/// The training panel is built from gts_TrainView on the first ShowTrainView call and reused
	/// after that. It stays null until then, which is why Show checks it before hiding it.
	/// </summary>
	private GeneralTrainScript m_TrainView;



	private static GeneralViewScript instance;

	/// <summary>
	/// Looks up a GeneralViewScript in the loaded scene and caches it on first use. If none exists
	/// it logs an error and returns null, and the search runs again on the next call.
	/// </summary>
	public static GeneralViewScript GetInstance()
	{
		if (instance == null) {
			instance = GameObject.FindObjectOfType(typeof(GeneralViewScript)) as GeneralViewScript;
			if (instance == null) {
				Debug.LogError("can not find GeneralViewScript");
			}
		}
		return instance;
	}

	/// <summary>
	/// Server replies for OP_HERO_INFO go to DealHeroInfoPackage, tab clicks go to SwitchView, and
	/// hero-head clicks go to UpdateAllData. The onClick and HeadButtonOnClick assignments replace
	/// any earlier handler, while the tab event is added with +=.
	/// </summary>
	void Start () {
		Bind(OpManager.OP_HERO_INFO, DealHeroInfoPackage);
		
		UIEventListener.Get(go_CloseButton).onClick = CloseButtonOnClickHandler;

		pms_Menu.TapButtonsOnClick += SwitchView;

		glc_HeroList.HeadButtonOnClick = UpdateAllData;
	}

	/// <summary>
	/// Closes the equipment and skill panels before hiding the window; Show(false) then clears the
	/// current hero and restores the panel transform.
	/// </summary>
	private void CloseButtonOnClickHandler(GameObject target) {

		ges_EquipmentView.Close ();

		gss_SkillView.Close ();

		Show(false);
	}
	
	public override void Show (bool bShow)
	{
		base.Show (bShow);

		// Each opening starts on tab 0 and requests hero data again, so the list follows the
		// server state every time the window is shown.
		if (bShow) {
			//0 表示通常界面 1表示装备界面 2表示技能界面
			NGUITools.SetActive (gps_PropertyView.gameObject, true);
			NGUITools.SetActive (ges_EquipmentView.gameObject, false);
			NGUITools.SetActive (gss_SkillView.gameObject, false);
			pms_Menu.TapButtonByIndex (0);

			SendGetHeroInfoMessage ();

			// The training panel is only hidden here, not destroyed, so ShowTrainView can reuse
			// it.
			if(m_TrainView != null)
			{
				NGUITools.SetActive(m_TrainView.gameObject, false);
			}
			// While the beginner guide runs, its overlay is re-parented under the train view
			// parent; the else branch undoes this on close.
			if(BeginnersGuideController.GetInstance()!=null && BeginnersGuideController.GetInstance().b_isGuide)
			{
				ResourcesManager.currentMainPanelTransform = go_TrainViewParent.transform;
				BeginnersGuideController.GetInstance().ResetParent(true);
			}
		}
		else {
			// Clearing the selected hero keeps the next opening from starting with a stale
			// selection.
			glc_HeroList.hi_CurrentHero = null;

			ResourcesManager.currentMainPanelTransform = ResourcesManager.MainScenePanelTransform;

			if(BeginnersGuideController.GetInstance()!=null && BeginnersGuideController.GetInstance().b_isGuide)
			{
				BeginnersGuideController.GetInstance().ResetParent(false);
			}
		}
	}

	/// <summary>
	/// Activates one of the three panels for tab index 0, 1 or 2; any other index changes nothing.
	/// The equipment and skill panels are re-initialised each time they are switched to, the
	/// property panel is not.
	/// </summary>
	private void SwitchView(int index) {
		if (index == 0) {
			NGUITools.SetActive (gps_PropertyView.gameObject, true);
			NGUITools.SetActive (ges_EquipmentView.gameObject, false);
			NGUITools.SetActive (gss_SkillView.gameObject, false);

		}
		else if(index == 1){
			NGUITools.SetActive (gps_PropertyView.gameObject, false);
			NGUITools.SetActive (ges_EquipmentView.gameObject, true);
			NGUITools.SetActive (gss_SkillView.gameObject, false);

			ges_EquipmentView.init();
		}
		else if(index == 2){
			NGUITools.SetActive (gps_PropertyView.gameObject, false);
			NGUITools.SetActive (ges_EquipmentView.gameObject, false);
			NGUITools.SetActive (gss_SkillView.gameObject, true);

			gss_SkillView.init();
		}
	}

	/// <summary>
	/// Acts only when msg["ret"] is 0. Op 501 rebuilds CommonData.Heros from the "heros" list. Op
	/// 502 carries one hero and replaces the first entry with the same id, keeping its position; if
	/// no id matches, nothing is added.
	/// </summary>
	private void DealHeroInfoPackage(int receiveOP, Dictionary<string, object> msg) {
		// The waiting overlay is closed before the result check, so it also disappears on a
		// non-zero ret.
		WaitingView.Close ();
		if ((int)msg ["ret"] == 0) {
			if (receiveOP == 501) {
				// The list is replaced before the "heros" check, so a reply without heroes leaves
				// CommonData.Heros empty instead of holding the previous heroes.
				CommonData.Heros = new System.Collections.Generic.List<HeroInfo> ();
				CommonData.heroNumLimit = GetSafeIntValue (msg, "heronumlimit");

				// A missing "heros" key shows a localized message and closes the window. A value
				// that is present but is not a list returns without building the UI.
				if(!msg.ContainsKey("heros")){ 
					ConfigWindow.Show (LanguageManager.GetInstance ().Get (2000201), null, null);
					Show (false);
					return;

				}


				System.Collections.Generic.List<object> heros = msg ["heros"] as System.Collections.Generic.List<object>;
				if (null == heros) {
					return;
				} 
				foreach (Dictionary<string, object> hero in heros) {
					CommonData.Heros.Add (SetHeroInfo (hero));
				}
				// Sorting happens before the list UI is built, so the list order follows
				// HeroCompare.
				CommonData.Heros.Sort (HeroCompare);
				ResourcesManager.currentMainPanelTransform = go_TrainViewParent.transform;
				glc_HeroList.InitUI (CommonData.Heros);
				InitUI ();

				if(BeginnersGuideController.GetInstance()!=null && BeginnersGuideController.GetInstance().b_isGuide)
				{
					BeginnersGuideController.GetInstance().HideMarsk(false);
				}
			}
			else if(receiveOP == 502)
			{
				HeroInfo hi_New = SetHeroInfo(msg);
				for(int i = 0;i < CommonData.Heros.Count;i ++)
				{
					if(CommonData.Heros[i].id == hi_New.id)
					{
						CommonData.Heros[i] = hi_New;
						break;
					}
				}
			}	
		}
	}

	/// <summary>
	/// Orders by star descending, then by level descending; equal star and level give 0. Example:
	/// star 5 lv 10 against star 5 lv 20 returns 1, so the level-20 hero comes first; star 6 lv 1
	/// against star 5 lv 30 returns -1.
	/// </summary>
	private int HeroCompare(HeroInfo info1, HeroInfo info2)
	{
			if ( info1.star > info2.star){
				return -1;
			}else if ( info1.star == info2.star){
					if( info1.lv > info2.lv){
						return -1;
					}else if( info1.lv == info2.lv){
						return 0;
					}else{
						return 1;
					}

			}else{
				return 1;
			}
	}

	private HeroInfo SetHeroInfo(Dictionary<string, object> info) {
		return HeroInfo.LoadFromJson (info);
	}

	private void InitUI() {
		gps_PropertyView.InitUI ();
		gss_GeneralShow.InitUI ();
		ges_EquipmentView.InitUI ();
		gss_SkillView.InitUI ();
	}

	/// <summary>
	/// Sends the current manor id under OP_HERO_INFO; the reply reaches DealHeroInfoPackage through
	/// the binding made in Start.
	/// </summary>
	public void SendGetHeroInfoMessage() {
		Dictionary<string, object> data = new Dictionary<string, object> ();
		
		data["manorid"] = CommonData.CurrentManorId;

		SendOP (OpManager.OP_HERO_INFO, data, true);
	}

	/// <summary>
	/// Receives the hero whose head was clicked, and all four panels get the same HeroInfo
	/// instance.
	/// </summary>
	private void UpdateAllData(HeroInfo hero) {
		gps_PropertyView.InitUI (hero);
		gss_GeneralShow.InitUI (hero);
		ges_EquipmentView.InitUI (hero);
		gss_SkillView.InitUI (hero);
	}

	/// <summary>
	/// Creates the training panel under go_TrainViewParent at local z -80 on first use. Each call
	/// then refreshes the cost, activates the panel and initialises it with the hero currently
	/// selected in GeneralListController.
	/// </summary>
	public void ShowTrainView()
	{
		if(m_TrainView == null)
		{
			GameObject go_TrainView = NGUITools.AddChild(go_TrainViewParent, gts_TrainView.gameObject);
			go_TrainView.transform.localPosition = new Vector3(0, 0, -80);
			m_TrainView = go_TrainView.GetComponent<GeneralTrainScript>();
		}
		m_TrainView.GetCost();
		NGUITools.SetActive(m_TrainView.gameObject, true);
		m_TrainView.Init(GeneralListController.GetInstance().hi_CurrentHero);
	}
}
/// <summary>
/// The list fields start empty, so a HeroInfo whose keys are missing still has lists that can be
/// looped over.
/// </summary>
public class HeroInfo {
	public int id;
	public int heroid;
	public string name;
	public int type;
	public int playerid;
	public string username;
	public int icon;
	public int star;
	public int lv;
	public int status;
	public int hp;
	public int hpmax;
	public int exp;
	public int expmax;
	public int force;
	public int control;
	public int intelligence;
	public int politics;
	public int attack;
	public int atktype;
	public int attackspeed;
	public int attacklong;
	public int defend;
	public int deftype;
	public int movespeed;
	public string depict;
	public int nation;
	public int money;
	public int moneyType;
	public int learnNum;
	public System.Collections.Generic.List<Skill> skills = new System.Collections.Generic.List<Skill>();
	public System.Collections.Generic.List<int> point = new System.Collections.Generic.List<int>();
	public System.Collections.Generic.List<PackageItem> equipments = new System.Collections.Generic.List<PackageItem>();

	public System.Collections.Generic.List<GenSkills> genSkillList = new System.Collections.Generic.List<GenSkills>();

	/// <summary>
	/// Returns the first item whose itemid has a thousands digit equal to type, or null. Example:
	/// itemid 23456 gives 23456 / 1000 = 23 and 23 % 10 = 3, so it matches type 3.
	/// </summary>
	public PackageItem GetEquipmentByType(int type)
	{
		if (equipments != null && equipments.Count > 0) {
			for (int i = 0; i < equipments.Count; ++i) {
				if (((equipments [i].itemid / 1000) % 10) == type) {
					return equipments [i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Copies each scalar by key through DictionaryUnity helpers. Some keys differ from the field
	/// names in case, such as "expMax" and "moneytype".
	/// </summary>
	public static HeroInfo LoadFromJson(Dictionary<string, object> info) {
		HeroInfo hi = new HeroInfo ();

		hi.atktype = DictionaryUnity.GetSafeIntValue (info, "atktype");
		hi.attack = DictionaryUnity.GetSafeIntValue (info, "attack");
		hi.attacklong = DictionaryUnity.GetSafeIntValue (info, "attacklong");
		hi.attackspeed = DictionaryUnity.GetSafeIntValue (info, "attackspeed");
		hi.control = DictionaryUnity.GetSafeIntValue (info, "control");
		hi.defend = DictionaryUnity.GetSafeIntValue (info, "defend");
		hi.deftype = DictionaryUnity.GetSafeIntValue (info, "deftype");
		hi.depict = DictionaryUnity.GetSafeStringValue (info, "depict");
		hi.exp = DictionaryUnity.GetSafeIntValue (info, "exp");
		hi.expmax = DictionaryUnity.GetSafeIntValue (info, "expMax");
		hi.force = DictionaryUnity.GetSafeIntValue (info, "force");
		hi.hp = DictionaryUnity.GetSafeIntValue (info, "hp");
		hi.hpmax = DictionaryUnity.GetSafeIntValue (info, "hpmax");
		hi.icon = DictionaryUnity.GetSafeIntValue (info, "icon");
		hi.id = DictionaryUnity.GetSafeIntValue (info, "id");
		hi.heroid = hi.id;
		hi.heroid = DictionaryUnity.GetSafeIntValue (info, "heroid");
		hi.star = DictionaryUnity.GetSafeIntValue (info, "star");
		hi.intelligence = DictionaryUnity.GetSafeIntValue (info, "intelligence");
		hi.lv = DictionaryUnity.GetSafeIntValue (info, "lv");
		hi.movespeed = DictionaryUnity.GetSafeIntValue (info, "movespeed");
		hi.name = DictionaryUnity.GetSafeStringValue (info, "name");
		hi.playerid = DictionaryUnity.GetSafeIntValue (info, "playerid");
		hi.politics = DictionaryUnity.GetSafeIntValue (info, "politics");
		hi.status = DictionaryUnity.GetSafeIntValue (info, "status");
		hi.type = DictionaryUnity.GetSafeIntValue (info, "type");
		hi.money = DictionaryUnity.GetSafeIntValue (info, "money");
		hi.moneyType = DictionaryUnity.GetSafeIntValue (info, "moneytype");
		hi.username = DictionaryUnity.GetSafeStringValue (info, "username");
		hi.nation = DictionaryUnity.GetSafeIntValue (info, "nation");
		hi.learnNum = DictionaryUnity.GetSafeIntValue (info, "learnnum");

		// Each point entry is cast straight to int, so every element must be a boxed int.
		hi.point = new System.Collections.Generic.List<int> ();

		if (info.ContainsKey ("point")) {
			System.Collections.Generic.List<object> targetPoint = DictionaryUnity.GetSafeListValue (info, "point");
			if(targetPoint != null)
			{
				foreach (int point in targetPoint) {
					hi.point.Add (point);
				}
			} 
		}

		// Unlike the other lists, genskills is read without a ContainsKey check; each entry
		// becomes a GenSkills through its constructor.
		System.Collections.Generic.List<object> genskills = DictionaryUnity.GetSafeListValue (info, "genskills");
		if(genskills != null)
		{
			foreach (Dictionary<string, object> skill in genskills) {
				GenSkills genSkill = new GenSkills(skill);
				hi.genSkillList.Add (genSkill);
			}
		}

		// The equipments and skills lists are only replaced when their key is present; otherwise
		// the empty lists from the field initialisers remain.
		if (info.ContainsKey ("equipments")) {
			System.Collections.Generic.List<object> equipments = DictionaryUnity.GetSafeListValue (info, "equipments");
			hi.equipments = new System.Collections.Generic.List<PackageItem> ();
			if(equipments != null)
			{
				foreach (Dictionary<string, object> target in equipments) {
					PackageItem item = new PackageItem ();
					item.id = DictionaryUnity.GetSafeIntValue (target, "id");
					item.itemid = DictionaryUnity.GetSafeIntValue (target, "itemid");
					item.name = DictionaryUnity.GetSafeStringValue (target, "name");
					item.description = DictionaryUnity.GetSafeStringValue (target, "description");
					item.num = DictionaryUnity.GetSafeIntValue (target, "num");
					item.sellprice = DictionaryUnity.GetSafeIntValue (target, "sellprice");
					System.Collections.Generic.List<object> repairprice = DictionaryUnity.GetSafeListValue (target, "repairprice");
					// repairprice always gets three slots. They stay 0 unless the server list has
					// at least three entries, and only the first three are copied.
					item.repairprice = new int[3];
					if (repairprice != null && repairprice.Count > 2) {
						item.repairprice [0] = (int)repairprice [0];
						item.repairprice [1] = (int)repairprice [1];
						item.repairprice [2] = (int)repairprice [2];
					}
					// The nested equipment dictionary supplies durability plus optional effects,
					// base effects and set position ids. Each of those lists is created only when
					// its key exists.
					if (target.ContainsKey ("equipment")) {
						object t2 = DictionaryUnity.GetSafeKeyValue (target, "equipment");
						if (item != null) {
							Dictionary<string, object> equipment = t2 as Dictionary<string, object>;
							item.equipment = new Equipment ();
							item.equipment.durable = DictionaryUnity.GetSafeIntValue (equipment, "durable");
							item.equipment.durablemax = DictionaryUnity.GetSafeIntValue (equipment, "durablemax");
							if (equipment.ContainsKey ("effects")) {
								System.Collections.Generic.List<object> effects = DictionaryUnity.GetSafeListValue (equipment, "effects");
								item.equipment.effects = new System.Collections.Generic.List<string> ();
								if(effects != null)
								{
									foreach (string effect in effects) {
										item.equipment.effects.Add (effect);
									}
								}
							}
							if (equipment.ContainsKey ("effectsbase")) {
								System.Collections.Generic.List<object> effectbase = DictionaryUnity.GetSafeListValue (equipment, "effectsbase");
								item.equipment.effectbase = new System.Collections.Generic.List<string> ();
								if(effectbase != null)
								{
									foreach (string effect in effectbase) {
										item.equipment.effectbase.Add (effect);
									}
								}
							}
							if (equipment.ContainsKey("setpositionid")) {
								System.Collections.Generic.List<object> setpositionid = DictionaryUnity.GetSafeListValue (equipment, "setpositionid");
								item.equipment.setpositionid = new System.Collections.Generic.List<int> ();
								if(setpositionid != null){
									foreach (object t3 in setpositionid) {
										item.equipment.setpositionid.Add ((int)t3);
									}
								}
							}

						}
					}
					
					hi.equipments.Add (item);
				}
			}
		}

		if (info.ContainsKey("skills")) {
			System.Collections.Generic.List<object> skills = DictionaryUnity.GetSafeListValue (info, "skills");
			hi.skills = new System.Collections.Generic.List<Skill> ();
			if(skills != null)
			{
				foreach (Dictionary<string, object> target in skills) {
					// A null entry ends the loop, so no skills after it are read.
					if(target == null)
						break;
					Skill skill = new Skill ();

					skill.level = DictionaryUnity.GetSafeIntValue (target, "level");
					skill.skillid = DictionaryUnity.GetSafeIntValue (target, "skillid");
					skill.type = DictionaryUnity.GetSafeIntValue (target, "type");
					skill.status = DictionaryUnity.GetSafeIntValue (target, "status");
					skill.colddown = DictionaryUnity.GetSafeIntValue (target, "colddown");
					skill.skilldamage = DictionaryUnity.GetSafeIntValue (target, "skilldamage");

					hi.skills.Add (skill);
				}
			}
		}

		return hi;
	}
}
