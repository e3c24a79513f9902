/*
 * FriendData builds one friend entry from a parsed dictionary, and FriendItemScript shows that
 * entry in a list item and forwards clicks. UpdateData fills in the name with the level, a
 * shortened location, the status indicators and the head picture. Clicking the item passes the
 * stored FriendData to ItemClickHandler if one is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendData
{
    public int id;
    public int picid;
    public string name;
    public string cityLV;
    public string corps;
    public List<object> statusList;

    public string LBS;

    public FriendData() { }

    public FriendData(Dictionary<string, object> dic)
    {
        id = DictionaryUnity.GetSafeIntValue(dic, "id");
        name = DictionaryUnity.GetSafeStringValue(dic, "name");
        // The level is read as an int and stored as its string form.
        cityLV = DictionaryUnity.GetSafeIntValue(dic, "citylv").ToString();
        corps = DictionaryUnity.GetSafeStringValue(dic, "corps");
        if (dic.ContainsKey("status"))
        {
            // statusList stays null when the key is absent or its value is not a List<object>;
            // UpdateData treats null as every status being off.
            statusList = dic["status"] as List<object>;
        }
        picid = DictionaryUnity.GetSafeIntValue(dic, "pic");
        LBS = DictionaryUnity.GetSafeStringValue(dic, "lbs");
    }
}

public class FriendItemScript : DNMonoBehaviour
{
    public delegate void ItemClickDelegate(FriendData data);
    public UILabel Name;
    public UILabel Area;
    public UILabel IsFriend;

    public UISprite Pic;
    public FriendData friendData;

    public ItemClickDelegate ItemClickHandler;

    public List<GameObject> m_State;

	// Use this for initialization
	void Start () 
    {
        UIEventListener.Get(gameObject).onClick = FriendItemOnClick;

	}

    public void UpdateData(FriendData data)
    {
        friendData = data;

        Name.text = friendData.name + " [e06731]Lv" + friendData.cityLV + "[-]";
        // Locations longer than 11 characters are cut to their first 11 characters plus "....", so
        // a 14-character location is shown as 15 characters.
        if (friendData.LBS.Length <= 11)
        {
            Area.text = friendData.LBS;
        }
        else
        {
            Area.text = friendData.LBS.Substring(0, 11) + "....";
        }

        List<object> listData = friendData.statusList;

        // State object i is shown when status i is nonzero. The list needs at least m_State.Count
        // entries, and each entry is unboxed as int.
        for (int i = 0; i < m_State.Count; i++)
        {
            if (listData == null || (int)listData[i] == 0)
            {
                NGUITools.SetActive(m_State[i], false);
            }
            else
            {
                NGUITools.SetActive(m_State[i], true);
            }
        }

        // Index 2 is shown after the loop whatever its status, and status[2] picks its sprite: 0
        // or a null list gives waitverify with a label, while any other value gives myfriend with
        // an empty label.
        NGUITools.SetActive(m_State[2], true);//好友状态显示

        UISprite spite = m_State[2].GetComponent<UISprite>();
        if (listData == null || (int)listData[2] == 0)
        {
            spite.spriteName = "waitverify";
            IsFriend.text = LanguageManager.GetInstance().Get(1100803);
        }
        else
        {
            spite.spriteName = "myfriend";
            IsFriend.text = string.Empty;
        }
        Pic.spriteName = UserInfo.GetHeadNameByPicId(data.picid);
    }

    private void FriendItemOnClick(GameObject go)
    {
        if (ItemClickHandler != null)
            ItemClickHandler(friendData);
    }
}
