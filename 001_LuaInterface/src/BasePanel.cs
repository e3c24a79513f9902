/*
 * Builds a panel GameObject at runtime with a mask and a close button as children, and raises
 * QuiteEventHandler when the close button is clicked. GetBasePanel must run first, because the
 * update methods rely on the CloseBtn it assigns.
 */
using UnityEngine;

public class BasePanel : UIPanel
{
	public static BasePanel GetBasePanel(string name, GameObject close, GameObject mask)
	{
		GameObject gameObject = new GameObject (name);
		BasePanel basePanel =gameObject.AddComponent (typeof(BasePanel)) as BasePanel;
		basePanel.Mask = NGUITools.AddChild (gameObject, mask);
		basePanel.CloseBtn = NGUITools.AddChild (gameObject, close);
		basePanel.Mask.transform.localScale = new Vector3 (960f, 600f, 1);
		UIEventListener.Get(basePanel.CloseBtn).onClick = new UIEventListener.VoidDelegate(basePanel.closeOnClickHandler);
		return basePanel;
	}

	private void closeOnClickHandler(GameObject target)
	{
		// If no handler is subscribed, the click does nothing.
		if (this.QuiteEventHandler != null)
			this.QuiteEventHandler();
	}
	
	public GameObject selfObject;
	
	private GameObject CloseBtn;
	
	private GameObject Mask;
	
	public event BasePanel.QuiteDelegate QuiteEventHandler;

	public void updateCloseScale(Vector3 size){
		CloseBtn.transform.localScale = size;
	}
	public void updateClosePosition(Vector3 pt){
		CloseBtn.transform.localPosition = pt;
	}
	
	public delegate void QuiteDelegate();

	private void Awake()
	{
		selfObject = gameObject;
	}
}
