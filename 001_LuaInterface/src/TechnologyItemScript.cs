/*
 * Shows one technology entry in a list. UpdateData fills the name, icon and current effect values,
 * then shows either the cost panel or, when the technology cannot be upgraded, the lock panel with
 * the reason. In the cost panel, gold and food turn red when the current manor lacks them. The
 * background sprite comes from m_BgName, where index 0 is normal, 1 is checked and 2 is locked,
 * and pressing the item tints it until release.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class TechnologyItemScript : LGClass
{
    #region Properties

    public GameObject Demand;
    public GameObject Lock;
    public UISlicedSprite Bg;
    public UISprite Icon;
    public UILabel Reason;
    public UILabel Name;
    public UILabel Effect;
    public List<UILabel> m_DemandList;
    public List<string> m_BgName;

    /// <summary>
    /// Set only when the technology can be upgraded; on the locked path they keep their previous
    /// values.
    /// </summary>
    public bool IsFoodEnough;
    public bool IsGoldEnough;

    public Technology technology;

    #endregion

    #region Behavior

    void Awake()
    {
        // The press handler is bound to the whole item rather than a child button.
        UIEventListener.Get(gameObject).onPress = ItemOnPress;
    }

    /// <summary>
    /// 按下Press事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="state"></param>
    public void ItemOnPress(GameObject go, bool state)
    {
        if (state)
        {
            Bg.color = new Color32(186, 241, 244, 255);
        }
        else
        {
            Bg.color = Color.white;
        }
    }

    public void UpdateData(Technology t)
    {
        technology = t;

        // Same name key as the info dialog: itemId 20305 gives 3030301.
        int name = 3010000 + 100 * (t.itemId / 100) + 1;
        Name.text = LanguageManager.GetInstance().Get(name);
        Icon.spriteName = t.itemId.ToString();
        Icon.MakePixelPerfect();


        StringBuilder sb = new StringBuilder();
        int index = 1;
        foreach (List<int> effect in technology.effects)
        {
            int battle = effect[0];
            int bs = effect[1];

            // Only the current level and values are shown, without the from-to pairs the info
            // dialog uses; other effects still go two per line.
            if (battle == 40)
            {
                Name.text += "  Lv" + effect[1];
            }
            else
            {
                string effectName = LanguageManager.GetInstance().Get(3002000 + battle);
                string str = effectName + ":[648C00]" + bs.ToString() + "[-]";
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

        Effect.text = sb.ToString();
        
        if (t.canUpdate)
        {
            // A cost equal to the manor's stock counts as enough, and only a larger cost is shown
            // in red.
            if (technology.gold > CommonData.GetCurrentManor().gold)
            {
                IsGoldEnough = false;
                m_DemandList[0].text = "[FF0000]" + technology.gold.ToString() + "[-]";
            }
            else
            {
                IsGoldEnough = true;
                m_DemandList[0].text = technology.gold.ToString();
            }

            if (technology.food > CommonData.GetCurrentManor().food)
            {
                IsFoodEnough = false;
                m_DemandList[1].text = "[FF0000]" + technology.food.ToString() + "[-]";
            }
            else
            {
                IsFoodEnough = true;
                m_DemandList[1].text = technology.food.ToString();
            }
            m_DemandList[2].text = technology.exploit.ToString();
            m_DemandList[3].text = Technology.ChangeToTimeFormate(technology.time);
            NGUITools.SetActive(Lock, false);
            NGUITools.SetActive(Demand, true);
            // Puts the background back to the normal sprite, replacing a checked or locked one set
            // earlier.
            NotCheck();
        }
        else
        {
            NGUITools.SetActive(Lock, true);
            Reason.text = technology.reason;
            NGUITools.SetActive(Demand, false);
            Locked();
        }
        
    }

    /// <summary>
    /// 设置该技术是否可以研究
    /// </summary>
    /// <param name="canUpdate"></param>
    private void SetUpdataState(bool canUpdate)
    {
    }

    public void Checked()
    {
        Bg.spriteName = m_BgName[1];
        Bg.MakePixelPerfect();
    }

    public void NotCheck()
    {
        Bg.spriteName = m_BgName[0];
        Bg.MakePixelPerfect();
    }

    public void Locked()
    {
        // m_BgName needs at least three entries for this call.
        Bg.spriteName = m_BgName[2];
        Bg.MakePixelPerfect();
    }
    #endregion
}
