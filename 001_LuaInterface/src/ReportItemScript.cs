/*
 * Shows one battle report row and can start a revenge battle from it. UpdateData fills avatar,
 * sender and level, a location cut to 14 characters, a formatted time and a win or lose icon, and
 * stores the report id and opponent ids; the two-argument form also shows the revenge button for
 * defense reports. See raises ButtonOnClick with the report id. Revenge sends OP_BATTLEFIELD_INFO
 * with the stored opponent ids, and RecvBattle, bound to that op in LGAwake, stores the battle
 * data in CommonData and opens the battle when it contains standby heroes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ReportItemScript : DNWindow
{
    public GameObject See;//查看战报按钮
    public UISprite m_Icon;//头像
    public UILabel m_Area;//投降坐标
    public UILabel m_Date;//时间
    public UILabel m_PlayerName;//玩家姓名
    public UILabel m_Level;//等级
    public UISprite m_IsWin;//成功失败状态
    public GameObject go_Revenge;//复仇按钮

    public delegate void SeeButtonOnClickHandler(int id);
    public SeeButtonOnClickHandler ButtonOnClick;

    private Dictionary<string, object> m_data;
    private int m_id;

    //这个记录下来，以防别人改内存用来发送消息
    private int oppID;
    private int oppFarmID;

    string winIconName = "win";
    string loseIconName = "lose";

    public override void LGAwake()
    {
        UIEventListener.Get(See).onClick = SeeOnClickHandler;
        UIEventListener.Get(go_Revenge).onClick = RevengeOnClickHandler;

        Bind(OpManager.OP_BATTLEFIELD_INFO, RecvBattle);

    }

    private void SeeOnClickHandler(GameObject target)
	{
		if (ButtonOnClick!=null)
		{
			ButtonOnClick(m_id);
		}
	}

    private void RevengeOnClickHandler(GameObject target)
    {
        //发送协议
        var data = new Dictionary<string, object>();
        // Every value comes from fields UpdateData filled, plus the fixed troopsid 0 and type 3
        // and the player's current manor.
        data["id"] = oppID;
        data["troopsid"] = 0;
        data["type"] = 3;
        data["manorid"] = CommonData.CurrentManorId;
        data["oppmanorid"] = oppFarmID;

        SendOP(OpManager.OP_BATTLEFIELD_INFO, data);

        
        
    }

    private void RecvBattle(int receiveOP, Dictionary<string, object> msg)
    {
        // Only ret 0 is handled and any other reply is ignored; ret must hold a boxed int.
        if ((int)msg["ret"] == 0)
        {
            //点击战报中的复仇按钮，回应，有战斗内容的话，进入战斗。
            CommonData.lveDuoInfo.attackedUserid = oppID;//复仇玩家的ID
            CommonData.lveDuoInfo.defdendcity = oppFarmID;//复仇玩家主城编号

            CommonData.CurrentBattleData = BattleData.LoadFromJson(msg);
            // With no standby heroes a localized error is queued and no battle opens, although the
            // opponent ids and battle data are already stored in CommonData.
            if (CommonData.CurrentBattleData.HeroStandby.Count<=0)
            {
                string str = LanguageManager.GetInstance().Get(3000019);
                ErrorMsgManager.AddErrmsg(str);
                return;
            }
            // Opens the battle as WATTYPE_LUEDUO, passing 0 and a null callback.
            SceneGameController.GetInstance().ShowBattleWitBackFunction(
                 CommonData.CurrentBattleData,
                 0,
                 WarType.WATTYPE_LUEDUO,
                 null
                 );
        }
    }

    /// <summary>
    /// 根据状态更新内容
    /// </summary>
	public void UpdateData(Dictionary<string,object> data)
	{

        // Each call first resets to the layout without the revenge button, so a reused row does
        // not keep the button or date offset from an earlier defense report.
        NGUITools.SetActive(go_Revenge, false);//复仇按钮不显示
        m_Date.transform.localPosition = new Vector3(257, -30, -1);//复仇按钮不显示时右移


		m_data = data;
        m_Icon.spriteName = UserInfo.GetHeadNameByPicId(DictionaryUnity.GetSafeIntValue(data, "icon"));
		m_id = DictionaryUnity.GetSafeIntValue(data, "id");
        // Sender name and manor level are each wrapped in NGUI colour markup that [-] closes.
        m_PlayerName.text = "[4f92d6]"
                     + DictionaryUnity.GetSafeStringValue(data, "sender") + "[-]"
                     + " [ff6733]Lv. "
                     + DictionaryUnity.GetSafeIntValue(data, "manorlev") + "[-]";//侵略者等级
        string area = DictionaryUnity.GetSafeStringValue(data, "lbs");
		// Locations longer than 14 characters keep only their first 14, e.g. 20 characters shrink
		// to 14; shorter ones show whole.
		if( area.Length > 14 )
        {
            m_Area.text = area.Substring(0, 14);
		}
		else
        {
			m_Area.text=area;
		}

        DateTime nTime = MathCal.ConvertTimestampToDateTime<int>(DictionaryUnity.GetSafeIntValue(data, "time"));
        m_Date.text = string.Format(LanguageManager.GetInstance().Get(1000274), nTime.Year.ToString("00"), nTime.Month.ToString("00"), nTime.Day.ToString("00"), nTime.Hour.ToString("00"), nTime.Minute.ToString("00"), nTime.Second.ToString("00"));
		
		int result = DictionaryUnity.GetSafeIntValue(data, "result");
		// Only result 1 shows the win icon; every other value shows lose.
		if( result == 1 )
        {
			m_IsWin.spriteName = winIconName;
        }
		else
        {
			m_IsWin.spriteName = loseIconName;
        }

        // These ids are kept for RevengeOnClickHandler and RecvBattle.
        oppID = DictionaryUnity.GetSafeIntValue(data, "oppid");
        oppFarmID = DictionaryUnity.GetSafeIntValue(data, "oppfarmid");
	}

    public void UpdateData(Dictionary<string, object> data, bool IsDefense)
    {
        // The base update runs first and puts the date at x 257, so the shift below leaves defense
        // reports at x 187.
        UpdateData(data);

        if (IsDefense)
        {
            NGUITools.SetActive(go_Revenge, true);
            m_Date.transform.localPosition += new Vector3(-70, 0, 0);
        }
    }
}
