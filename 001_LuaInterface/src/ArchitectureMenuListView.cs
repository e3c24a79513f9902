/*
 * Builds a one-row, three-column menu of cloned item objects and tracks which item is selected. A
 * caller creates it with GetArchitectureMenuListView, then calls init with a template item and an
 * area vector. init sets the layout fields and the page count, then clones the items into _Pool.
 * Clicking an item parses its name as an index, highlights that item, clears the others, then
 * raises ItemClickHandler with the name.
 */
using UnityEngine;

public class ArchitectureMenuListView : BaseListView 
{
    public delegate void ItemClickDelegate(string name);
    public event ItemClickDelegate ItemClickHandler;
    public int[,] data = new int[,]{{0,0},{1,1},{2,2}};
    private int nowSelect;
    private GameObject _itemObj;
    public static ArchitectureMenuListView GetArchitectureMenuListView(string name)
    {
        GameObject go = new GameObject(name);
        ArchitectureMenuListView mls = go.AddComponent(typeof(ArchitectureMenuListView)) as ArchitectureMenuListView;
        return mls;
    }
    /// <summary>
    /// area packs the layout: x is item width, y is item height, z is the horizontal gap fl, and w
    /// is the vertical spacing between rows.
    /// </summary>
    public void init(GameObject item,Vector4 area)
    {
        _itemObj = item;
        _itemWidth = area.x;
        _itemHeight = area.y;
        fl = area.z;
        _itemSpacingY = area.w;
        _total = 3;
        _r = 1;
        _c = 3;
        // Page count rounds up: 3 items over 1×3 cells gives 3/3 = 1 with no remainder, so one
        // page.
        _page = _total/(_r*_c);
        if(_total%(_r*_c) != 0)
        {
            _page++;
        }
        initItem();
    }
    private void initItem()
    {
        float tmpx = 0;
        float tmpy = 0;
        for (int i = 0; i < _r; i++) //控制行
        {
            tmpx = 0;
            // Rows step downward, so row i sits at y = -i*(height+spacing); columns step right by
            // width plus fl.
            tmpy = -(i * (_itemHeight + _itemSpacingY));      
            for (int j = 0; j < _c; j++) //控制列
            {
                GameObject _item;
                _item = (GameObject)GameObject.Instantiate(_itemObj);
                _item.transform.parent = selfObject.transform;
                _item.transform.localScale = new Vector3(_itemWidth, _itemHeight, 1);
                tmpx = j * (_itemWidth + fl);
                _item.transform.localPosition = new Vector3(tmpx, tmpy, 0);
                UIEventListener.Get(_item).onClick = itemOnClickHandler;
                ATMenuItem tmpas = _item.GetComponent(typeof(ATMenuItem)) as ATMenuItem;
                // With one row i is 0, so the name is just j (0, 1, 2), which matches the item's
                // position in _Pool that swithSed compares against.
                _item.name = (i * j + j).ToString();
                _Pool.Add(_item);
            }
        }
    }
    void itemOnClickHandler(GameObject target)
    {
        nowSelect = int.Parse(target.name);
        swithSed(nowSelect);
        if(ItemClickHandler!=null)
        {
            ItemClickHandler(target.name);
        }
    }
    void swithSed(int value)
    {
        int length = _Pool.Count;
        for(int i=0;i<length;i++)
        {
            GameObject go = _Pool[i] as GameObject;
            ATMenuItem tmpi = go.GetComponent(typeof(ATMenuItem)) as ATMenuItem;
            // The item whose pool index equals the clicked index is highlighted, and every other
            // item is reset.
            if (value==i)
            {
                tmpi.bgSed();
            }
            else
            {
                tmpi.bgRelSed();
            }
        }
    }
}
