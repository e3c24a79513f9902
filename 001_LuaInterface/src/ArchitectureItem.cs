/*
 * Fills one selectable cell of the build menu, either for a building (Architeture) or for a
 * land-expansion level (ArchitetureExpand). Assigning either property runs the matching reset,
 * which writes the name, description and icon. The reset then shows the cost group with each
 * nonzero cost, or shows the lock, the reason text and a grey background. A cost is drawn in red
 * markup when it exceeds what the current manor (food, gold) or the user (emoney) holds. The two
 * data classes at the end hold the parsed server values, and each can test whether current
 * resources cover its cost.
 */
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

//选择列表的Item
public class ArchitectureItem : DNMenuItem
{
	private int architectureType;//建筑类型
	public UILabel lblarchitectureName;
	public UILabel lblarchitectureDes;
	public UISprite spriteTypePic;
	public UISprite spriteLock;
	public GameObject require;
	public UILabel lblFood;
	public UILabel lblJiu;
	public UILabel lblGold;
	public UISprite spriteFood;
	public UISprite spriteJiu;
	public UISprite spriteGold;
    public UISprite spriteBg;

	public GameObject cannot;
	public UILabel lblReason;

	/// <summary>
	/// Background tint for buildable cells; locked cells use the grey cannotbgColor instead.
	/// </summary>
	Color canbgColor = Color.white;
	Color32 cannotbgColor = new Color32(152, 152, 152, 255);
	
	
	private Architeture m_theArchiteture;
	/// <summary>
	/// The setter redraws the whole cell at once, so the Architeture must be fully filled before it
	/// is assigned.
	/// </summary>
	public Architeture TheArchiteture
	{
		get{return m_theArchiteture;}
		set
        {
            m_theArchiteture = value;
            ResetAll();
        }
	}
	
	/// <summary>
	/// Like TheArchiteture, the setter redraws the cell, here through ResetExpand, so the expansion
	/// record must be complete first.
	/// </summary>
	private ArchitetureExpand m_theExpand;
	public ArchitetureExpand TheExpand
	{
		get{return m_theExpand;}
		set 
        {
            m_theExpand = value;
            ResetExpand();
        }
	}


	/// <summary>
	/// Cells are reused across tabs, so each branch sets visibility for every cost pair, and
	/// nothing from the previous building stays visible.
	/// </summary>
	public void ResetAll()
	{

        lblarchitectureName.text = IconHelper.GetArchitectureNameByTypeId(m_theArchiteture.type);
		

        lblarchitectureDes.text = IconHelper.GetArchitectureDesByTypeId(m_theArchiteture.type);
		// The people bonus and the hp bonus go on one extra line, each only when positive; e.g.
		// addPeople 5 and addhp 0 adds a line with just the people part.
		if(m_theArchiteture.addPeople > 0)
		{
			lblarchitectureDes.text += "\n"+ "[227413]"+LanguageManager.GetInstance().Get(3000039)+" + " + m_theArchiteture.addPeople+"[-]";
			if(m_theArchiteture.addhp > 0)
			{
				lblarchitectureDes.text += "  "+"[227413]"+LanguageManager.GetInstance().Get(3000040)+" + " + m_theArchiteture.addhp+"[-]";
			}
		}
		else if(m_theArchiteture.addhp > 0)
		{
			lblarchitectureDes.text += "\n"+"[227413]"+LanguageManager.GetInstance().Get(3000040)+" + " + m_theArchiteture.addhp+ "[-]";
		}
        // Buildings use icon level 1, while ResetExpand passes type 100 and the expansion level;
        // MakePixelPerfect then sizes the sprite to the new icon.
        spriteTypePic.spriteName = IconHelper.GetArchitectureIconById(m_theArchiteture.type,1,spriteTypePic.atlas);
        spriteTypePic.MakePixelPerfect();
        if (m_theArchiteture.canBeBuild)
        {
            SetCanBeBuild();
            if (m_theArchiteture.requireFoodNum != 0)
            {
                // Food and gold are checked against the current manor and the Jiu cost against the
                // user's emoney; a shortfall wraps the number in NGUI colour markup [FF0000]…[-]
                // so it shows red.
                if (m_theArchiteture.requireFoodNum > CommonData.GetCurrentManor().food)
                {
                    this.lblFood.text = "[FF0000]" + m_theArchiteture.requireFoodNum.ToString() + "[-]";
                }
                else
                {
                    this.lblFood.text = m_theArchiteture.requireFoodNum.ToString();
                }
                NGUITools.SetActive(lblFood.gameObject, true);
                NGUITools.SetActive(spriteFood.gameObject, true);
            }
            else
            {
                // A zero cost hides its label and icon, so only the costs that apply are shown.
                this.lblFood.text = m_theArchiteture.requireFoodNum.ToString();
                NGUITools.SetActive(lblFood.gameObject, false);
                NGUITools.SetActive(spriteFood.gameObject, false);
            }
            if (m_theArchiteture.requireGoldNum != 0)
            {
                if (m_theArchiteture.requireGoldNum > CommonData.GetCurrentManor().gold)
                {
                    this.lblGold.text = "[FF0000]" + m_theArchiteture.requireGoldNum.ToString() + "[-]";
                }
                else
                {
                    this.lblGold.text = m_theArchiteture.requireGoldNum.ToString();
                }
                // With no food and no Jiu cost, gold moves to the left slot; otherwise it sits to
                // the right of the food icon.
                if (m_theArchiteture.requireFoodNum == 0 && m_theArchiteture.requireJiuNum == 0)
                {
                    this.lblGold.gameObject.transform.localPosition = new Vector3(-1, -7, -1);
                    this.spriteGold.gameObject.transform.localPosition = new Vector3(-37, 0, 0);
                }
                else
                {
                    this.lblGold.gameObject.transform.localPosition = new Vector3(30, -7, -1);
                    this.spriteGold.gameObject.transform.localPosition = new Vector3(7, 0, 0);

                }
                NGUITools.SetActive(lblGold.gameObject, true);
                NGUITools.SetActive(spriteGold.gameObject, true);
            }
            else
            {
                this.lblGold.text = m_theArchiteture.requireGoldNum.ToString();
                NGUITools.SetActive(lblGold.gameObject, false);
                NGUITools.SetActive(spriteGold.gameObject, false);
            }
            if (m_theArchiteture.requireJiuNum != 0)
            {
                if (m_theArchiteture.requireJiuNum > CommonData.User.emoney)
                {
                    this.lblJiu.text = "[FF0000]" + m_theArchiteture.requireJiuNum.ToString() + "[-]";
                }
                else
                {
                    this.lblJiu.text = m_theArchiteture.requireJiuNum.ToString();
                }
                NGUITools.SetActive(lblJiu.gameObject, true);
                NGUITools.SetActive(spriteJiu.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(lblJiu.gameObject, false);
                NGUITools.SetActive(spriteJiu.gameObject, false);
            }

        }
        else
        {
            // The cost labels keep their old values here, but SetCannotBeBuild hides the whole
            // require group.
            SetCannotBeBuild();
        }

	}

	/// <summary>
	/// The name is a localized prefix plus the expansion level, and the description formats the
	/// area as size*size, e.g. size 12 gives "12*12".
	/// </summary>
	public void ResetExpand()
	{
        lblarchitectureName.text = LanguageManager.GetInstance().Get(1000158) + m_theExpand.farmExpandLev.ToString();
		string des=m_theExpand.size.ToString()+"*"+m_theExpand.size.ToString();
		lblarchitectureDes.text =string.Format(LanguageManager.GetInstance().Get(1000159),des);
        spriteTypePic.spriteName = IconHelper.GetArchitectureIconById(100,m_theExpand.farmExpandLev,spriteTypePic.atlas);
        spriteTypePic.MakePixelPerfect();
		// Expansions never cost Jiu, so that pair is hidden and gold is given fixed coordinates of
		// its own.
		NGUITools.SetActive(lblJiu.gameObject, false);
		NGUITools.SetActive(spriteJiu.gameObject, false);
		this.lblGold.gameObject.transform.localPosition = new Vector3(-29, -37, -2);
		this.spriteGold.gameObject.transform.localPosition = new Vector3(-49, -40, -1);
		// Only the value 1 counts as expandable. upgradeRequire holds gold at index 0 and food at
		// index 1, each unboxed to int, so the list needs at least two boxed ints here.
		if(m_theExpand.canExpand == 1)
        {
            SetCanBeBuild();
			if((int)m_theExpand.upgradeRequire[1] != 0)
			{
				if((int)m_theExpand.upgradeRequire[1] > CommonData.GetCurrentManor().food)
				{
					this.lblFood.text = "[FF0000]" + m_theExpand.upgradeRequire[1].ToString() + "[-]";
				}
				else
				{
			   	    this.lblFood.text = m_theExpand.upgradeRequire[1].ToString();
				}
				NGUITools.SetActive(lblFood.gameObject, true);
				NGUITools.SetActive(spriteFood.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(lblFood.gameObject, false);
				NGUITools.SetActive(spriteFood.gameObject, false);
			}
			if((int)m_theExpand.upgradeRequire[0] != 0)
			{
				if((int)m_theExpand.upgradeRequire[0] > CommonData.GetCurrentManor().gold)
				{
					this.lblGold.text = "[FF0000]" + m_theExpand.upgradeRequire[0].ToString() + "[-]";
				}
				else
				{
					this.lblGold.text = m_theExpand.upgradeRequire[0].ToString();
				}

				NGUITools.SetActive(lblGold.gameObject, true);
				NGUITools.SetActive(spriteGold.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(lblGold.gameObject, false);
				NGUITools.SetActive(spriteGold.gameObject, false);
			}

        }
		else
		{
            SetCannotBeExpand();
		}
	}
	

    /// <summary>
    /// Shared unlocked look for both resets: lock and reason hidden, costs shown, white background.
    /// </summary>
    private void SetCanBeBuild()
    {
        NGUITools.SetActive(spriteLock.gameObject, false);
        NGUITools.SetActive(cannot, false);
        NGUITools.SetActive(require, true);
        spriteBg.color = canbgColor;
    }

    /// <summary>
    /// Reads the server's reason from the building record, so m_theArchiteture must already be set,
    /// as it is when ResetAll calls this.
    /// </summary>
    public void SetCannotBeBuild()
    {
        NGUITools.SetActive(spriteLock.gameObject, true);
        NGUITools.SetActive(cannot, true);
        NGUITools.SetActive(require, false);
        lblReason.text = m_theArchiteture.reason;
        spriteBg.color = cannotbgColor;
    }

    /// <summary>
    /// Same locked look as SetCannotBeBuild, but the reason comes from the expansion record.
    /// </summary>
    public void SetCannotBeExpand()
    {
        NGUITools.SetActive(spriteLock.gameObject, true);
        NGUITools.SetActive(cannot, true);
        NGUITools.SetActive(require, false);
        lblReason.text = m_theExpand.reason;
        spriteBg.color = cannotbgColor;
    }

}

/// <summary>
/// One building choice parsed in ArchitectureList.InitData; tabs carries both the tab number (tabs
/// / 100) and the sort order within that tab.
/// </summary>
public class Architeture
{
	public int type;
	public int buildingID;
	public int requireFoodNum;
	public int requireGoldNum;
	public int requireJiuNum;
	public string reason;
	public bool canBeBuild;
	public int tabs;
	public int addhp;          // 增加的兵
	public int addPeople;//增加的人
	
	/// <summary>
	/// True only when each of the three costs is at or below current stock; a cost of 0 passes
	/// whenever the stock is not negative.
	/// </summary>
	public bool beResourceEnough
	{
        get
        {
            return requireGoldNum <= CommonData.GetCurrentManor().gold &&
					requireJiuNum <= CommonData.User.emoney &&
					requireFoodNum <= CommonData.GetCurrentManor().food;
        }
	}

   
	
}


/// <summary>
/// One expansion level parsed in ArchitectureList.InitKuodiData.
/// </summary>
public class ArchitetureExpand
{	
	//现在处于几级扩地了
	public int farmExpandLev;
	//升级或则扩展大小
	public int size;
	//扩地需要什么
	public List<object> upgradeRequire;
	//玩家是否可以扩展
	public int canExpand;
	//玩家不能扩展的原因
	public string reason;
	
	/// <summary>
	/// Parses gold from index 0 and food from index 1 through their text, so any boxed whole number
	/// within int range works; a missing list or one with fewer than two entries gives false.
	/// </summary>
	public bool beResourceEnough
	{
		get
		{
			if(upgradeRequire != null && upgradeRequire.Count > 1)
			{
				return (int.Parse(upgradeRequire[0].ToString()) <= CommonData.GetCurrentManor().gold && 
						int.Parse(upgradeRequire[1].ToString()) <= CommonData.GetCurrentManor().food);
			}
			return false;
		}
		
	}
	
    
	
}
