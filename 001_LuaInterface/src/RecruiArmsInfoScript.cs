/*
 * Fills a troop type info panel from a data dictionary. When canrecruit is 1 it shows the lock
 * text and reason and hides the cost box; any other value hides the reason and writes gold, food
 * and pop into the first three m_DemandList entries. Title, icon, description, HP, range and level
 * are set in both cases, and attack and defense pair a localized type label with a coloured
 * number. At the end the dictionary is passed to StringOption.IntroductionArmsMosaic.
 */
using UnityEngine;
using System.Collections.Generic;

public class RecruiArmsInfoScript : LGClass
{

	public UILabel m_Title; //兵种标题
    public UILabel m_Content;//兵种描述
    public UISprite m_Icon;//兵种图标
    public UILabel m_Reason;//解锁理由
    public UILabel lab_HP;//兵种生命值
    public UILabel lab_Atk;//兵种攻击力
    public UILabel lab_Def;//兵种防御力
    public UILabel lab_Length;
    public UILabel lab_Level;//兵种等级
    public int m_Index;//索引值

    public List<PublicItem2Script> m_DemandList;//需求与拥有兵种控件
    public List<string> m_buttonBG;//按钮颜色

    public GameObject IsLock;//是否解锁
    public GameObject Demand;//打包需求和拥有兵种的实际行为控件
    public GameObject ReasonBG;//打包解锁原因背景的实际行为控件

	void Awake ()
	{

	}

	public void UpdateData(Dictionary<string,object> dic)
	{
        //兵种标题
        m_Title.text = DictionaryUnity.GetSafeStringValue(dic, "name") + "  Lv" + DictionaryUnity.GetSafeIntValue(dic, "lev");
        //兵种图片
        m_Icon.spriteName = DictionaryUnity.GetSafeIntValue(dic, "soldierid").ToString();
        m_Icon.MakePixelPerfect();
        //解锁理由
        int canrec = DictionaryUnity.GetSafeIntValue(dic, "canrecruit");
        if (canrec == 1)//无法解锁
        {
            NGUITools.SetActive(IsLock, true);//文字语句显示
            NGUITools.SetActive(Demand, false);//需求框隐藏
            NGUITools.SetActive(ReasonBG, true);//理由背景显示
            m_Reason.text = DictionaryUnity.GetSafeStringValue(dic, "reason");
        }
        else//可以解锁
        {
            NGUITools.SetActive(IsLock, false);//文字语句隐藏
            NGUITools.SetActive(Demand, true);//需求框显示
            NGUITools.SetActive(ReasonBG, false);//理由背景隐藏
            //消耗资源
            PublicItem2Script mt;
            // Entry 0 gets gold, 1 food and 2 pop, so m_DemandList needs at least three entries;
            // the same -1 and false arguments go to each call.
            mt = m_DemandList[0];//第一个需求控件赋值
            mt.UpdateData(DictionaryUnity.GetSafeIntValue(dic, "gold").ToString(), -1, false);
            mt = m_DemandList[1];
            mt.UpdateData(DictionaryUnity.GetSafeIntValue(dic, "food").ToString(), -1, false);
            mt = m_DemandList[2];
            mt.UpdateData(DictionaryUnity.GetSafeIntValue(dic, "pop").ToString(), -1, false);
        }
        //兵种描述
        m_Content.text = DictionaryUnity.GetSafeStringValue(dic, "depict");
        //基本属性
        lab_HP.text = DictionaryUnity.GetSafeIntValue(dic, "hp").ToString();
        // The label text id is 1000290 plus deftype, e.g. deftype 2 reads id 1000292; the value is
        // wrapped in NGUI colour markup that [-] closes.
        lab_Def.text = LanguageManager.GetInstance().Get(1000290 + DictionaryUnity.GetSafeIntValue(dic, "deftype")) + "[057f15]" + DictionaryUnity.GetSafeIntValue(dic, "def").ToString() + "[-]";
        // Same scheme as defense with base 1000280, e.g. atktype 1 reads id 1000281.
        lab_Atk.text = LanguageManager.GetInstance().Get(1000280 + DictionaryUnity.GetSafeIntValue(dic, "atktype")) + "[057f15]" + DictionaryUnity.GetSafeIntValue(dic, "atk").ToString() + "[-]";
        lab_Length.text = DictionaryUnity.GetSafeIntValue(dic, "atklong").ToString();
        lab_Level.text = "Lv." + DictionaryUnity.GetSafeIntValue(dic, "lev").ToString();
        //拆分字符串
        StringOption.IntroductionArmsMosaic(dic);
	}
}
