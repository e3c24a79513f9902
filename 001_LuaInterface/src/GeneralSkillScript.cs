/*
 * Drives a hero skill window. It shows the hero's current skill and generated skill slots, lists
 * skill books from the bag in a paged grid, and lets the player study a chosen book. Server
 * replies reach handlers bound in Start to operation codes. init requests the bag once, until
 * Close resets the flag. DealSkillBooksPackage parses the reply into m_package and rebuilds the
 * grid, and a successful study reply refreshes the hero and requests the bag again. Clicking a
 * cell stores its item in m_CurrentSelectItem, shows a tip and reveals the learn button that
 * LearnBtnOnClickHandler responds to.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MotionFrame;

public class GeneralSkillScript : DNWindow
{
    public GameObject go_CheckBox;
    public UIDraggablePanel dp_PackageItemList;
    public GameObject go_PackageItemPrefab;
    public PageMarkScript pms_PageMark;
    public GameObject go_LearnBtn;
    public UISprite spr_CurrentSkillIcon;
    public List<GameObject> list_GenSkill;


    /// <summary>
    /// A single highlight frame is cloned once in Start and moved onto whichever cell is clicked.
    /// </summary>
    private GameObject m_PackageCheckBox;
    private ArrayList m_ItemList;

    private bool m_hasGetData = false;
    private Package m_package;
    private int m_PageIndex;
    private int m_TotalPageNum;
    private PackageItem m_CurrentSelectItem;
    private Skill currentSkill;
    private HeroInfo heroInfo;
    /// <summary>
    /// Layout parameters for PublicViewCreate are filled in Start: 2 rows by 4 columns of 90 by 85
    /// cells. That makes 8 cells per page, matching m_PageNum.
    /// </summary>
    private Dictionary<string, int> m_listData = new Dictionary<string,int>();
    private int m_PageNum = 8;
    void Start()
    {
        Bind(OpManager.OP_BAG_INFO, DealSkillBooksPackage);
		Bind(OpManager.OP_GENERAL_SKILL_STUDY, DealSkillStudyPackage);
		Bind(OpManager.OP_GENERAL_GENSKILL_STUDY,DealLearnGenSkillHandler);
		Bind (OpManager.OP_HERO_SINGLEINFO,DealHeroInfoPackage);
        
        m_PackageCheckBox = NGUITools.AddChild(dp_PackageItemList.gameObject, go_CheckBox);
        NGUITools.SetActive(m_PackageCheckBox, false);

        m_listData["row"] = 2;
        m_listData["cols"] = 4;
        m_listData["width"] = 90;
        m_listData["height"] = 85;
        m_listData["direction"] = 1;

		UIEventListener.Get(go_LearnBtn).onClick = LearnBtnOnClickHandler;
		UIEventListener.Get(spr_CurrentSkillIcon.gameObject).onClick = CurrentSkillOnClick;

        // The learn button stays hidden until a bag item with data is clicked, so
        // m_CurrentSelectItem is set before the button can be pressed.
        NGUITools.SetActive(go_LearnBtn, false);


    }


    public void init()
    {		
        // The bag request is sent only once per opening; Close clears the flag so the next init
        // fetches again. InitUI redraws the skills on every call.
        if (!m_hasGetData)
        {
            SendPackageEquipmentMessage();
            m_hasGetData = true;
        }


        InitUI();
    }

    private void SendPackageEquipmentMessage()
    {
        Dictionary<string, object> p = new Dictionary<string, object>();
        // These fixed request fields are sent as they are. Paging is done locally from the total
        // in the reply's pageinfo.
        p["tab"] = 3;
        p["perpage"] = 0;
        p["page"] = 0;
        SendOP(OpManager.OP_BAG_INFO, p, true);
    }


    public void InitUI()
    {
        InitUI(GeneralListController.GetInstance().hi_CurrentHero);
    }

    public void InitUI(HeroInfo hero)
    {	
		ShowHeroSkill (hero);
    }

	void ShowHeroSkill(HeroInfo hero)
	{
		heroInfo=hero;
		if (hero.skills.Count > 0)
		{
			
			// The last entry of the skills list is shown as the current skill. With an empty list
			// the icon and currentSkill keep whatever they last held.
			currentSkill=hero.skills[hero.skills.Count - 1];
			spr_CurrentSkillIcon.spriteName = IconHelper.GetSkillIconByID(currentSkill.skillid);
			spr_CurrentSkillIcon.MakePixelPerfect();
		}
		// Slots past the end of genSkillList are hidden.
		for(int i=0;i<list_GenSkill.Count;i++)
		{
			if(i<hero.genSkillList.Count)
			{
				NGUITools.SetActive(list_GenSkill[i],true);
				SkillItemScript skillItemScript=list_GenSkill[i].GetComponent<SkillItemScript>();
				skillItemScript.Set(hero.genSkillList[i]);
			
			}
			else
			{
				NGUITools.SetActive(list_GenSkill[i],false);
			}
		}
	}


    public void DealSkillBooksPackage(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        // WaitingView is closed before ret is checked, so the waiting view also goes away on
        // failure. A nonzero ret leaves m_package and the grid as they were.
        int retid = (int)msg["ret"];
        if (retid == 0)
        {
            m_package = new Package();
            m_package.items = new List<PackageItem>();

            if (msg.ContainsKey("pageinfo"))
            {
                // Without pageinfo, the Package fields keep whatever a new Package starts with.
                object pageinfoObj = DictionaryUnity.GetSafeKeyValue(msg,"pageinfo");
                if (pageinfoObj != null)
                {
                    Dictionary<string, object> pageinfo = pageinfoObj as Dictionary<string, object>;
                    m_package.now = DictionaryUnity.GetSafeIntValue(pageinfo,"now");
                    m_package.max = DictionaryUnity.GetSafeIntValue(pageinfo, "max");
                    m_package.perpage = DictionaryUnity.GetSafeIntValue(pageinfo, "perpage");
                    m_package.total = DictionaryUnity.GetSafeIntValue(pageinfo, "total");
                }
            }

            if (msg.ContainsKey("items"))
            {
                List<object> items = DictionaryUnity.GetSafeListValue(msg, "items");
                if (items != null)
                {
                    foreach (Dictionary<string, object> item in items)
                    {
                        PackageItem it = new PackageItem();
                        it.id =DictionaryUnity.GetSafeIntValue(item, "id");
                        it.itemid = DictionaryUnity.GetSafeIntValue(item, "itemid");
                        it.name = DictionaryUnity.GetSafeStringValue(item, "name");
                        it.description = DictionaryUnity.GetSafeStringValue(item, "description");
                        it.num = DictionaryUnity.GetSafeIntValue(item, "num");
                        it.sellprice =DictionaryUnity.GetSafeIntValue(item, "sellprice");
                        List<object> temp = DictionaryUnity.GetSafeListValue(item, "repairprice");
                        // repairprice is always a three-element array. It is filled only when the
                        // reply list has more than two entries; otherwise it stays all zeros.
                        it.repairprice = new int[3];
                        if (temp != null&&temp!=null && temp.Count > 2)
                        {
                            it.repairprice[0] = (int)temp[0];
                            it.repairprice[1] = (int)temp[1];
                            it.repairprice[2] = (int)temp[2];
                        }
                        m_package.items.Add(it);
                    }
                }
            }
            m_package.type = ItemType.Equipment;
            ShowPackageSkillBooks();

        }
    }


	
	void ShowPackageSkillBooks()
    {
        // Old cells are destroyed before the new grid is built on the same panel.
        ClearPackageData();

        m_ItemList = new ArrayList();
        m_ItemList = PublicViewCreate.CreateListView(m_listData, dp_PackageItemList.gameObject, go_PackageItemPrefab);
        m_TotalPageNum = 1;
        // The page count is the total divided by 8, rounded up. A total of 17 gives 17/8 = 2 with
        // remainder 1, so 3 pages; a total of 8 or less stays at 1 page.
        if (m_package.total > m_PageNum)
        {
            m_TotalPageNum = m_package.total / m_PageNum;
            if (m_package.total % m_PageNum != 0)
            {
                m_TotalPageNum++;
            }

            for (int i = 1; i < m_TotalPageNum; i++)
            {
                // Each extra page is offset by width*8/2*i, which is 90*8/2 = 360 per page. This
                // is the same 360 that PackageItemOnClickHandler subtracts per page index.
                Vector3 v3 = new Vector3(m_listData["width"] * m_PageNum / 2 * i, 0, 0);
                m_ItemList = PublicViewCreate.AddListView(m_listData, dp_PackageItemList.gameObject, go_PackageItemPrefab, v3, m_ItemList);
            }
        }

        // Cell i shows items[i]. A cell without a GeneralPackageItemScript gets neither data nor a
        // click handler.
        for (int i = 0; i < m_package.total; i++)
        {
            GameObject cell = m_ItemList[i] as GameObject;
			GeneralPackageItemScript itemScript = cell.GetComponent<GeneralPackageItemScript>();
            if (itemScript != null)
            {
                itemScript.SetData(m_package.items[i]);
                UIEventListener.Get(cell).onClick = PackageItemOnClickHandler;
            }
        }

        // The page index is reset to the first page, and the page marker is rebuilt with the new
        // count.
        m_PageIndex = 0;
        pms_PageMark.init(m_TotalPageNum);
    }



	
	public void ClearPackageData()
    {
		GeneralPackageItemScript[] list = dp_PackageItemList.GetComponentsInChildren<GeneralPackageItemScript>();
        if (list != null)
        {
            foreach (GeneralPackageItemScript child in list)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void PackageItemOnClickHandler(GameObject target)
    {
        // The highlight copies the cell's local position, so it lands on the cell in the panel's
        // coordinate space.
        m_PackageCheckBox.transform.localPosition = target.transform.localPosition;
        NGUITools.SetActive(m_PackageCheckBox, true);
		GeneralPackageItemScript item = target.GetComponent<GeneralPackageItemScript>();


        if (item.GetData() != null)
        {
            m_CurrentSelectItem = item.GetData();
			// The tip's x is the cell x plus 130, minus 360 per page index. Any result over 300 is
			// clamped to 200: a cell at x 200 on page 0 gives 330, which becomes 200, while a cell
			// at 100 gives 230 and keeps it. The tip sits 75 below the cell at z -180.
			float vx=target.transform.localPosition.x + 130-m_PageIndex*360;
			Vector3 v3 =new Vector3((vx>300?200:vx), target.transform.localPosition.y - 75, -180);
            ShowTip(item.GetData(), v3);
            NGUITools.SetActive(go_LearnBtn, true);
        }
    }

    private void ShowTip(PackageItem item,Vector3 vector)
    {
        Dictionary<string, string> p = new Dictionary<string, string>();
        p["name"] = PackageItem.GetNameByItemID(item.itemid);
        p["itemid"] = item.itemid.ToString();
        p["description"] = PackageItem.GetDescriptionByItemID(item.itemid);
        p["info"] = LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(item.itemid.ToString()) + "\n";

        // Characters 1 and 2 of the item id's decimal text are shown as a level, with "00" shown
        // as "0". For example, id 10512 shows "05". An id with fewer than three digits makes
        // Substring throw.
        string type = item.itemid.ToString().Substring(1, 2);
		p["info"] += LanguageManager.GetInstance().Get(2000203) + (type == "00"?"0":type) + "\n";
        p["info"] += string.Format(LanguageManager.GetInstance().Get(2000204), item.sellprice);
        p["info"] += LanguageManager.GetInstance().Get(1000170);


        TipViewScript.GetInstance().ShowView(p,false, vector);		
    }
	private void LearnBtnOnClickHandler(GameObject target)
	{
		// The hundreds digit of itemid is taken as the book level: 10512 / 100 = 105, and 105 % 10
		// = 5. A level 5 book is refused when the hero's first skill is already level 6 or higher.
		int skillBookItemLevel=m_CurrentSelectItem.itemid / 100 % 10;
		HeroInfo heroInfo = GeneralListController.GetInstance().hi_CurrentHero;
		if(heroInfo.skills!=null&&heroInfo.skills.Count>0)
		{
			if(skillBookItemLevel+1<=heroInfo.skills[0].level)
			{
				ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(2000576));
				return;
			}
		}
		Dictionary<string, object> p = new Dictionary<string, object>();
		// The hero is sent by its id, and the book by its bag entry id rather than its itemid.
		p["heroid"] = GeneralListController.GetInstance().hi_CurrentHero.id;
        p["skillbookid"] = m_CurrentSelectItem.id;
		SendOP(OpManager.OP_GENERAL_SKILL_STUDY, p, true);
	}

	void CurrentSkillOnClick(GameObject target)
	{
		if(currentSkill!=null)
		{
			Dictionary<string, string> p = new Dictionary<string, string>();
			p["name"] = PackageItem.GetSkillNameBySkillID(currentSkill.skillid);
			p["skillid"] = currentSkill.skillid.ToString();
			p["skilllev"] = currentSkill.level.ToString();
			p["description"] = PackageItem.GetSkillDescriptionBySkillID(currentSkill.skillid);
			
			// The cooldown is divided by 1000 before formatting. The tip is placed at a fixed
			// position, with the flag set to true for skill tips.
			string info = string.Format(LanguageManager.GetInstance().Get(1000309),currentSkill.colddown / 1000) + "\n";
            info += string.Format(LanguageManager.GetInstance().Get(1000310), currentSkill.skilldamage) + "\n";
			p["property"] = info;
			
			info = LanguageManager.GetInstance().Get(2000203) + currentSkill.level.ToString() + "\n";
			info += LanguageManager.GetInstance().Get(2000208) + PackageItem.GetSkillProBySkillID((currentSkill.skillid.ToString()));
			
			p["info"] = info;

			Vector3 vector = new Vector3(190,50,-180);
			
			TipViewScript.GetInstance().ShowView(p,true, vector);
		}
	}
	


	
	
	
	void DealSkillStudyPackage(int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close();
		int retid=(int)msg["ret"];
		if(retid==0)
		{
			// On success the hero is refreshed through GeneralViewScript, and the grid is rebuilt
			// from a fresh bag reply.
			GeneralViewScript.GetInstance().SendGetHeroInfoMessage();
		    SendPackageEquipmentMessage();
		}
	}

    public void Close()
    {
        // Clearing the flag makes the next init request the bag again.
        m_hasGetData = false;
    }


	private void EquipBtnOnClickHandler(GameObject targer)
	{
		if (heroInfo!=null) 
		{
			Dictionary<string, object> p = new Dictionary<string, object>();
			p["heroid"] = heroInfo.heroid;
			SendOP(OpManager.OP_GENERAL_GENSKILL_STUDY, p);
		}
	}

	/// <summary>
	/// On failure the server's errmsg is shown; on success the hero is fetched again so the
	/// generated skill slots redraw.
	/// </summary>
	private void DealLearnGenSkillHandler(int receiveOP, Dictionary<string, object> msg)
	{
		int ret = (int)msg["ret"];
		if(ret==0)
		{
			GetHeroInfo();
		}
		else
		{
			ErrorMsgManager.AddErrmsg(msg["errmsg"].ToString());
		}
		
	}


	private void GetHeroInfo()
	{
		Dictionary<string,object>p=new Dictionary<string, object>();
		// heroid is sent under the key "id".
		p["id"]=heroInfo.heroid;
		SendOP(OpManager.OP_HERO_SINGLEINFO,p);
	}

	
	private void DealHeroInfoPackage(int receiveOP, Dictionary<string, object> msg)
	{
		int ret=(int)msg["ret"];
		if(ret==0)
		{
			// This local variable shadows the field. ShowHeroSkill then stores the parsed hero
			// into the field.
			HeroInfo heroInfo=HeroInfo.LoadFromJson(msg);
			
			// The parsed hero replaces the data on the selected head item, when that item has the
			// component, and the controller's current hero.
			GeneralHeadItemScript generalHeadItemScript=GeneralListController.GetInstance().m_CurrentSelectHero.GetComponent<GeneralHeadItemScript>();
			
			if(generalHeadItemScript!=null)
			{
				generalHeadItemScript.m_HeroData=heroInfo;
			}
			
			GeneralListController.GetInstance().hi_CurrentHero=heroInfo;
			ShowHeroSkill(heroInfo);
		}
		
		
	}	
}
