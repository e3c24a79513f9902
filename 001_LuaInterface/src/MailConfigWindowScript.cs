/*
 * Runs a dialog with a title and an OK callback, opened through the static Show. OK runs the
 * callback and then closes. Cancel closes without it. Both ways clear m_bopen and turn touch input
 * back on. The window is shown and hidden with NGUITools.SetActive.
 */
using UnityEngine;

public class MailConfigWindowScript : LGClass {
	
	public delegate void OKBtn_OnClickDel();
	public OKBtn_OnClickDel OKBtn_OnClickHandler;
	
	public GameObject OKBtn;
	public GameObject CloseBtn;
	
	public UILabel Title;
	
	private static MailConfigWindowScript instance;
	
	private static bool m_bopen = false;
	void Awake()
	{
		UIEventListener.Get(OKBtn).onClick = OnSelectOK;
		UIEventListener.Get(CloseBtn).onClick = OnSelectCancel;
	}
	
	/// <summary>
	/// This Show is static. If the window is already open, it only logs a message.
	/// </summary>
	public static void Show(string title, OKBtn_OnClickDel OKBtnHandler)
	{
		if(m_bopen == false)
		{
			if(instance == null)
			{
				GameObject go_Window = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MailConfigWindow);
				if(go_Window == null)
				{
					Debug.LogError("MailConfigWindow could not found");
					return;
				}
				
				go_Window.transform.localPosition = new Vector3(0.0f, 0.0f, -100.0f);
				instance = go_Window.GetComponent<MailConfigWindowScript>();
				if(instance == null)
				{
					Debug.LogError("no instance");
				}
			}
			
			instance.Title.text = title;
			instance.OKBtn_OnClickHandler = OKBtnHandler;
			NGUITools.SetActive(instance.gameObject , true);
			m_bopen = true;
		}
		else
		{
			Debug.Log("can not show two at one time");
		}
	}
	
	void OnSelectOK(GameObject go)
	{
		if(OKBtn_OnClickHandler != null)
		{
			OKBtn_OnClickHandler();
		}
		
		// Closing happens after the callback runs. While the callback runs, m_bopen is still true,
		// so a Show call from inside the callback is refused.
		NGUITools.SetActive(this.gameObject , false);
		m_bopen = false;
		TouchControler.isTouchAble = true;
	}
	
	void OnSelectCancel(GameObject go)
	{
		NGUITools.SetActive(this.gameObject , false);
		m_bopen = false;
		TouchControler.isTouchAble = true;
	}
}
