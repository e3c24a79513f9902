/*
 * Displays one row of an arena ranking. setData stores an ArenaData, fills the labels and head
 * icon, and for ranks 1 to 3 shows a medal sprite in place of the rank number and its background.
 * Clicking the row passes the stored data to ArenaTItemOnClickHandler when a handler is set.
 */
using UnityEngine;

public class ArenaTopItem : LGClass {

	public delegate void ArenaTItemOnClickDelegate(ArenaData data);
	public UISprite Icon;
	public UILabel m_lblrank;
	public UILabel m_lblname;
	public UILabel m_lblofficialname;
	public UILabel m_lblprestige;
	public UILabel m_lblwin;
	public UILabel m_lbllose;
	public UISprite spr_normalNumBg;
	public UISprite spr_headIcon;

	public ArenaTItemOnClickDelegate ArenaTItemOnClickHandler;
	private ArenaData arenaData;
	// Use this for initialization
	void Start () {
		// Assigning onClick replaces any listener already set on this object, so this row handler
		// is the only one.
		UIEventListener.Get (this.gameObject).onClick = this.ArenalTopItemOnClick;
	}

	public void setData(ArenaData arenaData)
	{
		this.arenaData = arenaData;
		// Null data is still stored, so a later click passes null to the handler, while the labels
		// keep whatever they showed before.
		if(arenaData != null)
		{
			this.m_lblrank.text = arenaData.rank.ToString();
			this.m_lblname.text = arenaData.name;
			this.m_lblofficialname.text = arenaData.officialname;
			this.m_lblprestige.text = arenaData.prestige.ToString();
			this.m_lblwin.text = arenaData.win.ToString();
			this.m_lbllose.text = arenaData.lose.ToString();
			this.spr_headIcon.spriteName = UserInfo.GetHeadNameByPicId(arenaData.icon);
			// For example, rank 2 shows Icon as "Second" and hides the number, while rank 4 hides
			// Icon and shows the number with its background.
			if(arenaData.rank == 1)
			{
				NGUITools.SetActive(this.Icon.gameObject,true);
				NGUITools.SetActive(this.spr_normalNumBg.gameObject,false);
				NGUITools.SetActive(this.m_lblrank.gameObject,false);
				Icon.spriteName = "First";
			}
			else if(arenaData.rank == 2)
			{
				NGUITools.SetActive(this.Icon.gameObject,true);
				NGUITools.SetActive(this.spr_normalNumBg.gameObject,false);
				NGUITools.SetActive(this.m_lblrank.gameObject,false);
				Icon.spriteName = "Second";
			}
			else if(arenaData.rank == 3)
			{
				NGUITools.SetActive(this.Icon.gameObject,true);
				NGUITools.SetActive(this.spr_normalNumBg.gameObject,false);
				NGUITools.SetActive(this.m_lblrank.gameObject,false);
				Icon.spriteName = "Third";
			}
			else
			{
				NGUITools.SetActive(this.Icon.gameObject,false);
				NGUITools.SetActive(this.spr_normalNumBg.gameObject,true);
				NGUITools.SetActive(this.m_lblrank.gameObject,true);
			}
		}


	}

	private void ArenalTopItemOnClick(GameObject go)
	{
		if(ArenaTItemOnClickHandler != null)
		{
			ArenaTItemOnClickHandler(arenaData);
		}
	}
}
