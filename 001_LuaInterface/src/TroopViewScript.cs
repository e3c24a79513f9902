/*
 * Troop window with two tabs. Tab 0 shows the soldier view and the animation parent and passes it
 * the building id stored by init; tab 1 hides both and shows the city view. Start and every open
 * select tab 0.
 */
using UnityEngine;

public class TroopViewScript : DNWindow {

	public GameObject go_Close;
	public GameObject go_SoldierView;
	public GameObject go_CityView;
	public TapButtonsController pms_Menu;
	private int m_buildingID;
	private TroopSoldierViewScript  m_SoldierView ; 
	private TroopCityViewScript  m_CityView ; 
	public GameObject go_AnimationParent;

	public override void LGAwake ()
	{
		// Hidden on awake so no soldier model shows before the soldier tab is chosen.
		NGUITools.SetActive(go_AnimationParent,false);
	}

	void Start(){
		UIEventListener.Get (go_Close).onClick = CloseOnClickHandler;
		pms_Menu.TapButtonsOnClick += SwitchView;

		m_SoldierView=go_SoldierView.GetComponent<TroopSoldierViewScript>();
		m_CityView=go_CityView.GetComponent<TroopCityViewScript>();

		if(pms_Menu.TapButtons.Count>0){
			pms_Menu.TapButtonByIndex(0);
		}
	}

	public override void Show (bool bopen)
	{ 
		base.Show (bopen);
		if (bopen) {
			if (pms_Menu.TapButtons.Count > 0) {
				pms_Menu.TapButtonByIndex (0);
			}
		} 
	}

	/// <summary>
	/// Only stores the id; the soldier request is sent when tab 0 is selected.
	/// </summary>
	public void init(int id)
	{
		m_buildingID = id;
	}

	private void CloseOnClickHandler(GameObject target){
		Show (false);
	}

	private void SwitchView(int index){
		if (index == 0) {
			NGUITools.SetActive (go_SoldierView, true);
			NGUITools.SetActive (go_CityView, false);

			NGUITools.SetActive(go_AnimationParent,true);
			// The view is looked up here too, for the case where Start has not yet run.
			if(m_SoldierView==null){
				m_SoldierView=go_SoldierView.GetComponent<TroopSoldierViewScript>();
			}
			m_SoldierView.init(m_buildingID);
		} else if(index == 1) {
			NGUITools.SetActive (go_SoldierView, false);
			NGUITools.SetActive (go_CityView, true);

			NGUITools.SetActive(go_AnimationParent,false);
			if(m_CityView==null){
				m_CityView=go_SoldierView.GetComponent<TroopCityViewScript>();
			}
			m_CityView.init();

		}
	}
}
