/*
 * List item for one incoming request dictionary. UpdateData shows the name, level, location,
 * status icons and head picture. It also stores the dictionary so that the add and ignore buttons
 * can pass it to their handlers. Add handlers are attached as an event; the ignore handler is a
 * plain delegate field, so assigning to it replaces it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RequestItemScript : LGClass
{
    public delegate void ItemOnClickDelegate(Dictionary<string, object> dic);

    public ItemOnClickDelegate IgnoreItemClickHandler;
    public event ItemOnClickDelegate AddItemClickHandler;

    public GameObject AddItem;
    public GameObject IgnoreItem;
    public UILabel Name;
    public UILabel Area;
    public UISprite Pic;
    public List<GameObject> m_State;

    /// <summary>
    /// Holds the last dictionary passed to UpdateData; before any update, clicks pass an empty
    /// dictionary.
    /// </summary>
    private Dictionary<string, object> dic = new Dictionary<string, object>();

	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(AddItem).onClick = AddItemOnClickHandler;
        UIEventListener.Get(IgnoreItem).onClick = IgnoreItemOnClickHandler;
	}

    private void AddItemOnClickHandler(GameObject target)
    {
        if (AddItemClickHandler != null)
            AddItemClickHandler(dic);
    }

    private void IgnoreItemOnClickHandler(GameObject target)
    {
        if (IgnoreItemClickHandler != null)
            IgnoreItemClickHandler(dic);
    }

    public void UpdateData(Dictionary<string,object> data)
    {

        dic = data;
        Name.text = DictionaryUnity.GetSafeStringValue(data, "name") + " [e06731]Lv" + DictionaryUnity.GetSafeIntValue(data, "citylv") + "[-]";

        string lbs=DictionaryUnity.GetSafeStringValue(data,"lbs");
        if (lbs.Length <= 11)
        {
            Area.text = lbs;
        }
        else
        {
            Area.text = lbs.Substring(0, 11) + "....";
        }

        // Unlike FriendData, a missing or null status list is not treated as all off here. The
        // "status" entry must hold at least m_State.Count int values, and at least three.
        List<object> listData = data["status"] as List<object>;

        for (int i = 0; i < m_State.Count; i++)
        {
            if ((int)listData[i] == 0)
            {
                NGUITools.SetActive(m_State[i],false);
            }
            else
            {
                NGUITools.SetActive(m_State[i], true);
            }
        }

        UISprite sprite = m_State[2].GetComponent<UISprite>();
        NGUITools.SetActive(m_State[2], true);
        // Only a value of exactly 1 shows myfriend, and any other value shows waitverify, whereas
        // FriendItemScript shows myfriend for any nonzero value.
        if ((int)listData[2] == 1)
        {
            sprite.spriteName = "myfriend";
        }
        else
        {
            sprite.spriteName = "waitverify";
        }

        Pic.spriteName = UserInfo.GetHeadNameByPicId(DictionaryUnity.GetSafeIntValue(data,"pic"));
    }


}
