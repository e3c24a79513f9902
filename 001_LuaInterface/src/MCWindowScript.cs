/*
 * Runs a single confirmation popup that shows a cost. ShowWindow finds the window object once,
 * then on each open sets the OK callback and the cost text and shows it. The static m_Show flag
 * refuses a second open. Close hides the window and clears the flag. OK only calls the callback
 * and leaves the window open.
 */
using UnityEngine;

public class MCWindowScript : DNWindow {

	
	public delegate void btn_OnClick_Del(GameObject go);
	
	public btn_OnClick_Del okBtn_OnClick_Handler;
	
	public static MCWindowScript instance = null;
	
	public GameObject okBtn;
	public GameObject closeBtn;
	public UILabel costLabel;
	
	public static bool m_Show = false;
	// Use this for initialization
	void Start () {
	 
		// The buttons are wired in Start, so clicks only work once the window has started.
		UIEventListener.Get( closeBtn ).onClick	=	new UIEventListener.VoidDelegate( closeBtn_OnClick );
		UIEventListener.Get( okBtn ).onClick	=	new UIEventListener.VoidDelegate( okBtn_OnClick );
	}
	
	private void closeBtn_OnClick(GameObject go)
	{
		this.Show(false);
	}
	private void okBtn_OnClick(GameObject go)
	{
		if(okBtn_OnClick_Handler != null)
		okBtn_OnClick_Handler(go);
	}
	public static void ShowWindow(int value, btn_OnClick_Del btnOnClickDel)
	{
		if(m_Show == false)
		{
			if(instance == null)
			{
				GameObject go_Window = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MoneyConfigWindow);
				if(go_Window == null)
				{
					Debug.LogError("MoneyConfigWindow could not found");
					return;
				}
				
				go_Window.transform.localPosition = new Vector3(0.0f, 0.0f, -200.0f);
				instance = go_Window.GetComponent<MCWindowScript>();
				if(instance == null)
				{
					Debug.LogError("no instance");
				}
			}
			// The callback and the cost are replaced on every open, so each caller sees its own
			// value.
			instance.okBtn_OnClick_Handler = btnOnClickDel;
			instance.costLabel.text = value.ToString();
			instance.Show(true);
		}
		else
		{
			Debug.Log("can not show two at one time");
		}
	}
	public override void Show(bool bOpen)
	{
		if(bOpen){
			base.Show(true);
			m_Show = true;
		}else{
			base.Show(false);
			m_Show = false;
		}
	}
}
