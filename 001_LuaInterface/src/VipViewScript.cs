/*
 * Runs the VIP window: card purchase, the remaining VIP time and the daily reward. LGAwake binds
 * four server replies to handlers and hooks up the buttons and every card's icon callback. Init
 * shows the window, requests the card list and the daily pack status, and reads the VIP buff end
 * time from CommonData.User. Update then counts down to that time each frame; once it has passed,
 * it asks for fresh user info a single time until the window is closed. A selected card enables
 * Buy, whose confirm window sends one purchase, and a successful purchase refreshes user info and
 * the daily pack.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using DataTable;

public class VipViewScript : DNWindow 
{
	public UILabel lab_UserGoldNum;
	public UILabel lab_leftTime;
	public UILabel lab_RewardGold;
	public UILabel lab_RewardFood;

	public UnityEngine.GameObject go_GetReward;
	public UnityEngine.GameObject go_Buy;
	public UnityEngine.GameObject go_Close;

	/// <summary>
	/// Card objects in display order; the nth goods entry from the server goes to the nth card, and
	/// each card needs a VipCard component.
	/// </summary>
	public List<GameObject> list_VipCard = new List<GameObject> ();

	private VipCardInfo selectCardInfo;
	private UISprite selectCardIcon;
	private VipCard selectCard;
	public GameObject pre_ConfigWindow;
	private GameObject go_ConfigWindow;
	/// <summary>
	/// True from the moment a purchase is sent until its reply arrives, so repeated OK clicks send
	/// only one request.
	/// </summary>
	private bool hasSendBuyMsg;

	private DateTime vipBuffTime;
	private int canGetVipReward;
	/// <summary>
	/// Lets the expired branch of Update send OP_USER_INFO only once instead of on every frame;
	/// closing the window re-arms it.
	/// </summary>
	private bool needRefresh = true;

    public override void LGAwake()
    {
		Bind (OpManager.OP_USER_VIP_CARD, VipCardInfoRecvMsgHandler);
		Bind (OpManager.OP_USER_VIP_DAY_PACKS, VipDayPacksRecvMsgHandler);
		Bind (OpManager.OP_VIPCARD_BUY, VipCardBuyRecvMsgHandler);
		Bind (OpManager.OP_USER_INFO, UserInfoRecvMsgHandler);

		UIEventListener.Get (go_Buy).onClick = GoBuyOnClickHandler;
		UIEventListener.Get(go_Close).onClick = OnCloseClickHandler;
		UIEventListener.Get(go_GetReward).onClick = GetRewareOnClickHandler;

		foreach (GameObject go in list_VipCard) {
			go.GetComponent<VipCard> ().CardIconOnClickHandler = CardIconOnClickHandler;
		}
	}
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Compares against local time shifted by CommonData.TimeOffset. For example, 1 day 2 h 3
		// min 4 s left is formatted as 1, "02", "03", "04".
		if (vipBuffTime != DateTime.MinValue && vipBuffTime.CompareTo(DateTime.Now.Add(CommonData.TimeOffset)) > 0) {
				TimeSpan leftTime = vipBuffTime.Subtract(DateTime.Now.Add(CommonData.TimeOffset));
				lab_leftTime.text = string.Format(LanguageManager.GetInstance().Get(1000383), leftTime.Days, leftTime.Hours.ToString("00"), leftTime.Minutes.ToString("00"),leftTime.Seconds.ToString("00"));
		}
		else
		{
			if(needRefresh)
			{
				needRefresh = false;
				SendOP(OpManager.OP_USER_INFO,null);
			}

			lab_leftTime.text = string.Format(LanguageManager.GetInstance().Get(1000383), "0","00","00","00");
		}
	}

	public void Init()
	{
		lab_UserGoldNum.text = CommonData.User.emoney.ToString();
		Dictionary<string, object> parames = new Dictionary<string, object>();
		SendOP(OpManager.OP_USER_VIP_CARD, parames);
		// type 0 asks for the daily pack status; GetRewareOnClickHandler sends type 1 to collect
		// the pack.
		parames["type"] = 0;
		SendOP (OpManager.OP_USER_VIP_DAY_PACKS,parames);
		Show (true);

		// The buff is looked up by the enum name of BuffType.Vip, and its eTime timestamp becomes
		// the countdown target.
		if (CommonData.User.buffDic != null && CommonData.User.buffDic.ContainsKey (BuffInfo.BuffType.Vip.ToString ())) {
			this.vipBuffTime = MathCal.ConvertTimestampToDateTime<int>(CommonData.User.buffDic[BuffInfo.BuffType.Vip.ToString ()].eTime);
			go_GetReward.GetComponentInChildren<UISprite>().spriteName = "btnUnSelBg";
		} else {
			vipBuffTime = DateTime.MinValue;
			go_GetReward.GetComponentInChildren<UISprite>().spriteName = "btnBg";
		}
	}

	public override void Show (bool show)
	{
		base.Show (show);
	}

	private void OnCloseClickHandler(GameObject go)
	{
		Show(false);
		needRefresh = true;
	}


	private void VipCardInfoRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
	{
		if ((int)msg["ret"] == 0) {
			List<object> goods_list = GetSafeListValue(msg, "goods");
			if (goods_list != null) {
				int tempIndex = 0;
				// Goods beyond the number of card objects are skipped; if fewer goods arrive, the
				// remaining cards keep whatever info they already had.
				foreach (Dictionary<string, object> goods_dic in goods_list) {
					VipCardInfo cardInfo = new VipCardInfo (goods_dic);
					if (tempIndex < list_VipCard.Count) {
						VipCard card = list_VipCard [tempIndex].GetComponent<VipCard> ();
						card.Init(cardInfo);
					}
					tempIndex++;
				}
			}
		}
	}

	
	private void UserInfoRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
	{
		if ((int)msg["ret"] == 0) {
			// User info is applied to CommonData first, so the buff check below reads the
			// refreshed buff dictionary.
			SceneGameController.GetInstance().DealUserInfoPackager(receiveOP, msg);
			if (CommonData.User.buffDic != null && CommonData.User.buffDic.ContainsKey (BuffInfo.BuffType.Vip.ToString ())) {
				this.vipBuffTime = MathCal.ConvertTimestampToDateTime<int>(CommonData.User.buffDic[BuffInfo.BuffType.Vip.ToString ()].eTime);
			} else {
				vipBuffTime = DateTime.MinValue;
			}
		}
	}

	private void VipCardBuyRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
	{
		if ((int)msg["ret"] == 0) {
			go_ConfigWindow.GetComponent<ShopConfigWindowScript> ().Show (false);
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000165));
			SendOP(OpManager.OP_USER_INFO,null);
			SceneGameController.GetInstance().GetBaseManiorInfo();
			MainControll.GetInstance().ShowGainAllButton();
			Dictionary<string, object> parames = new Dictionary<string, object>();
			parames["type"] = 0;
			SendOP (OpManager.OP_USER_VIP_DAY_PACKS,parames);
		}
		else {
			ErrorMsgManager.AddErrmsg(msg["errmsg"].ToString());
		}

		// Cleared on success and on failure alike, so that another purchase can be sent.
		hasSendBuyMsg = false;
	}

	void VipDayPacksRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
	{
		if ((int)msg["ret"] == 0) {
			// Index 0 of the resource list fills the gold label and index 1 the food label, so the
			// list needs two entries. A canpick of 0 sets the reward button to btnUnSelBg. When
			// the list is absent, the reward is treated as unavailable and message 1000385 is
			// shown.
			List<object> rewardList = GetSafeListValue(msg, "resource");
			if (rewardList != null) {
				canGetVipReward = GetSafeIntValue(msg, "canpick");
				if(canGetVipReward == 0) {
					go_GetReward.GetComponentInChildren<UISprite>().spriteName = "btnUnSelBg";
				} else {
					go_GetReward.GetComponentInChildren<UISprite>().spriteName = "btnBg";
				}

				lab_RewardGold.text = "X " + rewardList[0].ToString();
				lab_RewardFood.text = "X " + rewardList[1].ToString();
			} else {
				SceneGameController.GetInstance().GetBaseManiorInfo();
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000385));
				canGetVipReward = 0;
				go_GetReward.GetComponentInChildren<UISprite>().spriteName = "btnUnSelBg";
			}
		}
		else {
			ErrorMsgManager.AddErrmsg(msg["errmsg"].ToString());
		}
	}

	private void GoBuyOnClickHandler(GameObject target)
	{
		if (selectCardInfo != null) {
			// The confirm window is created once as a child of this window, placed at z -10, and
			// reused afterwards; its OK handler is attached only the first time.
			if (go_ConfigWindow == null) {
				go_ConfigWindow = NGUITools.AddChild (this.gameObject, this.pre_ConfigWindow);
				go_ConfigWindow.transform.localPosition = new Vector3 (0f, 0f, -10f);
			}

			ShopConfigWindowScript win = go_ConfigWindow.GetComponent<ShopConfigWindowScript> ();
			if (win.OnSelectOKHandler == null) {
				win.OnSelectOKHandler = ItemBuyOnClickHandler;
			}

			win.go_Input.GetComponent<UIInput> ().enabled = false;
			win.InputEnable (false);
			// The quantity is fixed at 1 with input disabled, matching the num of 1 that
			// ItemBuyOnClickHandler always sends.
			win.lab_Count.text = "1";
			win.lab_Title.text = LanguageManager.GetInstance().Get(1000382);
			win.lab_Cost.text = selectCardInfo.price.ToString();
			switch (selectCardInfo.moneyType) {
			case 0: //in gold
					win.spr_Icon.spriteName = SpriteName.ShopConfig_InGoldIcon;
					break;
			case 1: //out gold
					win.spr_Icon.spriteName = SpriteName.ShopConfig_GoldIcon;
					break;
			default:
					break;
			}

			win.Show(true);
		} else {
			ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000384));
		}
	}

	private void ItemBuyOnClickHandler(int count)
	{
		if (!hasSendBuyMsg) {
			Dictionary<string, object> parames = new Dictionary<string, object>();
			parames["id"] = selectCardInfo.id;
			parames["num"] = 1;
			parames["moneytype"] = selectCardInfo.moneyType;
			parames ["manorid"] = CommonData.CurrentManorId;
			parames ["senderid"] = CommonData.User.id;
			parames["receiver"] = CommonData.User.name;
			SendOP(OpManager.OP_VIPCARD_BUY, parames);
			hasSendBuyMsg = true;
		}
	}

	private void GetRewareOnClickHandler(GameObject target)
	{
		// Only a canpick value of exactly 1 allows the collect request.
		if (canGetVipReward == 1) {
			Dictionary<string, object> parames = new Dictionary<string, object>();
			parames["type"] = 1;
			SendOP (OpManager.OP_USER_VIP_DAY_PACKS,parames);
		}
	}

	private void CardIconOnClickHandler(VipCard card, UISprite spr_CardIcon, VipCardInfo info)
	{
		// The previously selected icon is scaled back to 80 by 100 over 2 seconds and its gold
		// amount is hidden. The new card is then recorded, shows its gold amount and grows to 101
		// by 126.
		if (selectCardIcon != null) {

			iTween.ScaleTo(selectCardIcon.gameObject,iTween.Hash("x",80, "y", 100,"time", 2));
		}

		if (selectCard != null) { 
			selectCard.SetGoldNum(false);
		}
		
		selectCardInfo = info;
		selectCardIcon = spr_CardIcon;
		selectCard = card;
		selectCard.SetGoldNum(true);

		iTween.ScaleTo(selectCardIcon.gameObject,iTween.Hash("x",101, "y", 126,"time", 2));
	}
}
