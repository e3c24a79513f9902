using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// All the buttons in the main menu.
/// </summary>
public class MainMenuButtonsController : MonoBehaviour {
	
	
	public List<MainMenuButton>	MainMenuButtons;	//Main Menu Buttons
	
	public delegate void MainMenuButtonDelegate(MainMenuButtonType type);
	
	// Change the background and icon sprite when the user click a button in the main menu.
	public MainMenuButtonDelegate MainMenuButtonHandler;
	
	private void Start ()
	{
		foreach (MainMenuButton button in MainMenuButtons) {
			UIEventListener.Get (button.gameObject).onClick = MainMenuButtonsOnClickHandler;
		}
	}
	
	/// <summary>
	/// Nothing happens when no handler is set. The ButtonClick state is set just before the handler
	/// runs.
	/// </summary>
	private void MainMenuButtonsOnClickHandler(GameObject target)
	{
		foreach(MainMenuButton button in MainMenuButtons)
		{
			if(button.gameObject == target && MainMenuButtonHandler != null){
				
				StateManager.GetInstance().setState(StateType.ButtonClick , true);
     			MainMenuButtonHandler(button.buttonType);
			}
		}
	}
	
	//get button by type 
	
	public MainMenuButton GetButtonByType(MainMenuButtonType type)
	{
		foreach(MainMenuButton button in MainMenuButtons)
		{
			if(button.buttonType == type){
				return button;
			}
		}
		return null;
	}
	
	
	private void Update ()
	{	
	}
}
