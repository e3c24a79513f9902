/*
 * Shows the current hero's description and four base stats, and offers three actions: dismiss the
 * hero, show it in the chat view, or open the training view. LGAwake registers the dismissal reply
 * handler and the button callbacks. InitUI reads the selected hero from GeneralListController and
 * fills the labels. Dismissal runs as a chain: button click, confirmation dialog,
 * HeroAbandonDelegate sending OP_HERO_FIRE, then DealHeroFirePackager clearing the selection and
 * asking GeneralViewScript for fresh hero data. DealHeroWashPackager writes a reply's point list
 * into the matching CommonData.Heros entry and records the next wash time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GeneralPropertyScript : DNWindow
{
	public GameObject btnAbandon;
	public GameObject btnShow;
	public GameObject btnWash;

	public UILabel lab_Description;
	public UILabel lbl_baseForce;
	public UILabel lbl_baseGoverning;
	public UILabel lbl_baseIntelligence;
	public UILabel lbl_basePolitical;
	public GameObject go_allAddAttributeDes;

	public List<string> str_ButtonBGName;
	
	/// <summary>
	/// Copied from CommonData.User.washnexttime by InitUI and by the wash reply; m_hasInitTime is
	/// set to true alongside it in both places.
	/// </summary>
	private DateTime m_endTime;
	private bool m_hasInitTime;
	
	#region Lanague life cycle functions
	public override void LGAwake()
	{
		// Replies to the dismissal request sent by HeroAbandonDelegate arrive at
		// DealHeroFirePackager through this binding.
		Bind(OpManager.OP_HERO_FIRE, new SocketEventManager.RecvMsgEventHandler(DealHeroFirePackager));
		UIEventListener.Get(btnAbandon).onClick = AbandonOnClickHandler;
		UIEventListener.Get(btnShow).onClick = ShowOnClickHandler;
		UIEventListener.Get(btnWash).onClick = WashOnClickHandler;
	} // end awake
	
	// Use this for initialization
	void Start()
	{
	
	} // end start

	#endregion


	#region UI Events handle
	private void AbandonOnClickHandler(GameObject target)
	{
		// The prompt is the localized text followed by the colored name of GeneralListController's
		// current hero in square brackets, so a hero must be selected when the button is pressed.
		string msg = LanguageManager.GetInstance().Get(1400032) + "[" + StringOption.GetHeroNameWithColor(GeneralListController.GetInstance().hi_CurrentHero) + "]";
		ConfigWindow.Show(string.Empty, msg, new ConfigWindowSeletDelegate(HeroAbandonDelegate));
		
	} // end AbandonOnClickHandler


	/// <summary>
	/// Runs when the confirmation dialog closes; a false answer sends nothing.
	/// </summary>
	private void HeroAbandonDelegate(bool bselect)
	{
		if (bselect)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			dict["id"] = GeneralListController.GetInstance().hi_CurrentHero.id;
			dict["manorid"] = CommonData.CurrentManorId;
			
			SendOP(OpManager.OP_HERO_FIRE, dict,true);
		}
	} // end HeroAbandonDelegate
	
	
	private void ShowOnClickHandler(GameObject target)
	{
		GameObject go =ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ChatView);
		if(null == go)
		{
			Debug.LogError("can not find ChatView");
			return;
		}
		// The chat view is shown, initialised and then given the current hero, in that order,
		// before this window's grandparent object is hidden and the main panel transform is reset
		// to the main scene panel.
		go.transform.localPosition = new Vector3(0,0,-10);
		ChatViewScript chat = go.GetComponent<ChatViewScript>();
		chat.Show(true);
		chat.init();
		chat.HeroShowFunc(GeneralListController.GetInstance().hi_CurrentHero);
		NGUITools.SetActive(gameObject.transform.parent.parent.gameObject, false);
		
		ResourcesManager.currentMainPanelTransform = ResourcesManager.MainScenePanelTransform;
	} // end ShowOnClickHandler


	private void WashOnClickHandler(GameObject target)
	{
		GeneralViewScript.GetInstance().ShowTrainView();
	} // end WashOnClickHandler
	
	#endregion


	#region server request handle
	public void init() {}
	
	/// <summary>
	/// Does nothing when no hero is selected, which is the state DealHeroFirePackager leaves behind
	/// after a successful dismissal.
	/// </summary>
	public void InitUI()
	{
		if (GeneralListController.GetInstance().hi_CurrentHero != null)
		{
			InitUI(GeneralListController.GetInstance().hi_CurrentHero);	
		} // end if
	} // end InitUI
	
	
	public void InitUI(HeroInfo hero)
	{
		m_endTime = CommonData.User.washnexttime;
		m_hasInitTime = true;
			
        lab_Description.text = hero.depict;

        lbl_baseForce.text = hero.force.ToString();
        lbl_baseIntelligence.text = hero.intelligence.ToString();
        // The governing label shows hero.control and the political label shows hero.politics.
        lbl_baseGoverning.text = hero.control.ToString();
        lbl_basePolitical.text = hero.politics.ToString();

        bool  bhaveadd = false ;
		// Stops at the first nonzero entry; an empty point list leaves bhaveadd false.
		foreach (int i in hero.point)
		{
            if (i != 0)
            {
                bhaveadd = true;
                break;
            }
		}
	} // end InitUI



	private void DealHeroFirePackager(int receiveOP,Dictionary<string, object> msg)
	{
		// The waiting view is closed before ret is checked, so it is dismissed on failed replies
		// as well.
		WaitingView.Close();
		if (GetSafeIntValue(msg,"ret") == 0)
		{
			// Clearing the selection before re-requesting makes InitUI() skip any refresh until a
			// new hero is chosen.
			GeneralListController.GetInstance().hi_CurrentHero = null;
			GeneralViewScript.GetInstance().SendGetHeroInfoMessage();
		} // end if
	} // end DealHeroFirePackager



	private void DealHeroWashPackager(int receiveOP,Dictionary<string, object> msg)
	{
		WaitingView.Close();
		if ((int)msg["ret"] == 0)
		{
			if(msg.ContainsKey("id"))
			{
				for(int i=0;i<CommonData.Heros.Count;++i)
				{
					// The matching hero's point list is replaced, not merged: a value list of [3,
					// 0, 2] leaves point as exactly [3, 0, 2].
					if(CommonData.Heros[i].id == GetSafeIntValue(msg,"id"))
					{
						CommonData.Heros[i].point = new List<int>();
						List<object> list = GetSafeListValue(msg,"value");
						foreach (object o in list)
			            {
			                CommonData.Heros[i].point.Add((int) o);
			            }
			            GeneralListController.GetInstance().UpdateData();
						
						CommonData.User.washnexttime = MathCal.ConvertTimestampToDateTime<int>(GetSafeIntValue(msg,"nexttime"));	
						m_endTime = CommonData.User.washnexttime;
						m_hasInitTime = true;
						break;
					}
				}
			}
			
			
		} // end if
	} // end DealHeroWashPackager
	#endregion
} // end GeneralPropertyScript
