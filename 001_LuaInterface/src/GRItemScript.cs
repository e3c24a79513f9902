/*
 * Drives one entry of a recruit list: Updata fills the name with level, the cost and a type icon
 * from a data dictionary and keeps the entry's id, and pressing RecBtn raises ItemClickHandler
 * with that id. Lock and UnLock flip the same three objects: Lock hides the cost and title, shows
 * ItemTitle and sets an indexed icon, and UnLock reverses the visibility. _name is only cached in
 * LGAwake, so that must have run before Updata is called.
 */
using UnityEngine;
using System.Collections.Generic;

public class GRItemScript : LGClass
{
	public UISprite m_TypeIcon;
	public UILabel m_DepTxt;

    public UISprite Icon;//头像
    public GameObject Title;//军衔
    public GameObject Name;//名字
    public GameObject ItemTitle;//除未解锁为隐藏元素外的显示物体
    public GameObject RecBtn;//招募按钮
    public GameObject Dep;//费用显示框
    private UILabel _name;
    private int _id;

    public delegate void ItemClickDelegate(int index);
    public event ItemClickDelegate ItemClickHandler;

    public override void LGAwake()
    {
        _name = Name.GetComponent<UILabel>();
        UIEventListener.Get(RecBtn).onClick = RecruiOnClickHandler;
    }

    private void RecruiOnClickHandler(GameObject target)
    {
        // Clicks with no subscriber are ignored; the id passed is whatever Updata stored last, or
        // 0 if it never ran.
        if (ItemClickHandler != null) 
        {
            ItemClickHandler(_id);
        }
    }

    /// <summary>
    /// 根据传入的参数更新里面的数据内容
    /// </summary>
    public void Updata(Dictionary<string, object> data)
    {
        //招募界面
        _name.text =  DictionaryUnity.GetSafeStringValue(data, "name") + "  Lv." + DictionaryUnity.GetSafeIntValue(data, "lv");
        // Unlike the safe lookups, money and id are read directly, so both keys must exist, and id
        // must hold a boxed int or the cast throws.
        m_DepTxt.text = data["money"].ToString();

        _id = (int)data["id"];
        int type = DictionaryUnity.GetSafeIntValue(data, "type");
        // Only types 1, 2 and 3 have an icon; any other value leaves the sprite from the previous
        // call.
        switch (type)
        {
            case 1:
                Icon.spriteName = "swordsman";
                break;
            case 2:
                Icon.spriteName = "warrior";
                break;
            case 3:
                Icon.spriteName = "bowman";
                break;
        }
    }

    public void Lock(int index)
    {
        // The icon name is "man" plus the index, e.g. index 2 gives sprite man2.
        Icon.spriteName = "man" + index.ToString();
        NGUITools.SetActive(Dep, false);
        NGUITools.SetActive(Title, false);
        NGUITools.SetActive(ItemTitle, true);
    }

    public void UnLock()
    {
        NGUITools.SetActive(Dep, true);
        NGUITools.SetActive(Title, true);
        NGUITools.SetActive(ItemTitle, false);
    }
}
