/*
 * Runs the monarch profile window and its VIP panel. LGAwake wires the buttons, binds a handler to
 * each server reply and hooks the location and VIP tab callbacks. init(id) then opens the window,
 * requests the monarch info, VIP cards and VIP day packs, and sets the salary and VIP state from
 * CommonData.User. Replies come back through the bound handlers, which fill labels and switch the
 * reward and buy states, while Update redraws the VIP countdown each frame from vipLeftTime. The
 * flags hasSendActiveCode and hasSendBuyMsg hold back a second request until the reply arrives,
 * and selectCardInfo, set by a VIP tab click, feeds both the buy confirmation and the buy request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MonarchInfoViewScript : DNWindow
{
    /// <summary>
    /// 君主信息
    /// </summary>
    public UILabel lab_Name;

    public UILabel lab_Rank;

    public UILabel lab_GeneralNum;

    public UILabel lab_CityNum;

    public UILabel lab_Signature;

    public UILabel lab_Mail;

    public UILabel lab_Address;

    public UILabel lab_leftTime;

    public UISprite srp_HeadIcon;

    public GameObject go_Close;

    public GameObject go_ChangeSignature;

    public GameObject go_relocate;

    public GameObject go_GetPayButton;

    public GameObject go_Mail;

    public GameObject go_TitleName;

    public GameObject go_ActiveCode;

    public GameObject pre_UpdatePassWordView;

    private GameObject updatePassWordView;

    public GameObject go_GetReward;

    public GameObject go_ActiveCodeInput;

    public GameObject pre_UpdateHeadIconView;

    private GameObject updateHeadIconView;

    public UIInput go_UIInput;

    public UISprite spr_SalaryBtnBG;

    public UISprite spr_SalaryBtnLabel;

    /// <summary>
    /// Sprite names for the enabled and disabled looks; the BG pair is also used for the gift code
    /// and VIP reward buttons, and the label pair for the salary label.
    /// </summary>
    public string str_CanSelectBGName;

    public string str_NotCanSelectBGName;

    public string str_CanSelectLabelName;

    public string str_NotCanSelectLabelName;

    //添加VIP相关内容
    public UILabel lab_RewardGold;

    public UILabel lab_RewardFood;

    public GameObject go_GetVipReward;

    public GameObject go_BuyVip;

    /// <summary>
    /// VIP card slots, filled in order by VipCardInfoRecvMsgHandler; a reply with more entries than
    /// slots leaves the extra entries unshown.
    /// </summary>
    public List<GameObject> list_VipCard = new List<GameObject>();

    public TapButtonsController VipButtons;

    public GameObject pre_ConfigWindow;

    private List<int> _buffs;

    /// <summary>
    /// Icon id from the last monarch info reply, sent back unchanged when only the signature is
    /// updated.
    /// </summary>
    private int _iconID;

    /// <summary>
    /// Signature text as last shown, which includes the placeholder when the server sent none; it
    /// is restored when an update fails.
    /// </summary>
    private string originalSignature;

    /// <summary>
    /// Set when a gift code is sent and cleared by any reply, so at most one code request is
    /// pending at a time.
    /// </summary>
    private bool hasSendActiveCode;

    private bool isSendMediaMessage;

    /// <summary>
    /// End time of the VIP buff rather than a remaining span; DateTime.MinValue means there is no
    /// VIP buff.
    /// </summary>
    private DateTime vipLeftTime;

    /// <summary>
    /// Checked by Update so that only one user info request goes out when the VIP time has run out.
    /// </summary>
    private bool needRefreshVipTime;

    /// <summary>
    /// Mirrors the canpick field of the last day pack reply and gates the claim request.
    /// </summary>
    private bool canGetVipReward;

    /// <summary>
    /// Buy confirmation window, created from pre_ConfigWindow on the first buy click and reused
    /// after that.
    /// </summary>
    private GameObject go_ConfigWindow;

    /// <summary>
    /// True when the shown monarch is the current user; a head icon click opens the picker only in
    /// that case.
    /// </summary>
    private bool isLocalUser = true;

    private bool beLastBind = true;

    /// <summary>
    /// Card picked on the VIP tabs; it stays null until a tab click matches a button.
    /// </summary>
    private VipCardInfo selectCardInfo;

    /// <summary>
    /// Set when a VIP card purchase is sent and cleared by its reply, whatever the result.
    /// </summary>
    private bool hasSendBuyMsg;

    /// <summary>
    /// Runs once on wake, and the bindings made here stay in place for every later init call.
    /// </summary>
    public override void LGAwake()
    {
        UIEventListener.Get(go_Close).onClick = CloseOnClickHandler;
        UIEventListener.Get(go_ChangeSignature).onClick = ChangeSignatureOnClickHandler;
        UIEventListener.Get(srp_HeadIcon.gameObject).onClick = ChangeHeadOnClickHandler;
        UIEventListener.Get(go_relocate).onClick = RelocateClickHandler;
        UIEventListener.Get(go_GetPayButton).onClick = SalaryOnClickHandler;
        UIEventListener.Get(go_GetReward).onClick = GetRewardOnClick;

        UIEventListener.Get(go_GetVipReward).onClick = GetVipRewardOnClickHandler;
        UIEventListener.Get(go_BuyVip).onClick = BuyVipOnClickHandler;

        Bind(OpManager.OP_USER_MONARCH_INFO, DealMonarchInfoPackage);
        Bind(OpManager.OP_USER_UPDATEINFO, DealUpdateInfoPackage);
        Bind(OpManager.OP_RANK_SALARY, DealSalaryInfoPackage);
        Bind(OpManager.OP_GET_GIFT_BAG, DealGetRewardInfoPackage);
        Bind(OpManager.OP_USER_VIP_CARD, VipCardInfoRecvMsgHandler);
        Bind(OpManager.OP_USER_VIP_DAY_PACKS, VipDayPacksRecvMsgHandler);
        Bind(OpManager.OP_VIPCARD_BUY, VipCardBuyRecvMsgHandler);
        Bind(OpManager.OP_USER_INFO, UserInfoRecvMsgHandler);

        // The callback is assigned with =, so it replaces any listener held before and does not
        // add to it.
        LocationHelper.GetInstance().OnLocationResult = OnLocationResult;

        VipButtons.TapButtonsOnClick = VipButtonOnClick;
    }

    private void Start()
    {
    }

    /// <summary>
    /// 关闭按钮
    /// </summary>
    /// <param name="target"></param>
    private void CloseOnClickHandler(GameObject target)
    {
        Show(false);
    }

    /// <summary>
    /// 显示
    /// </summary>
    /// <param name="id"></param>
    public void init(int id)
    {
        Show(true);
        
        MainControll.GetInstance().HideGuide();
        //请求君主信息包
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // The requested id may belong to another player; the reply decides which controls are
        // shown.
        dic["id"] = id;
        SendOP(OpManager.OP_USER_MONARCH_INFO, dic, true);

		//upVip
		SendOP(OpManager.OP_USER_VIP_CARD, null);
		dic = new Dictionary<string, object>();
		// Type 0 asks for the day pack state without claiming it; GetVipRewardOnClickHandler sends
		// type 1 to claim.
		dic["type"] = 0;
		SendOP(OpManager.OP_USER_VIP_DAY_PACKS, dic);

        // The salary flag in the user data picks the enabled or disabled sprites; MakePixelPerfect
        // then resizes the label sprite to fit the new image.
        if (CommonData.User.salary == true)
        {
            spr_SalaryBtnBG.spriteName = str_CanSelectBGName;
            spr_SalaryBtnLabel.spriteName = str_CanSelectLabelName;
            spr_SalaryBtnLabel.MakePixelPerfect();
        }
        else
        {
            spr_SalaryBtnBG.spriteName = str_NotCanSelectBGName;
            spr_SalaryBtnLabel.spriteName = str_NotCanSelectLabelName;
            spr_SalaryBtnLabel.MakePixelPerfect();
        }

        // If a VIP buff entry exists, it sets the countdown end and gives the gift code button the
        // disabled background. Without one, the countdown stops and the button gets the enabled
        // background.
        if (CommonData.User.buffDic != null && CommonData.User.buffDic.ContainsKey(BuffInfo.BuffType.Vip.ToString()))
        {
            vipLeftTime = CommonData.User.buffDic[BuffInfo.BuffType.Vip.ToString()].eTime.ConvertTimestampToDateTime();
            go_GetReward.GetComponentInChildren<UISprite>().spriteName = str_NotCanSelectBGName;
        }
        else
        {
            vipLeftTime = DateTime.MinValue;
            go_GetReward.GetComponentInChildren<UISprite>().spriteName = str_CanSelectBGName;
        }
    }


    /// <summary>
    /// 君主信息回调
    /// </summary>
    /// <param name="receiveOP"></param>
    /// <param name="msg"></param>
    private void DealMonarchInfoPackage(int receiveOP, Dictionary<string, object> msg)
    {
        // The waiting view is closed before the ret check, so a failed reply also clears it.
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            // Controls that act on the user's own account are shown only when the reply's id
            // matches CommonData.User.id; isLocalUser keeps this result for the head icon click.
            if (GetSafeIntValue(msg, "id") == CommonData.User.id) //判断是自己的君主信息
            {
                NGUITools.SetActive(go_TitleName, true);
                NGUITools.SetActive(go_Mail, true);
                NGUITools.SetActive(go_ChangeSignature, true);
                NGUITools.SetActive(go_GetPayButton, true);
                NGUITools.SetActive(go_ActiveCode, true);
                isLocalUser = true;
                go_UIInput.enabled = true;
                NGUITools.SetActive(go_relocate, true);
            }
            else
            {
                NGUITools.SetActive(go_TitleName, false);
                NGUITools.SetActive(go_Mail, false);
                NGUITools.SetActive(go_ChangeSignature, false);
                NGUITools.SetActive(go_GetPayButton, false);
                NGUITools.SetActive(go_ActiveCode, false);
                go_UIInput.enabled = false;
                isLocalUser = false;
                NGUITools.SetActive(go_relocate, false);
            }
            lab_Name.text = GetSafeStringValue(msg, "name");
            lab_Rank.text = GetSafeStringValue(msg, "officialname");
            lab_GeneralNum.text = GetSafeIntValue(msg, "heronumber").ToString();
            lab_CityNum.text = GetSafeIntValue(msg, "manornumber").ToString();
            lab_Mail.text = GetSafeStringValue(msg, "mail");
            lab_Address.text = GetSafeStringValue(msg, "lbs");
            string signature = GetSafeStringValue(msg, "context");
            // An empty signature is shown as a localized placeholder text instead.
            lab_Signature.text = (signature == string.Empty) ? LanguageManager.GetInstance().Get(1000301) : signature;
            _iconID = GetSafeIntValue(msg, "picid");
            // The head sprite name is the icon id as text, so picid 12 shows the sprite named
            // "12".
            srp_HeadIcon.spriteName = _iconID.ToString();
            originalSignature = lab_Signature.text;
        }
    }


    /// <summary>
    /// 修改签名的请求回调
    /// </summary>
    /// <param name="target"></param>
    private void ChangeSignatureOnClickHandler(GameObject target)
    {
        // Sends the current icon id together with the label text as it stands, so the icon is kept
        // while the signature changes. The reply goes to DealUpdateInfoPackage.
        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic["icon"] = _iconID;
        dic["desc"] = lab_Signature.text;
        SendOP(OpManager.OP_USER_UPDATEINFO, dic, true);
    }

    /// <summary>
    /// 改为签名的回调 或者修改头像的回调
    /// </summary>
    /// <param name="receiveOP"></param>
    /// <param name="msg"></param>
    private void DealUpdateInfoPackage(int receiveOP, Dictionary<string, object> msg)
    {
        // Handles the replies for both signature and head icon changes, because both send
        // OP_USER_UPDATEINFO.
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000191));
            // On success, init reloads the current user's profile, which also sends the VIP
            // requests again, and the scene reloads its user info.
            init(CommonData.User.id);
            SceneGameController.GetInstance().GetUserInfo();
        }
        else
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg, "errmsg"));
            // On failure, the label goes back to the last shown signature, so the edited text is
            // dropped.
            lab_Signature.text = originalSignature;
        }
    }

    /// <summary>
    /// 更改密码按钮
    /// </summary>
    /// <param name="target"></param>
    private void ChangePasswordOnClickHandler(GameObject target)
    {
        if (updatePassWordView == null)
        {
            updatePassWordView = NGUITools.AddChild(gameObject, pre_UpdatePassWordView);
            updatePassWordView.transform.localPosition = new Vector3(0f, 0f, -10f);
        }
        UpdatePWordScript upWordView = updatePassWordView.GetComponent<UpdatePWordScript>();
        upWordView.Show(true);
    }

    /// <summary>
    /// 发送修改头像的请求
    /// </summary>
    /// <param name="target"></param>
    public void ChangeHeadOnClickHandler(GameObject target)
    {
        // Clicks on another player's profile do nothing.
        if (isLocalUser)
        {
            // The picker is created once as a child of this window and then reused. Its handler is
            // set only when empty, so repeated clicks do not replace it.
            if (updateHeadIconView == null)
            {
                updateHeadIconView = NGUITools.AddChild(gameObject, pre_UpdateHeadIconView);
                updateHeadIconView.transform.localPosition = new Vector3(0f, 0f, -10f);
            }
            UpdateHeadIconScript headIconView = updateHeadIconView.GetComponent<UpdateHeadIconScript>();
            if (headIconView.ChangHeadIconHandler == null)
            {
                headIconView.ChangHeadIconHandler = ChangeHeadHandler;
            }
            headIconView.Show(true);
        }
    }

    /// <summary>
    /// 修改头像的请求
    /// </summary>
    /// <param name="index"></param>
    private void ChangeHeadHandler(int index)
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // An index of 0 or less falls back to icon 1, so index 0 sends icon 1 and index 5 sends
        // icon 5. The current signature is sent as well, so it stays unchanged.
        if (index > 0)
        {
            dic["icon"] = index;
        }
        else
        {
            dic["icon"] = 1;
        }
        dic["desc"] = lab_Signature.text;
        SendOP(OpManager.OP_USER_UPDATEINFO, dic, true);
    }

    /// <summary>
    /// 发送重置地址信息的请求
    /// </summary>
    /// <param name="target"></param>
    private void RelocateClickHandler(GameObject target)
    {
        // The result comes back later through OnLocationResult, which closes this waiting view.
        LocationHelper.GetInstance().GetLocation();
        WaitingView.Show();
    }

    /// <summary>
    /// 定位请求的的回调
    /// </summary>
    /// <param name="resultState"></param>
    /// <param name="location"></param>
    private void OnLocationResult(LocationResultState resultState, DNLocationInfo location)
    {
        WaitingView.Close();
        Debug.Log(resultState);
        if (resultState == LocationResultState.LocationSuccess)
        {
            // A success with an empty place name is reported like a failure, and nothing is sent.
            if (location.locationName != string.Empty)
            {
                // Writes a single line of the form "accountID = 1" to LBSInfo.txt; for account 42
                // the text is "42 = 1" followed by a newline.
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic[CommonData.User.accountID.ToString()] = "1";
                string str = string.Empty;
                foreach (KeyValuePair<string, string> item in dic)
                {
                    str += item.Key + " = " + item.Value + "\n";
                }
                str.PersistentDataFile("LBSInfo.txt");

                Dictionary<string, object> dicOP = new Dictionary<string, object>();
                // The coordinates are sent as a list with longitude first, then latitude.
                List<float> lbs = new List<float>();
                lbs.Add(location.longitude);
                lbs.Add(location.latitude);
                dicOP["lbs"] = lbs;
                dicOP["address"] = location.locationName;
                SendOP(OpManager.OP_LBS, dicOP);
                lab_Address.text = location.locationName;
                ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000065));
            }
            else
            {
                ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000064));
            }
        }
        else if (resultState == LocationResultState.ServiceDisable)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000063));
        }
        else
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000064));
        }
    }

    private void SalaryOnClickHandler(GameObject target)
    {
        // The claim is sent only while the user's salary flag is set; otherwise a message window
        // is shown instead.
        if (CommonData.User.salary == true)
        {
            SendOP(OpManager.OP_RANK_SALARY, null, true);
        }
        else
        {
            ConfigWindow.Show(LanguageManager.GetInstance().Get(2000557));
        }
    }

    private void DealSalaryInfoPackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            // Entries 0, 1 and 2 of resource are amounts, and each one is added to the message
            // only when it is above zero.
            List<object> resource = GetSafeListValue(msg, "resource");
            if (resource != null)
            {
                string contentStr = LanguageManager.GetInstance().Get(2000558);
                bool isHadSalary = false;
                // Entry 0 replaces the default text with its own opening instead of appending to
                // it, while entries 1 and 2 append. With resource [0, 50, 0] the message is the
                // default text plus the entry 1 part; with [0, 0, 0] nothing is shown.
                if ((int)resource[0] > 0)
                {
                    contentStr = LanguageManager.GetInstance().Get(2000464) + string.Format(LanguageManager.GetInstance().Get(1000400), resource[0]) + "，";
                    isHadSalary = true;
                }
                if ((int)resource[1] > 0)
                {
                    contentStr = contentStr + LanguageManager.GetInstance().Get(2000466) + string.Format(LanguageManager.GetInstance().Get(1000399), resource[1]);
                    isHadSalary = true;
                }
                if ((int)resource[2] > 0)
                {
                    contentStr = contentStr + "，" + LanguageManager.GetInstance().Get(2000342) + ((int)resource[2]);
                    isHadSalary = true;
                }
                // The flag is cleared whenever a resource list arrives, even if every amount was
                // zero.
                CommonData.User.salary = false;
                if (isHadSalary)
                {
                    ErrorMsgManager.AddErrmsg(contentStr, 2f);
                }
                SceneGameController.GetInstance().GetBaseManiorInfo();
            }
            // The button switches to the disabled look on any successful reply, with or without a
            // resource list.
            spr_SalaryBtnBG.spriteName = str_NotCanSelectBGName;
            spr_SalaryBtnLabel.spriteName = str_NotCanSelectLabelName;
        }
    }

    private void GetRewardOnClick(GameObject target)
    {
        UIInput input = go_ActiveCodeInput.GetComponent<UIInput>();
        // Nothing is sent while a code is still pending or while the input is empty.
        if (!hasSendActiveCode && input.text != string.Empty)
        {
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["playerid"] = CommonData.User.id;
            dic["code"] = go_ActiveCodeInput.GetComponent<UIInput>().text;
            SendOP(OpManager.OP_GET_GIFT_BAG, dic);
            hasSendActiveCode = true;
        }
    }

    private void DealGetRewardInfoPackage(int receiveOP, Dictionary<string, object> msg)
    {
        // Each reward amount above zero adds its own line under the heading text.
        if ((int)msg["ret"] == 0)
        {
            int gold = GetSafeIntValue(msg, "gold");
            int food = GetSafeIntValue(msg, "food");
            int emoney = GetSafeIntValue(msg, "emoney");
            string contentStr = LanguageManager.GetInstance().Get(1000385);
            if (gold > 0)
            {
                contentStr = contentStr + "\n" + LanguageManager.GetInstance().Get(2000464) + gold;
            }
            if (food > 0)
            {
                contentStr = contentStr + "\n" + LanguageManager.GetInstance().Get(2000466) + food;
            }
            if (emoney > 0)
            {
                contentStr = contentStr + "\n" + LanguageManager.GetInstance().Get(2000474) + emoney;
            }
            ErrorMsgManager.AddErrmsg(contentStr);
            // The input is cleared only on success, so a rejected code stays in place for
            // correction.
            go_ActiveCodeInput.GetComponent<UIInput>().text = string.Empty;
            SceneGameController.GetInstance().GetBaseManiorInfo();
        }
        // Reset on every reply, so a rejected code can be sent again.
        hasSendActiveCode = false;
    }

    /// <summary>
    /// 请求回调(Vip信息)
    /// </summary>
    /// <param name="receiveOP"></param>
    /// <param name="msg"></param>
    private void VipCardInfoRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            var goods = GetSafeListValue(msg, "goods");
            if (goods != null)
            {
                var countInt = 0;
                // Entries are matched to card slots by position; countInt keeps counting past the
                // number of slots, but those entries are skipped.
                foreach (Dictionary<string, object> each in goods)
                {
                    VipCardInfo _info = new VipCardInfo(each);
                    if (countInt < list_VipCard.Count)
                    {
                        VipCard _card = list_VipCard[countInt].GetComponent<VipCard>();
                        _card.Init(_info);
                    }
                    ++countInt;
                }
            }
        }
    }

    /// <summary>
    /// 请求回调(Vip日包信息)
    /// </summary>
    /// <param name="receiveOP"></param>
    /// <param name="msg"></param>
    private void VipDayPacksRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
    {
        // The same handler serves the query reply (type 0) and the claim reply (type 1).
        if ((int)msg["ret"] == 0)
        {
            var retList = GetSafeListValue(msg, "resource");
            if (retList != null)
            {
                // Any canpick value other than 0 enables the claim.
                if(GetSafeIntValue(msg, "canpick") == 0)
                {
                    canGetVipReward = false;
                }
                else
                {
                    canGetVipReward = true;
                }
                if (!canGetVipReward)
                    go_GetVipReward.GetComponentInChildren<UISprite>().spriteName = str_NotCanSelectBGName;
                else
                    go_GetVipReward.GetComponentInChildren<UISprite>().spriteName = str_CanSelectBGName;

                // Entries 0 and 1 of resource fill the two reward labels.
                lab_RewardGold.text = "X " + retList[0].ToString();
                lab_RewardFood.text = "X " + retList[1].ToString();
            }
            else
            {
				// A successful reply without a resource list refreshes the manor info, shows a
				// message and turns the claim off.
				SceneGameController.GetInstance().GetBaseManiorInfo();
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000385));
				canGetVipReward = false;
                go_GetVipReward.GetComponentInChildren<UISprite>().spriteName = str_NotCanSelectBGName;
            }
        }
        else
        {
            // A failed reply shows the server's errmsg text.
            ErrorMsgManager.AddErrmsg(msg["errmsg"].ToString());
        }
    }

    void Update()
    {
        // The end time is compared with local time shifted by CommonData.TimeOffset. With 2 days,
        // 3 hours, 4 minutes and 5 seconds left, the label gets 2, "03", "04" and "05"; the day
        // count is not padded.
        if (vipLeftTime != DateTime.MinValue && vipLeftTime.CompareTo(DateTime.Now.Add(CommonData.TimeOffset)) > 0)
        {
            var timeSpan = vipLeftTime.Subtract(DateTime.Now.Add(CommonData.TimeOffset));
            lab_leftTime.text = string.Format(LanguageManager.GetInstance().Get(1000383), timeSpan.Days, timeSpan.Hours.ToString("00"),
                                              timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
        }
        else
        {
            // Once the time is up or no VIP is set, the flag sends at most one user info request,
            // whose reply reads the VIP end time again, and the label shows zero time.
            if (needRefreshVipTime)
            {
                needRefreshVipTime = false;
                SendOP(OpManager.OP_USER_INFO, null);
            }
            lab_leftTime.text = string.Format(LanguageManager.GetInstance().Get(1000383), "0", "00", "00", "00");
        }
    }

    /// <summary>
    /// 请求领取每日奖励
    /// </summary>
    /// <param name="target"></param>
    private void GetVipRewardOnClickHandler(GameObject target)
    {
        // Claims only when the last day pack reply allowed it; the reply comes back through
        // VipDayPacksRecvMsgHandler.
        if (canGetVipReward)
        {
            Dictionary<string, object> dataDic = new Dictionary<string, object>();
            dataDic["type"] = 1;
            SendOP(OpManager.OP_USER_VIP_DAY_PACKS, dataDic);
        }
    }

    /// <summary>
    /// 请求购买
    /// </summary>
    /// <param name="target"></param>
    private void BuyVipOnClickHandler(GameObject target)
    {
        // A current tab index of 0 or less counts as no card chosen, and only a message is shown.
        if(VipButtons.currentSelectButtonIndex > 0)
        {
            // The confirmation window is created once under this window at z -10, and its OK
            // handler is set only once.
            if (go_ConfigWindow == null)
            {
                go_ConfigWindow = NGUITools.AddChild(gameObject, pre_ConfigWindow);
                go_ConfigWindow.transform.localPosition = new Vector3(0, 0, -10f);
            }
            ShopConfigWindowScript configWindow = go_ConfigWindow.GetComponent<ShopConfigWindowScript>();
            if (configWindow.OnSelectOKHandler == null)
            {
                configWindow.OnSelectOKHandler = ItemBuyOnClickHandler;
            }
            // The count input is disabled and the count is fixed at 1, which matches the single
            // card that the buy request sends.
            configWindow.go_Input.GetComponent<UIInput>().enabled = false;
            configWindow.InputEnable(false);
            configWindow.lab_Count.text = "1";
            configWindow.lab_Title.text = LanguageManager.GetInstance().Get(1000382);
            configWindow.lab_Cost.text = selectCardInfo.price.ToString();

            // Money types 0 and 1 pick the two currency icons; any other value leaves the icon
            // from the previous use.
            switch (selectCardInfo.moneyType)
            {
                case 0:
                    configWindow.spr_Icon.spriteName = SpriteName.ShopConfig_InGoldIcon;
                    break;
                case 1:
                    configWindow.spr_Icon.spriteName = SpriteName.ShopConfig_GoldIcon;
                    break;
                default:
                    break;
            }

            configWindow.Show(true);
        }
        else
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000384));
        }
    }

    /// <summary>
    /// 通过控件点击以后判断所选卡信息
    /// </summary>
    /// <param name="index"></param>
    private void VipButtonOnClick(int index)
    {
        // Scans every tab button. If none has the clicked index, the selection stays as it was; if
        // several do, the last one wins.
        foreach (var each in VipButtons.TapButtons)
        {
            if (each.index == index)
                selectCardInfo = each.gameObject.GetComponent<VipCard>().info;
        }
    }

    /// <summary>
    /// 请求购买
    /// </summary>
    private void ItemBuyOnClickHandler(int count)
    {
        // The count argument is not used, and num is always 1. The flag stops a second purchase
        // from going out before VipCardBuyRecvMsgHandler replies.
        if (!hasSendBuyMsg)
        {
            Dictionary<string, object> dataDic = new Dictionary<string, object>();
            dataDic["id"] = selectCardInfo.id;
            dataDic["num"] = 1;
            dataDic["moneytype"] = selectCardInfo.moneyType;
            dataDic["manorid"] = CommonData.CurrentManorId;
            dataDic["senderid"] = CommonData.User.id;
            dataDic["receiver"] = CommonData.User.name;
            SendOP(OpManager.OP_VIPCARD_BUY, dataDic);
            hasSendBuyMsg = true;
        }
    }

    /// <summary>
    /// 请求回调 : 购买结果
    /// </summary>
    /// <param name="receiveOP"></param>
    /// <param name="msg"></param>
    private void VipCardBuyRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
    {
        // On success the confirmation window closes and user info is requested again, so
        // UserInfoRecvMsgHandler can update the VIP end time. The manor info also refreshes, and
        // the day packs are queried again with type 0.
        if ((int)msg["ret"] == 0)
        {
            go_ConfigWindow.GetComponent<ShopConfigWindowScript>().Show(false);
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000165));
            SendOP(OpManager.OP_USER_INFO, null);
            SceneGameController.GetInstance().GetBaseManiorInfo();
            MainControll.GetInstance().ShowGainAllButton();
            Dictionary<string, object> dataDic = new Dictionary<string, object>();
            dataDic["type"] = 0;
            SendOP(OpManager.OP_USER_VIP_DAY_PACKS, dataDic);
        }
        else
        {
            ErrorMsgManager.AddErrmsg(msg["errmsg"].ToString());
        }
        // Cleared after success and failure alike, so the user can try again.
        hasSendBuyMsg = false;
    }

    private void UserInfoRecvMsgHandler(int receiveOP, Dictionary<string, object> msg)
    {
        if ((int)msg["ret"] == 0)
        {
            // The scene controller applies the user data first, so the buff dictionary read below
            // is already updated.
            SceneGameController.GetInstance().DealUserInfoPackager(receiveOP, msg);
            // Unlike init, this only updates the countdown end and leaves the gift code button
            // sprite as it is.
            if (CommonData.User.buffDic != null && CommonData.User.buffDic.ContainsKey(BuffInfo.BuffType.Vip.ToString()))
            {
                vipLeftTime = CommonData.User.buffDic[BuffInfo.BuffType.Vip.ToString()].eTime.ConvertTimestampToDateTime();
            }
            else
            {
                vipLeftTime = DateTime.MinValue;
            }
        }
    }
}
