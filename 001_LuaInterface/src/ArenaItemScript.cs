/*
 * Shows one arena opponent's stats in a list row and sends a click on the row back through
 * OnSelect with the stored ArenaData.
 */
using UnityEngine;

public class ArenaItemScript : LGClass
{

    public delegate void OnchallengeDelegate(ArenaData arenaData);

    /// <summary>
    /// Set by the owner; the click handler skips the call while it is null.
    /// </summary>
    public OnchallengeDelegate OnSelect;
	
	public UILabel Name;
	
	public UISprite HeadIcon;
	
	public UISprite Bg;
	
	public UILabel lblrank;
	
	public UILabel lblprestige;
	
	public UILabel lblwin;
	
	public UILabel lbllose;
	
	public UILabel lab_Office;
	
	public string str_normalBGSpriteName;
	
	public string str_finishBGSpriteName;
	
	ArenaData data;

    public  override void  LGAwake ()
	{
		
	}
	
	void Start ()
	{
		// Clicks anywhere on this object's own GameObject go to BattleOnClickHandler.
		UIEventListener.Get(this.gameObject).onClick = BattleOnClickHandler;
	}
    /**
     * setData 
     * 
     * PARAM arenaData 设置道具:
     *       ArenaData
    **/
	public void setData(ArenaData arenaData)
	{
		data = arenaData;
        Name.text = data.name;
		lblrank.text = data.rank.ToString();
		lblprestige.text = data.prestige.ToString();
		lblwin.text = data.win.ToString();
		lbllose.text = data.lose.ToString();
        // Puts a localized label, looked up by id, in front of the official name.
        lab_Office.text = LanguageManager.GetInstance().Get( 1000404) + data.officialname;
		HeadIcon.spriteName = UserInfo.GetHeadNameByPicId(data.icon);
		// Challenged rows get the finish background and the rest get the normal one, so a reused
		// row is reset either way.
		if (arenaData.beChallenged)
		{
			 Bg.spriteName = str_finishBGSpriteName;
		}
		else
		{
			 Bg.spriteName = str_normalBGSpriteName;
		}
	}
	
	void BattleOnClickHandler(GameObject target)
	{
		if (OnSelect != null)
		{
			// Passes the data stored by the latest setData call.
			OnSelect(data);
		}
	}
}
