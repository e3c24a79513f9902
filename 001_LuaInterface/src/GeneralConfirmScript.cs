/*
 * Runs a cost confirm dialog: UpDateData writes the content text and puts the amount in either the
 * gold or the money label, and both buttons hide the dialog, with Confirm first raising
 * ConfirmClickHandler. Awake caches the three labels, so UpDateData needs it to have run.
 */
using UnityEngine;
using System.Collections.Generic;

public class GeneralConfirmScript : LGClass
{
	//按钮物体
	public GameObject Cancel;
	public GameObject Confirm;
	public GameObject Money;
	public GameObject Gold;
	public GameObject Content;

    //真实的控件
	private UILabel _money;
	private UILabel _gold;
	private UILabel _content;

    //回调函数
    public delegate void ConfirmClickDelegate();
    public event ConfirmClickDelegate ConfirmClickHandler;

    //初始化
	void Awake ()
	{
		_money = Money.GetComponent(typeof(UILabel)) as UILabel;
		_gold = Gold.GetComponent(typeof(UILabel)) as UILabel;
		_content = Content.GetComponent(typeof(UILabel)) as UILabel;
		UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
		UIEventListener.Get(Confirm).onClick = ConfirmOnClickHandler;
	}

    //消息处理事件
	private void CancelOnClickHandler(GameObject target)
	{
		NGUITools.SetActive(gameObject,false);
	}

	private void ConfirmOnClickHandler(GameObject target)
	{
		// Subscribers run before the dialog is deactivated, so they still find it active.
		if (ConfirmClickHandler!=null)
		{
			ConfirmClickHandler();
		}
		NGUITools.SetActive(gameObject,false);
	}

    /// <summary>
    /// 根据设置的参数更新控件内容
    /// </summary>
	public void UpDateData(Dictionary<string,object> data)
	{
		// moneytype must be a boxed int: 0 shows the amount as gold, any other value as money, and
		// the unused label shows 0. For example moneytype 1 with money 50 gives gold 0 and money
		// 50. The money and content keys must also exist.
		if((int)data["moneytype"]==0)
		{
			_gold.text = data["money"].ToString();
			_money.text = "0";
		}
		else
		{
			_gold.text = "0";
			_money.text = data["money"].ToString();
		}
		_content.text = data["content"].ToString();
	}
}
