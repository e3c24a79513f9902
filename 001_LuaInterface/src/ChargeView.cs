/*
 * Recharge window listing purchasable items. Show requests the list, and ChargList rebuilds one
 * button per entry under btnsPanel from the chargebtn template. Picking an item opens the
 * ChargeConfig dialog with that item. Once a reply has produced buttons, m_bReceived blocks
 * further requests, so the list stays cached.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChargeView : DNWindow
	{
	public ChargeConfig charConfig;
	public GameObject btnClose ;
	public GameObject btnsPanel;
	public GameObject chargebtn ;

	private List<GameObject> btns = new List<GameObject>();
	private bool m_bReceived = false;
	public override void LGAwake()
		{
		Bind(OpManager.OP_SHOP_LIST_FOR_SELMELIN,ChargList);
		NGUITools.SetActive(charConfig.gameObject , false);
		UIEventListener.Get(btnClose).onClick = OnClose;
		}

	void OnSelectItem( ChargeItem item)
		{
		NGUITools.SetActive( charConfig.gameObject , true);
		Debug.Log(item.numYuan);
		charConfig.Init(item);
		}

	void OnClose(GameObject go)
		{
		NGUITools.SetActive( this.gameObject , false);
		// Closing the window also turns touch input back on through TouchControler.
		TouchControler.isTouchAble=true;
		}

	public override void Show( bool bopen )
		{
		// Show only requests data here; it does not change the window's visibility.
		if( bopen == true && m_bReceived == false )
			SendOP(OpManager.OP_SHOP_LIST_FOR_SELMELIN,null,true);
		}

	void ChargList ( int receiveOP, Dictionary<string,object> msg )
		{
		WaitingView.Close();
		int ret = GetSafeIntValue(msg,"ret");
		if(ret==0)
			{
			// Old buttons are destroyed before rebuilding, so a repeated reply does not stack
			// duplicates.
			foreach( GameObject btn in btns)
				{
				Destroy(btn);
				}
			btns.Clear();

			List<object> lstMails = GetSafeListValue(msg,"list");
			if( lstMails != null )
				{
				for(int j=0;j<lstMails.Count;j++)
					{
					Dictionary<string,object> itemDict = lstMails[j] as Dictionary<string,object>;
					GameObject btn = NGUITools.AddChild(btnsPanel , chargebtn);
					// Buttons stack downward 55 units apart starting at y 70, giving 70, 15, -40
					// and so on.
					btn.transform.localPosition = new Vector3(0,70 - 55*j , 0);
					ChargeItem itemComponents = btn.GetComponent<ChargeItem>();
					itemComponents.itemIndex = j;
					itemComponents.itemId = GetSafeStringValue(itemDict , "itemid");
					itemComponents.numYuan = GetSafeIntValue(itemDict , "emoney");
					itemComponents.Reset();
					btns.Add(btn);
					// This flag is set only when at least one entry arrives, so an empty or
					// missing list lets the next Show ask again.
					m_bReceived = true;
					}
				}
			}

		}
	}
