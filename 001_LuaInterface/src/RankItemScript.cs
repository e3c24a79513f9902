/*
 * Fills and drives one row of a ranking list. Init reads the rank, score, player and, for hero
 * rankings, hero data from a server dictionary and sets the labels and medal sprite. Clicking the
 * name or level opens a hero tip or a friend window whose buttons send a friend request, open mail
 * or ask for the player's manor id. Replies bound in LGAwake arrive at AddSerResultHandler and
 * RecvManorsID. Init must run before any click, since the handlers read curType and player_Info.
 */
using UnityEngine;
using System.Collections.Generic;
using Global;

public class RankItemScript : DNWindow {

	//=========================
	//Player_control
	public UISprite spr_RankBg;	
	public UILabel lab_Rank;
	public UILabel lab_Name;
	public UILabel lab_Score;
	/// <summary>
	/// Medal sprites used for ranks 1, 2 and 3.
	/// </summary>
	public string str_FirstBGSpriteName;
	public string str_SecondBGSpriteName;
	public string str_ThirdBGSpriteName;

    public UILabel  lab_Lev;
	public UISprite spr_RankNromalBG;
	//============================
    public delegate void HideViewDelegate();
    /// <summary>
    /// Called after a visit request so the owner can hide the rank view.
    /// </summary>
    public HideViewDelegate HideViewHandler = null;
	

	public PlayerInfo player_Info = null;
	private HeroInfo heroInfo = null;
	private RankViewScript.RankType curType;

	/// <summary>
	/// Saved by btnViewOnClick and read by RecvManorsID when the manor id reply arrives.
	/// </summary>
	private int m_FriendID = 0;
	private string m_FriendName;
	private int m_FriendHeadID = 0;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public override void LGAwake()
	{  
        //=====================
        //Player_Control
		
		UIEventListener.Get (lab_Name.gameObject).onClick = NameOnClickHandler;
        UIEventListener.Get(lab_Lev.gameObject).onClick = LevOnClickHandler;
		Bind(OpManager.OP_FRIEND_ADD, AddSerResultHandler);
		Bind(OpManager.OP_MANORS_PLAYER_MANORSID,RecvManorsID);

        //=====================

        base.LGAwake(); 

	}

    /// <summary>
    /// Hero rankings open the hero tip at (80,0,-100) when hero data was loaded. Other types open a
    /// stranger friend window for the row's player and hook its three buttons to this row.
    /// </summary>
    private void NameOnClickHandler(GameObject target)
    {
        if (curType == RankViewScript.RankType.Hero)
        {
            if (heroInfo != null)
            {
                GeneralTipScript.ShowView(heroInfo, new Vector3(80, 0, -100));
            }
        }
        else
        {
            FriendWindow.Show(player_Info.name, string.Empty, null,FriendWindow.FriendWindowType.Stranger, player_Info.playerID, player_Info.pic);
            FriendWindow.instance.btnFriendOnClickHandler = btnFriendOnClick;
            FriendWindow.instance.btnMsgOnClickHandler = btnMsgOnClick;
            FriendWindow.instance.btnViewOnClickHandler = btnViewOnClick;
        }
    }
    
    /// <summary>
    /// In hero rankings this label holds the owner's name, so clicking it opens that player's
    /// friend window; for other types the click does nothing.
    /// </summary>
    private void LevOnClickHandler(GameObject target)
	{
        if (curType == RankViewScript.RankType.Hero)
        {
            FriendWindow.Show(player_Info.name, string.Empty, null,FriendWindow.FriendWindowType.Stranger, player_Info.playerID, player_Info.pic);
            FriendWindow.instance.btnFriendOnClickHandler = btnFriendOnClick;
            FriendWindow.instance.btnMsgOnClickHandler = btnMsgOnClick;
            FriendWindow.instance.btnViewOnClickHandler = btnViewOnClick;
        }
	}

	//邀请好友
	private void btnFriendOnClick(int friendID, string friendName)
	{
        Dictionary<string, object> msg = new Dictionary<string, object>();
        // A type 0 request carrying the target name and id; the reply comes back to
        // AddSerResultHandler.
        msg["type"] = 0;
        msg["name"] = friendName;
		msg["id"] = friendID;
		SendOP(OpManager.OP_FRIEND_ADD, msg);
	}
	//写信
	private void btnMsgOnClick(int friendID, string friendName)
	{
		FriendWindow.instance.Show(false);
		WriteMailWindowScript.Show(friendName, friendID);
		
	}
	//访问
	private void btnViewOnClick(int friendID, string friendName, int picID)
	{

		m_FriendID = friendID;
		m_FriendName = friendName;
		m_FriendHeadID = picID;
		
		Dictionary<string, object> msg = new Dictionary<string, object>();
        msg["id"] = friendID;
        SendOP(OpManager.OP_MANORS_PLAYER_MANORSID, msg,true);

		FriendWindow.instance.Show(false);
		if(HideViewHandler != null)
		{
			HideViewHandler();
		}
	}
	/// <summary>
	/// On ret 0 this loads the manor, marks the player as outside their own city, switches the main
	/// menu to the visited player's menu using the saved friend data and shows the return button;
	/// otherwise only the waiting view is closed.
	/// </summary>
	private void RecvManorsID(int receiveOP, Dictionary<string, object> msg)
	{
		WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {

            int manorid = GetSafeIntValue(msg,"manorid");

			SceneGameController.GetInstance().GetManorsMessage (manorid);
			SceneGameController.isInOwnCity = false;
			
			GameObject Obj_MainMenu = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_MainMenuView);
			MainMenuViewScript script_MainMenu = Obj_MainMenu.GetComponent<MainMenuViewScript>();
			script_MainMenu.ChangeToOtherCityMenu(m_FriendID,m_FriendName,m_FriendHeadID); 
			
            MainControll.GetInstance().ShowReturnButton();
        }
	}

    private void AddSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        WaitingView.Close();
        if ((int)msg["ret"] == 0)
        {
            //成功
            ConfigWindow.Show(LanguageManager.GetInstance().Get(1100804), string.Empty, null);
        }
        // The friend window is closed and marked shut whether or not the request succeeded.
        NGUITools.SetActive(FriendWindow.instance.gameObject, false);
        FriendWindow.m_bopen = false;
    }

	public void Init(Dictionary<string, object> dic, RankViewScript.RankType type)
	{
		// A null dictionary leaves the row as it was.
		if (dic != null)
		{
            curType = type;
			int rank = GetSafeIntValue(dic, "rank");
			player_Info = new PlayerInfo(GetSafeDictionaryValue(dic, "playerinfo"));
			lab_Rank.text = rank.ToString();
			lab_Score.text = GetSafeIntValue(dic, "score").ToString();
			
			// Ranks 1 to 3 show a medal sprite instead of the number, e.g. rank 2 uses
			// str_SecondBGSpriteName; ranks of 0 or below also take this branch but match no case
			// and keep the old sprite.
			if (rank < 4)
			{
				NGUITools.SetActive(spr_RankBg.gameObject, true);
                NGUITools.SetActive(lab_Rank.gameObject, false);
                NGUITools.SetActive(spr_RankNromalBG.gameObject, false);
				switch(rank)
				{
					case 1:
						spr_RankBg.spriteName = str_FirstBGSpriteName;
						break;
					case 2:
						spr_RankBg.spriteName = str_SecondBGSpriteName;
						break;
					case 3:
						spr_RankBg.spriteName = str_ThirdBGSpriteName;
						break;
				}
			}
			else
			{
				NGUITools.SetActive(spr_RankBg.gameObject, false);
                NGUITools.SetActive(lab_Rank.gameObject, true);
                NGUITools.SetActive(spr_RankNromalBG.gameObject, true);
			}



			if (rank <= 3)
			{
				NGUITools.SetActive(spr_RankBg.gameObject, true);
			}
			else
			{
				NGUITools.SetActive(spr_RankBg.gameObject, false);
			}


            // About 1/255, turning 0–255 channel values into 0–1 floats, e.g. 12, 103, 196 become
            // about 0.05, 0.40, 0.77.
            float changeFlag = 0.00392f;
            switch (type)
            {
                case RankViewScript.RankType.Hero:
                    // An err key shows placeholder text id 1000275. Otherwise hero data fills the
                    // name, coloured by star, and the level label shows the owner's name. With
                    // neither key, both labels are left as they were.
                    if (dic.ContainsKey("err"))
                    {
                        lab_Name.text = LanguageManager.GetInstance().Get(1000275);
                    }
                    else if (dic.ContainsKey("heroinfo"))
                    {
                        heroInfo = HeroInfo.LoadFromJson(GetSafeDictionaryValue(dic, "heroinfo"));
                        lab_Name.text = heroInfo.name;
                        lab_Name.color = IconHelper.GetHeroNameColorByStar(heroInfo.star);

                        lab_Lev.text = player_Info.name;
                        lab_Lev.color = new Color(12 * changeFlag, 103 * changeFlag, 196 * changeFlag);
                    }
                    break;
                case RankViewScript.RankType.Resource:
                case RankViewScript.RankType.ManorLev:
                case RankViewScript.RankType.Attack:
                    // Player rankings show the player's name in blue and their level in dark
                    // brown.
                    lab_Name.text = player_Info.name;
                    lab_Name.color = new Color(12 * changeFlag, 103 * changeFlag, 196 * changeFlag);

                    lab_Lev.text = player_Info.lev.ToString();
                    lab_Lev.color = new Color(68 * changeFlag, 51 * changeFlag, 32 * changeFlag);
                    break;
                default:
                    break;
            }




		}
	}
}
