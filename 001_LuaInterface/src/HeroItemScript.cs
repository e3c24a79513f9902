/*
 * One selectable hero row. Assigning Hero fills the name, level, stat labels and portrait from a
 * SoldierInfo, BSelected swaps the background sprite, and a click on the row reports this item
 * through OnSelectHero.
 */
using UnityEngine;

public class HeroItemScript : DNWindow
{
    public UISprite pic;
    public UILabel lbl_Attack;
    public UILabel lbl_AttackSpeed;
    public UILabel lbl_Defense;
    public UILabel lbl_Governing;
    public UILabel lbl_Health;
    public UILabel lbl_Intelligence;
    public UILabel lbl_Level;
    public UILabel lbl_Name;
    public UILabel lbl_Politic;
    public UILabel lbl_Strength;

    public UISprite bg;

    private SoldierInfo m_hero;
    /// <summary>
    /// Starts true, so setting BSelected to true on a fresh item leaves the background alone; the
    /// sprite only changes when the value changes.
    /// </summary>
    private bool m_bSelected = true;

    public delegate void OnSelectHerodelegate(HeroItemScript selectHero);
    public OnSelectHerodelegate OnSelectHero;

    float fCha = 0.00392f;
    public bool BSelected
    {
        get
        {
            return m_bSelected;
        }
        set
        {
            if (m_bSelected != value)
            {
                m_bSelected = value;
                if (m_bSelected)
                {
                    bg.spriteName = SpriteName.Help_HelpItemSelIcon;
                }
                else
                {
                    bg.spriteName = SpriteName.Help_HelpItemUnSelIcon;
                }
            }
        }
    }

    public SoldierInfo Hero
    {
        get
        {
            return m_hero;
        }

        set
        {
            m_hero = value;
            string content;

            // Every stat label is ": " followed by the number, so Force 120 shows ": 120".
            content = ": ";

            // The name colour depends on the hero's star count through StringOption.
            lbl_Name.text = StringOption.GetHeroNameWithColor(m_hero.SoliderName, m_hero.HeroStar);
            lbl_Level.text = "Lv." + m_hero.Level.ToString();
            lbl_Strength.text = content + m_hero.Force.ToString();
            lbl_Intelligence.text = content + m_hero.Intelligence.ToString();
            lbl_Governing.text = content + m_hero.Control.ToString();
            lbl_Politic.text = content + m_hero.Politics.ToString();
            lbl_Attack.text = content + m_hero.Attack.ToString();
            lbl_Defense.text = content + m_hero.Defend.ToString();
            lbl_Health.text = content + m_hero.Hp.ToString();

            lbl_AttackSpeed.text = content + m_hero.AttackSpeed.ToString();

                pic.spriteName = IconHelper.GetHeroPic(m_hero.PicId);
        }
    } 

    private void Start()
    {
        UIEventListener.Get(gameObject).onClick = HeroItemOnClick;
    }

    /// <summary>
    /// Does nothing when no listener is set; otherwise it passes this item to the listener, which
    /// can then read Hero or set BSelected.
    /// </summary>
    private void HeroItemOnClick(GameObject go)
    {
        if (null != OnSelectHero)
        {
            OnSelectHero(this);
        }
    }
}
