/*
 * Runs a single-choice menu: LGAwake attaches a click handler to each item. A click deselects
 * every item, selects the clicked one, stores its index and passes that index to ItemClickHandler.
 */
using UnityEngine;
using System.Collections.Generic;

public class PublicMenu1Script : LGClass 
{
    public  delegate void ItemClickDelegate(int index);
    public ItemClickDelegate ItemClickHandler;

    public List<GameObject> m_items;

    int _nowIndex;

    public override void LGAwake()
    {
        foreach (GameObject item in m_items)
        {
            UIEventListener.Get(item).onClick = ItemOnClickHandler;
        }
    }

    void Start()
    {
    }

    public void ItemOnClickHandler(GameObject target)
    {
        // Every item is deselected first; if the clicked object lacks PublicMenuItemScript,
        // nothing ends up selected and the index and callback are left untouched.
        AllUnSed();
        PublicMenuItemScript item = target.GetComponent<PublicMenuItemScript>();
        if (item != null)
        {
            item.Sed();
            _nowIndex = item.index;
            if (ItemClickHandler != null)
            {
                ItemClickHandler(_nowIndex);
            }
        }
    }

    void AllUnSed()
    {
        foreach (GameObject item in m_items)
        {
             PublicMenuItemScript s = item.GetComponent<PublicMenuItemScript>();
             if (s != null)
             {
                 s.UnSed();
             }
        }
    }
    public int nowIndex
    {
        get {
            return _nowIndex;
        }
    }
}
