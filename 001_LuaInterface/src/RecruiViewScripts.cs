/*
 * Holds two windows. The recruit window asks the server for a building's soldier types and lists
 * them. The player picks a soldier and a count by clicking selection boxes. The cost panel shows
 * gold, food, population and time scaled by that count, in red where the current manor falls
 * short. Ok sends the recruit order, whose reply sets the building's end time and status. The mail
 * window requests one mail by id and fills the title, sender, date, body and head icon from the
 * reply. It shows buttons by mail type and subtype, and sends the delete, invite-accept, friend,
 * reply and line-up actions for that mail.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using LibUniSWF.IO;

public class RecruiViewScript : DNWindow {

    public List<GameObject> m_BoxList;
    //士兵按钮列表
    public List<GameObject> m_ArmsList;
    // 消耗按钮类表
    public List<PublicItem2Script> m_ConList;
    
    //关闭按钮
    public GameObject Close;
    //确定按钮
    public GameObject Ok;
    public UISprite spr_Icon;
    public UILabel lbl_des;
    public UISprite spr_Solider1;
    public UISprite spr_Solider2;
    public UILabel lab_Solider1;
    public UILabel lab_Solider2;
    
    //建筑ID
    private int _id;
    //士兵ID
    private int _soldierid;
    //数据
    private List<object> _serData;
    //建筑类型id
    private int _houselID;

    //已录用士兵数
    private int _sum = -1;
    //已选士兵
    private int _index = -1;

    public override void LGAwake()
    {
        UIEventListener.Get(Close).onClick = CloseOnClickHandler;
        UIEventListener.Get(Ok).onClick = ConfirmOnClickHandler;
        //绑定服务器回调方法
	Bind(OpManager.OP_MANORS_BUILDING_INFO, ServerResultHandler);
        //录兵
        Bind(OpManager.OP_MANORS_WORK, RecruiServerResultHandler);
        for (int i = 0; i < m_BoxList.Count; i++)
        {
            UIEventListener.Get(m_BoxList[i]).onClick = selectBoxOnClickHandler;
        }
    }

    void ServerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        //关闭等待界面
        WaitingView.Close();
        // ret is cast straight to int, so the reply must carry it as a boxed int; a non-zero ret
        // leaves the window contents from before.
        if ((int)msg["ret"] == 0)
        {
            // 设置主体页面数据
            int type = GetSafeIntValue(msg, "type");
            int level = GetSafeIntValue(msg, "level");
            spr_Icon.spriteName = IconHelper.GetArchitectureIconById(type, level, spr_Icon.atlas);
            lbl_des.text = IconHelper.GetArchitectureDesByTypeId( type);
            // 设置士兵信息
            if (msg.ContainsKey("soldiers"))
            {
                // Each soldier entry goes to the row at the same position in m_ArmsList, so the
                // reply must not list more soldiers than there are rows.
                _serData = msg["soldiers"] as List<object>;
                int count = _serData.Count;
                for (int i = 0; i < count; i++)
                {
                    var item = m_ArmsList[i];
                    Dictionary<string, object> tempInfo = _serData[i] as Dictionary<string,object>;
                    int num=0;
                    // Only the first two soldiers also fill the summary label and sprite pairs;
                    // the sprite name is the soldier id as text, so id 1203 selects sprite "1203".
                    if (i == 0)
                    {
                        num = GetSafeIntValue(tempInfo, "num");
                        lab_Solider1.text = num.ToString();
                        spr_Solider1.spriteName = DictionaryUnity.GetSafeIntValue(tempInfo, "soldierid").ToString();
                        spr_Solider1.MakePixelPerfect();
                    }
                    else if (i == 1)
                    {
                        num = GetSafeIntValue(tempInfo, "num");
                        lab_Solider2.text = num.ToString();
                        spr_Solider2.spriteName = DictionaryUnity.GetSafeIntValue(tempInfo, "soldierid").ToString();
                        spr_Solider2.MakePixelPerfect();
                    }
                    
                    RecruiArmsInfoScript armsData = item.GetComponent<RecruiArmsInfoScript>();
                    armsData.UpdateData(tempInfo);

                    // canrecruit 1 removes the click handler, so that row can't be picked; any
                    // other value makes the row selectable through MenuItemOnClickHandler. The
                    // value is cast to int directly, so the entry must contain it.
                    if ((int)tempInfo["canrecruit"] == 1)
                    {
                        UIEventListener.Get(item).onClick = null;
                    }
                    else
                    {
                        UIEventListener.Get(item).onClick = MenuItemOnClickHandler;
                    }
                }
            }

            // While the beginner guide runs, HideMarsk(false) is called after the window has been
            // filled.
            if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
            {
                BeginnersGuideController.GetInstance().HideMarsk(false);
            }
        }
    }

    void RecruiServerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        int ret = GetSafeIntValue(msg, "ret");
        // On success the local building copy takes the server end time and status 3 before the
        // window closes, and UpdateBuildingInfo then redraws that building.
        if (ret == 0)
        {
            DragObject db = DataManager.GetBuildingByID(_id);
            db.endTime = MathCal.ConvertTimestampToDateTime < string>(msg["etime"].ToString());
            db.houseInfo.status = 3;
            CloseOnClickHandler(gameObject);
			//重新刷新建筑状态
			SceneGameController.GetInstance().UpdateBuildingInfo(_id);

            
        }
        else
        {
            // Failure shows the server's errmsg text and keeps the window open for another try.
            string errmsg = GetSafeStringValue(msg, "errmsg");
            ErrorMsgManager.AddErrmsg(errmsg);
        }
    }


    /// <summary>
    /// 取消按钮响应方法
    /// </summary>
    /// <param name="target"></param>
    void CloseOnClickHandler(GameObject target)
    {
        Show(false);
        // Clears OptionOpen whichever way the window closes, by the Close button or after a
        // successful recruit.
        StateManager.GetInstance().setState(StateType.OptionOpen, false);
    }

    /// <summary>
    /// 确定按钮响应方法
    /// </summary>
    /// <param name="target"></param>
    void ConfirmOnClickHandler(GameObject target)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["manorid"] = CommonData.CurrentManorId;
        msg["houseid"] = _id;
        // 重新获取
        msg["type"] = _soldierid / 100; 
        // type is the soldier id divided by 100 with integer division, so 1203 gives 12;
        // _soldierid and _sum both come from the last box selection.
        msg["num"] = _sum;
        SendOP(OpManager.OP_MANORS_WORK, msg);
    }


    void MenuItemOnClickHandler(GameObject target)
    {
        RecruiArmsInfoScript cso = target.GetComponent(typeof(RecruiArmsInfoScript)) as RecruiArmsInfoScript;
        // 重置选择判断条件
        if (_index != cso.m_Index)
        {
            // Picking a different soldier restarts the count from zero; clicking the same soldier
            // again keeps the current count.
            _sum = 0;
        }
        _index = cso.m_Index;
        //点击士兵选中默认最大个数
        if (_sum < 6)
        {
            // Clicks the box at list position _sum, whose m_Index becomes the new count; once _sum
            // reaches 6, further clicks change nothing. m_BoxList must hold more than _sum
            // entries.
            selectBoxOnClickHandler(m_BoxList[_sum]);
        }
    }

    public void init(int id,int houselid)
	{
		Dictionary<string, object> msg = new Dictionary<string, object>();
		msg["manorid"] = CommonData.CurrentManorId;
		msg["houseid"] = id;
        _houselID = houselid; 
        _id = id;
        SendOP(OpManager.OP_MANORS_BUILDING_INFO, msg,true);
        // Clears the boxes, cost values and Ok before the reply arrives, then resets the soldier
        // and count markers, which the clear step does not touch.
        selectBoxOnClickHandler(null);
        _index = -1;
        _sum = -1;
	}

    #region box点击响应方法
    void selectBoxOnClickHandler(GameObject target)
    {
        // A null target is the reset path used by init; a box target sets the count.
        if (target != null)
        {
            NGUITools.SetActive(Ok, true);
            // 获取消耗指标数据
            RecruiSelectBoxScript rso = target.GetComponent<RecruiSelectBoxScript>();
            // The count follows the clicked box's m_Index, not the number of clicks made.
            _sum = rso.m_Index;

            // 设置主界面
            Dictionary<string, object> tempInfo;
            // Without a chosen soldier, the first soldier entry supplies the costs.
            if (_index == -1 )
            {
                tempInfo = _serData[0] as Dictionary<string, object>;
            }
            else
            {
                 tempInfo = _serData[_index] as Dictionary<string, object>;
            }

            // 如果已经拥有，无消耗数据
            if  ( DictionaryUnity.GetSafeIntValue(tempInfo, "canrecruit") == 0)
            {
                
                // Each cost is the per-soldier value times _sum: with food 20 and _sum 3 the panel
                // shows 60. Time is scaled the same way before being formatted.
                string time = StringOption.TimeMosaic(MathCal.TimeConversion(_sum*DictionaryUnity.GetSafeIntValue(tempInfo, "time")), 2);
                int food = DictionaryUnity.GetSafeIntValue(tempInfo, "food") * _sum;
                int gold = DictionaryUnity.GetSafeIntValue(tempInfo, "gold") * _sum;
                // 消耗人口需要调整
                int pop = DictionaryUnity.GetSafeIntValue(tempInfo, "pop") * _sum;
                PublicItem2Script pcs = m_ConList[0];
                Color color = Color.white;
                // Gold and food turn red when the manor holds less than the total. Population
                // turns red when current pop plus the added pop would pass popmax: pop 95, popmax
                // 100 and 2 soldiers of 3 pop each gives 101, which is over 100.
                if (CommonData.GetCurrentManor().gold < (int)(gold))
                {
                    pcs.UpdateData((gold ).ToString(), -1, false, Color.red);
                }
                else
                {
                    pcs.UpdateData(( gold ).ToString(), -1, false, color);
                }
                pcs = m_ConList[1];
                if (CommonData.GetCurrentManor().food < (int)(food))
                {
                    pcs.UpdateData(( food ).ToString(), -1, false, Color.red);
                }
                else
                {
                    pcs.UpdateData((food ).ToString(), -1, false, color);
                }
                pcs = m_ConList[2];
                if (CommonData.GetCurrentManor().popmax < (CommonData.GetCurrentManor().pop + pop ))
                {
                    pcs.UpdateData((pop ).ToString(), -1, false, Color.red);
                }
                else
                {
                    pcs.UpdateData((pop ).ToString(), -1, false, color);
                }
                pcs = m_ConList[3];
                pcs.UpdateData(time+"", -1, false);

                // Stored for ConfirmOnClickHandler, which derives the request type from it.
                _soldierid = DictionaryUnity.GetSafeIntValue(tempInfo, "soldierid");

                int count = m_BoxList.Count;
                for (int i = 0; i < count; i++)
                {
                    GameObject go1 = m_BoxList[i];
                    rso = go1.GetComponent<RecruiSelectBoxScript>();
                    rso.UpdateBg(_soldierid.ToString());
                    // Boxes below position _sum are marked selected, so _sum 3 marks positions 0
                    // to 2.
                    if (i < _sum)
                    {
                        rso.isSed = true;
                    }
                    else
                    {
                        rso.isSed = false;
                    }
                }


            }

            
        }
        else
        {
            // 点初始化回调 清空所有选择
            int count = m_BoxList.Count;
            // Resets every box, sets each cost entry to "0" and hides Ok, so nothing can be
            // confirmed before a box is picked.
            for (int i = 0; i < count; i++)
            {
                GameObject go = m_BoxList[i];
                RecruiSelectBoxScript rso = go.GetComponent(typeof(RecruiSelectBoxScript)) as RecruiSelectBoxScript;
                rso.isSed = false;
            }
            count = m_ConList.Count;
            for (int i = 0; i < count; i++)
            {
               
                PublicItem2Script pcs = m_ConList[i];
                pcs.UpdateData("0", -1, false);
            }
            NGUITools.SetActive(Ok, false);
        }
    }
    #endregion
}

/// <summary>
/// Mail reading window. SendSee stores the mail id and its reply runs UpdateData, which stores the
/// sender id and icon that the delete, reply, friend and invite actions send.
/// </summary>
public class SeeMailViewScript : DNMonoBehaviour
{
    public GameObject Title;
    public GameObject Form;
    public GameObject Date;
    public GameObject Content;
    public UISprite HeadIcon;

    public GameObject Cancel;
    public GameObject m_ButtonDelete;
    public GameObject m_ButtonReply;
    public GameObject m_ButtonAddFriend;
    public GameObject m_ButtonAgreeInvite;
    public GameObject go_LineUp;

    private UILabel _title;
    private UILabel _from;
    private UILabel _date;
    private UILabel _content;
    //所查收邮件ID
    private int _mailID;
    //发件人ID
    private int _senderID;
    //图标ID
    private int _HeadID;
    //邮件类型
    private int MailType;

    public override void LGAwake()
    {
        // Caches the four labels once; UpdateData and the friend and reply actions read them
        // later.
        _title = (UILabel)Title.GetComponent(typeof(UILabel));
        _from = (UILabel)Form.GetComponent(typeof(UILabel));
        _date = (UILabel)Date.GetComponent(typeof(UILabel));
        _content = (UILabel)Content.GetComponent(typeof(UILabel));
        UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
        UIEventListener.Get(m_ButtonDelete).onClick = DeleteOnClickHandler;
        UIEventListener.Get(m_ButtonAgreeInvite).onClick = AgreeInviteOnClickHandler;
        UIEventListener.Get(m_ButtonAddFriend).onClick = AddFriendOnClickHandler;
        UIEventListener.Get(m_ButtonReply).onClick = ReplyOnClickHandler;
        UIEventListener.Get(go_LineUp).onClick = LineUpOnClickHandler;
        Bind(OpManager.OP_Mail_SEE_INFO, ServerResultHandler);
        Bind(OpManager.OP_MAIL_INVITED, InviteResultHandler);
    }

    void ServerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        UpdateData(msg);
    }

    void InviteResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        // ret is cast directly to int. On 0 a success message shows and the window hides;
        // otherwise the server's errmsg shows and the window stays open.
        if ((int)(msg["ret"]) == 0)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000169));
            NGUITools.SetActive(gameObject, false);           
        }
        else
        {
            ErrorMsgManager.AddErrmsg(GetSafeStringValue(msg,"errmsg"));
        }
    }

    void CancelOnClickHandler(GameObject target)
    {        
        NGUITools.SetActive(gameObject, false);
    }

    //查看邮件
    public void SendSee(int id)
    {
        // The id is kept for DeleteMail, which sends it back as the only entry of its id list.
        _mailID = id;
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = id;
        SendOP(OpManager.OP_Mail_SEE_INFO, msg);
    }
    //更新数据
    public void UpdateData(Dictionary<string, object> data)
    {
        _title.text = GetSafeStringValue(data, "title");
        _from.text = GetSafeStringValue(data, "sender");
        _content.text = GetSafeStringValue(data, "content");
        // senderID is the target for invite acceptance, friend requests and replies.
        _senderID = GetSafeIntValue(data, "senderID");

        // time is cast directly to int, so the reply must hold it as a boxed int timestamp. Each
        // date part is padded to two digits, so 5 becomes "05", before it fills the localized
        // format.
        DateTime date = MathCal.ConvertTimestampToDateTime((int)data["time"]);
        _date.text = string.Format(LanguageManager.GetInstance().Get(1000274),  date.Year.ToString("00"), date.Month.ToString("00"), date.Day.ToString("00"),
                                           date.Hour.ToString("00"), date.Minute.ToString("00"), date.Second.ToString("00"));

        MailType = GetSafeIntValue(data, "type");
        
        // Both buttons start hidden on every update and are shown again only by the matching type
        // and subtype below. The friend and reply buttons are not reset here, so a type other than
        // 1 or 2 keeps their previous state.
        NGUITools.SetActive(m_ButtonAgreeInvite, false);
        NGUITools.SetActive(go_LineUp, false);

        switch (MailType)
        {
            case 1:  //系统邮件
                NGUITools.SetActive(m_ButtonAddFriend,false);
                NGUITools.SetActive(m_ButtonReply, false);               
                int subtype = GetSafeIntValue(data, "subtype");
                if (subtype==1)  //切磋
                {
                    NGUITools.SetActive(go_LineUp, true);
                }
                break;
            case 2:  //收件箱
                NGUITools.SetActive(m_ButtonAddFriend, true);
                NGUITools.SetActive(m_ButtonReply, true);               
                subtype = GetSafeIntValue(data, "subtype");
                if (subtype == 2)  //入驻邀请
                {
                    //邮件类型为入驻邀请时，需要有邀请按钮
                    NGUITools.SetActive(m_ButtonAgreeInvite, true);
                }
                break;
            default:
                break;
        }

        int tempHeadID=GetSafeIntValue(data, "icon");
        // Icon ids below 1 or above the atlas sprite count fall back to 1, so 0 or a value past
        // the count both show picture 1; the kept value is also passed to the friend window.
        if (tempHeadID > HeadIcon.atlas.spriteList.Count || tempHeadID < 1)
        {
            tempHeadID = 1;
        }
        _HeadID = tempHeadID;
        HeadIcon.spriteName = UserInfo.GetHeadNameByPicId(tempHeadID);
    }

    void AgreeInviteOnClickHandler(GameObject target)
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = _senderID;
        msg["invitedid"] = CommonData.User.id;
        SendOP(OpManager.OP_MAIL_INVITED, msg);
    }

    //加好友
    void AddFriendOnClickHandler(GameObject target)
    {
        MailFriendWindowScript.Show(_from.text,_senderID,gameObject,_HeadID);
    }
    //删除邮件
    void DeleteOnClickHandler(GameObject target)
    {
        MailConfigWindowScript.Show(LanguageManager.GetInstance().Get(1000141), new MailConfigWindowScript.OKBtn_OnClickDel(DeleteMail));
    }
    
    //切磋
    void LineUpOnClickHandler(GameObject target)
    {
        MainControll.GetInstance().LineUp();
    }

    void DeleteMail()
    {
        Dictionary<string, object> msg = new Dictionary<string, object>();
        List<int> idList = new List<int>();
        idList.Add(_mailID);
        msg["ids"] = idList;
        msg["playerid"] = CommonData.User.id; //玩家Id
        msg["type"] = 0;
        // Deletion is sent without waiting for its reply. The mail view is then reinitialized at
        // once, with init(0) for type 1 and init(1) for type 2; any other type skips this.
        SendOP(OpManager.OP_Mail_DEL, msg);

        GameObject go = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MailView);
        MailViewScript mvs = (MailViewScript)go.GetComponent(typeof(MailViewScript));
        switch (MailType)
        {
            case 1:
                mvs.init(0);
                break;
            case 2:
                mvs.init(1);
                break;
            default:
                break;
        }

        NGUITools.SetActive(gameObject, false);
    }
    
    //回复
    void ReplyOnClickHandler(GameObject target)
    {
        WriteMailWindowScript.Show(_from.text,_senderID);
    }

}
