/*
 * Fills a technology's upgrade dialog: the name, the current and next icons, each effect as a
 * from-to pair, and the gold, food, exploit and time costs. The close and OK buttons only raise
 * events for subscribers; close also hides the dialog, while OK leaves hiding to its subscribers.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class TechnologyInfoViewScript : LGClass
{
    #region Static

    #endregion

    #region Properties

    public GameObject Close;
    public GameObject Ok;

    public UISprite NowIcon;
    public UISprite NextIcon;
    public UILabel Name;
    public UILabel Effect;
    public List<UILabel> m_DemandList;

    public Technology technology;

    public delegate void ColseClickDelegate();

    public event ColseClickDelegate CloseClickHandler;

    public delegate void OkClickDelegate();

    public event OkClickDelegate OkClickHandler;

    #endregion

    #region Behavior

    void Awake()
    {
        UIEventListener.Get(Close).onClick = CloseOnClickHandler;
        UIEventListener.Get(Ok).onClick = OkOnClickHandler;
    }

    public void UpdateData(Technology t)
    {
        technology = t;

        // The name key drops the last two digits of itemId: 20305 gives 3010000 + 20300 + 1 =
        // 3030301. The next icon is the sprite named itemId + 1.
        int name = 3010000 + 100 * (t.itemId / 100) + 1;
        Name.text = LanguageManager.GetInstance().Get(name);
        NowIcon.spriteName = t.itemId.ToString();
        NowIcon.MakePixelPerfect();
        NextIcon.spriteName = (t.itemId + 1).ToString();
        NextIcon.MakePixelPerfect();
        StringBuilder sb = new StringBuilder();
        int index = 1;
        foreach (List<int> effect in technology.effects)
        {
            int battle = effect[0];
            int bs = effect[1];
            // Effect kind 40 is the level and is appended to the name as Lv a -> Lv b. Other kinds
            // are listed two per line, with a gap after odd-numbered entries and a newline after
            // even-numbered ones.
            if (battle == 40)
            {
                //等级直接加在创建的地方
                Name.text += ("  Lv" + effect[1] + "->  Lv" + effect[2]);
            }
            else
            {
                string effectName = LanguageManager.GetInstance().Get(3002000 + battle);
                string str = effectName + ":[648C00]" + bs.ToString() + "->" + effect[2].ToString() + "[-]";
                if (index % 2 == 0)
                {
                    str += "\n";
                }
                else
                {
                    str += "     ";
                }
                sb.Append(str);
                index++;
            }
        }

        // The four demand labels must exist, in the order gold, food, exploit, time.
        Effect.text = sb.ToString();
        m_DemandList[0].text = technology.gold.ToString();
        m_DemandList[1].text = technology.food.ToString();
        m_DemandList[2].text = technology.exploit.ToString();
        m_DemandList[3].text = Technology.ChangeToTimeFormate(technology.time);
    }

    void CloseOnClickHandler(GameObject target)
    {
        if (CloseClickHandler != null)
        {
            CloseClickHandler();
        }
        // Subscribers run before the dialog is hidden.
        NGUITools.SetActive(gameObject, false);
    }

    void OkOnClickHandler(GameObject target)
    {
        if (OkClickHandler != null)
        {
            OkClickHandler();
        }
    }
    #endregion
}
