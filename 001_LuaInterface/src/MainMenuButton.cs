using UnityEngine;

/// <summary>
/// Main menu button.
/// </summary>
public class MainMenuButton : DNMonoBehaviour {
	
	//Change icon type or background type.
	public int type;
	
	//Change icon sprite or background sprite.
	public UISprite spr_icon;
	public UISprite spr_background;
	public UILabel lab_buttonName;
	
	//Change icon spring name.
	public string str_selectIconSpringName;
	public string str_unselectIconSpringName;
	public string str_selectBackgroundSpringName;
	public string str_unselectBackgroundSpringName;
	
	//Button type
	public MainMenuButtonType buttonType;
	
	/// <summary>
	/// The icon's scale is captured at Start. It is full size when selected and 90% of that when
	/// unselected.
	/// </summary>
	private Vector3 m_iconScale;
	
	private void Start ()
	{
		// Pressing shows the selected look and releasing restores the unselected one, so the
		// highlight lasts only while the button is held.
		UIEventListener.Get (gameObject).onPress = ButtonOnPressHandler;
		m_iconScale = spr_icon.transform.localScale;

		Unselect ();
	}
	
	private void ButtonOnPressHandler (GameObject target, bool isPress)
	{
		if (isPress) {
			Select ();
		} else {
			Unselect ();
		}
	}
	
	//Select and unselect. This function will be called from script MainMenuButtonController.
	public void Select ()
	{
		// Type 1 swaps the icon sprite. Type 2 swaps the background and scales the icon. Any other
		// type changes nothing.
		if (type == 1) {
			
			spr_icon.spriteName = str_selectIconSpringName;
			spr_icon.MakePixelPerfect();
		} else if (type == 2) {

			spr_background.spriteName = str_selectBackgroundSpringName;
			spr_background.MakePixelPerfect();
			spr_icon.transform.localScale = m_iconScale;
		}
	}
	
	
	
	public void Unselect ()
	{
		if (type == 1) {
			
			spr_icon.spriteName = str_unselectIconSpringName;
			spr_icon.MakePixelPerfect();
		} else if (type == 2) {
			
			spr_background.spriteName = str_unselectBackgroundSpringName;
			spr_background.MakePixelPerfect();
			spr_icon.transform.localScale = m_iconScale * 0.9f;
		}
	}
}
