/*
 * A popup of actions for another player. The static Show loads the window prefab on first use and
 * parents it under the object tagged MainPanel. It stores the player's id and picture id, shows
 * the name as the title, and picks button sprites by FriendWindowType. The static m_bopen flag
 * blocks a second Show until Show(false) clears it. LGAwake wires the four buttons: friend,
 * message and view pass friendID and lblTitle.text to delegates the caller assigns, while cancel
 * reports false to the selection callback and closes.
 */
using System;
using UnityEngine;

public class FriendWindow : DNWindow
{
    #region Public Variables
    /// <summary>
    /// Callers set these after Show returns; a null handler makes its button do nothing, except the
    /// friend button, which closes the window and queues an error message instead.
    /// </summary>
    public btnOnClickDelegate btnFriendOnClickHandler = null;
    public btnOnClickDelegate btnMsgOnClickHandler = null;
    public btnOnClickWithPicIDDelegate btnViewOnClickHandler = null;

    public GameObject btnFriend = null;
    public GameObject btnMsg = null;
    public GameObject btnView = null;
    public GameObject btnCancel = null;
    public UILabel lblTitle = null;
	public UISprite spr_Option;
	public UISprite spr_Message;
    #endregion

    #region Private Variables
    /// <summary>
    /// Both are set by each Show call and read back only when a button is clicked, so they describe
    /// the player the window was last shown for.
    /// </summary>
    int friendID;
    int headID;
    #endregion

	public FriendWindowType currentWindowType;
	public enum FriendWindowType
	{
		Friend,
		Stranger,
		Arena,
		Plunder,
        Chat,
	}
	
    public delegate void btnOnClickDelegate(int friendID,string friendName);
    public delegate void btnOnClickWithPicIDDelegate(int friendID,string friendName,int picID);

    #region Public Methods
    /// <summary>
    /// The player name is passed as title, and lblTitle.text is what the button handlers later
    /// receive as friendName.
    /// </summary>
    public static void Show(string title, string content, FriendWindowSeletDelegate selectdelegate,FriendWindowType type,int friendID ,int picID)
    {
        // m_bopen stays true until the instance's Show(false) runs, so while the window is open a
        // second call only logs.
        if (!m_bopen)
        {
            if (instance == null)
            {
                GameObject friendWindowObj = ResourcesManager.GetWindowObject(WindowType.WindowType_FriendWindow);
                if (friendWindowObj == null)
                {
                    Debug.LogError("FriendWindow could not found");
                    return;
                }
                GameObject mainpanel = GameObject.FindGameObjectWithTag("MainPanel");
                friendWindowObj.transform.parent = mainpanel.transform;
                friendWindowObj.transform.localPosition = new Vector3(0f, 0f, -100f);
                instance = friendWindowObj.GetComponent<FriendWindow>();
                if (instance == null)
                {
                    Debug.LogError("no instance");
                }
            }

            // State is assigned before the switch, so the sprites and title visibility always
            // match the type passed to this call.
            instance.headID = picID;
            instance.friendID = friendID;
            instance.lblTitle.text = title;
            instance.OnFriendWindowSeleted = selectdelegate;
            NGUITools.SetActive(instance.gameObject, true);
            instance.currentWindowType = type;
			switch (instance.currentWindowType)
			{
                case FriendWindowType.Friend:
                    instance.spr_Option.spriteName = "Shanchuhaoyou";
                    instance.spr_Message.spriteName = "Liuyan";
                    break;
                case FriendWindowType.Stranger:
                    instance.spr_Option.spriteName = "Jiaweihaoyou";
                    instance.spr_Message.spriteName = "Liuyan";
                    break;
                case FriendWindowType.Arena:
                    instance.spr_Option.spriteName = "Tiaozhan";
                    instance.spr_Message.spriteName = "Liuyan";
                    break;
                case FriendWindowType.Plunder:
                    instance.spr_Option.spriteName = "Lueduo";
                    instance.spr_Message.spriteName = "Liuyan";
                    break;
                // Only the Chat case turns the title label on; the other cases leave its
                // visibility as it was.
                case FriendWindowType.Chat:
                    instance.spr_Option.spriteName = "Jiaweihaoyou";
                    instance.spr_Message.spriteName = "Siliao";
                    NGUITools.SetActive(instance.lblTitle.gameObject, true);
                    break;
                default:
                    break;
			}
			// Sprite names changed above, so the sprites are resized to the new images' native
			// size.
			instance.spr_Option.MakePixelPerfect();
			instance.spr_Message.MakePixelPerfect();
            m_bopen = true;
        }
        else
        {
            Debug.Log("can not show two at one time");
        }
    }
    #endregion

    #region Delegate Function


    /// <summary>
    /// The callback gets false before the window hides, so it can react while the window is still
    /// active.
    /// </summary>
    void OnSelectCancel(GameObject go)
    {
        if (OnFriendWindowSeleted != null)
        {
            OnFriendWindowSeleted(false);
        }
        this.Show(false);
    }
    #endregion

    #region DNWindow Implementation
    public override void LGAwake()
    {
        UIEventListener.Get(btnCancel).onClick = OnSelectCancel;
        UIEventListener.Get(btnFriend).onClick = OnClickbtnFriend;
        UIEventListener.Get(btnMsg).onClick = OnClickbtnMsg;
        UIEventListener.Get(btnView).onClick = OnClickbtnView;
    }

    public static FriendWindow instance = null;
    public static bool m_bopen = false;

    /// <summary>
    /// Replaced, not added to, on each Show, so only the latest caller's callback fires.
    /// </summary>
    private event FriendWindowSeletDelegate OnFriendWindowSeleted;

    #endregion

    #region DN Implementation

    void OnDestroy()
    {
        base.OnDestroy();
        // Clearing the static reference makes the next Show load a fresh window instead of using a
        // destroyed one.
        instance = null;
    }

    private void OnClickbtnFriend(GameObject go)
    {
        
        if (btnFriendOnClickHandler != null)
        {
            btnFriendOnClickHandler(friendID, lblTitle.text);
        }
        else 
        {
            Show(false);
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000181));
        }
    }

    private void OnClickbtnMsg(GameObject go)
    {
        if (btnMsgOnClickHandler != null)
        {
            btnMsgOnClickHandler(friendID, lblTitle.text);
        }
    }

    private void OnClickbtnView(GameObject go)
    {
        
        if (btnViewOnClickHandler != null)
        {
            btnViewOnClickHandler(friendID, lblTitle.text, headID);
            // The guide is hidden only when a view handler exists; without one the click has no
            // effect.
            MainControll.GetInstance().HideGuide();
        }
    }

    /// <summary>
    /// Keeps the static open flag equal to the requested state, then turns touch off while any
    /// DNWindow remains in the open list.
    /// </summary>
    public override void Show(bool bopen)
    {
        m_bopen = bopen;
        base.Show(bopen, false);

        if (DNWindow.m_OpenWinList.Count > 0)
        {
            TouchControler.isTouchAble = false;
        }
    }
    #endregion
}
