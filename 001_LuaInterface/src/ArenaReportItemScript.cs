/*
 * Shows one arena battle report row with names, levels, head icons, a Win or Lose sprite and the
 * battle time, and hands the stored report to ButtonOnClick when its button is pressed. setData
 * must run before a click so that m_report is set.
 */
using LuaInterface;
using UnityEngine;

public class ArenaReportItemScript : LGClass
{
    public UILabel lab_Time;
    public UISprite spr_atkHead;
    public UISprite spr_defHead;
    public UILabel lab_atkName;
    public UILabel lab_defName;
    public UILabel lab_atkLevel;
    public UILabel lab_defLevel;
    public UISprite spr_result;
    public GameObject go_Button;
    private ArenaReport m_report;

    public delegate void ButtonOnClickHandler(ArenaReport report);
    public ButtonOnClickHandler ButtonOnClick;


    private void Start()
    {
        // The button only forwards the report; the listener decides what to do with it.
        UIEventListener.Get(go_Button).onClick = ShowReportOnClickHandler;
    }

    public void setData(ArenaReport report)
    {
        this.m_report = report;
        string resultdes;
        if (report.istar > 0 && report.istar <= 5)
        {
            if (report.iswin == 1)
            {
                resultdes = GameBaseConfig.Victory[report.istar - 1];
            }
            else
            {
                resultdes = GameBaseConfig.Fail[report.istar - 1];
            }
        }
        else
        {
            resultdes = GameBaseConfig.Victory[0];
        }

        lab_atkName.text = report.attackname;
        lab_defName.text = report.defendname;
        // Only iswin 1 counts as a win; every other value shows Lose.
        if (report.iswin == 1)
        {
            spr_result.spriteName = "Win";
        }
        else
        {
            spr_result.spriteName = "Lose";
        }
        lab_atkLevel.text = "Lv-" + report.attacklv;
        lab_defLevel.text = "Lv-" + report.defendlv;
        spr_atkHead.spriteName = UserInfo.GetHeadNameByPicId(report.attackicon);
        spr_defHead.spriteName = UserInfo.GetHeadNameByPicId(report.defendicon);
        // The int timestamp is converted by MathCal, then each part is padded to at least two
        // digits and placed into a localized format string; the year keeps all four digits because
        // "00" sets only a minimum width.
        System.DateTime dt = MathCal.ConvertTimestampToDateTime<int>(m_report.time);
        lab_Time.text = string.Format(LanguageManager.GetInstance().Get(1000274), dt.Year.ToString("00"),
            dt.Month.ToString("00"),
            dt.Day.ToString("00"),
            dt.Hour.ToString("00"),
            dt.Minute.ToString("00"),
            dt.Second.ToString("00"));
    }

    private void ShowReportOnClickHandler(GameObject target)
    {
        if (ButtonOnClick != null)
        {
            ButtonOnClick(m_report);
        }
    }
}
