using UnityEngine;

/// <summary>
/// One top-up pack button; a click passes the item up to ChargeView.OnSelectItem.
/// </summary>
public class ChargeItem : MonoBehaviour
{
	public UILabel lbl_num;

	public string itemId;
	public int itemIndex;
	public int numYuan;

	void Start()
	{
		UIEventListener.Get(gameObject).onClick = OnClickItem;
	}

	public void Reset()
	{
		lbl_num.text = numYuan.ToString();
	}

	void OnClickItem(GameObject go)
	{
		gameObject.SendMessageUpwards("OnSelectItem", this);
	}
}
