/*
 * Holds one VIP card's VipCardInfo, set through Init, and shows or hides its gold amount object.
 * VipViewScript assigns CardIconOnClickHandler to each card and calls SetGoldNum to show the
 * amount on the selected card and hide it on the previous one.
 */
using UnityEngine;

public class VipCard : DNWindow 
{
	public UISprite spr_VipCardIcon;
	public UISprite spr_GoldIcon;
	public UILabel lab_GoldNum;
	public GameObject go_GoldNum;

	public VipCardInfo info;
	public CardIconOnClickDel CardIconOnClickHandler;

    public override void LGAwake()
    {
	}
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void Init(VipCardInfo info)
	{
		this.info = info;
	}

	public void IconOnClick(GameObject target)
	{
	}

	public void SetGoldNum(bool visible)
	{
		NGUITools.SetActive(go_GoldNum, visible);
	}

	public delegate void CardIconOnClickDel(VipCard card, UISprite spr_CardIcon, VipCardInfo info);
}
