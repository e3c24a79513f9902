/*
 * Lets the user pick a head image. The first Replace click builds a head-select panel with a close
 * button, a mask and a 1×5 item list cloned from Item, then shows it as the popup "panel". Later
 * clicks re-show the cached panel. Picking an item sets the sprite of the first UISprite under the
 * scene object "Head", and the panel's quit event removes the popup.
 */
using UnityEngine;

/// <summary>
/// User info view.
/// </summary>
public class UserInfoView : LGClass
{
    public GameObject ReplaceBtn;
    public GameObject ModifyBtn;

    public GameObject CloseBtn;
    public GameObject Mask;

    public GameObject Item;
    BasePanel wid;

    ItemListView list;
    int nowHeadId = 6;




    private void Start()
    {

        UIEventListener.Get(ReplaceBtn).onClick = replaceOnclickHandler;
        UIEventListener.Get(ModifyBtn).onClick = modiftOnClickHandler;
    }

    private void replaceOnclickHandler(GameObject target)
    {
        // The panel and its list are built only once; later clicks just show the cached panel
        // again.
        if (wid != null)
        {
            PopUpManager.addPopUp("panel", this.gameObject, wid.selfObject);
            return;
        }
        wid = BasePanel.GetBasePanel("HeadSelectPanel", CloseBtn, Mask);
        // Closing the panel raises QuiteEventHandler, which removes the popup registered under the
        // same name.
        wid.QuiteEventHandler += new BasePanel.QuiteDelegate(wid_QuiteEventHandler);
        wid.updateClosePosition(new Vector3(370, 75, 0));
        wid.updateCloseScale(new Vector3(44, 43, 1));

        BagData data = new BagData(1, 5);
        list = ItemListView.GetItemListView("HeadList");
        list.ItemClickHandler += new ItemListView.ItemClickDelegate(list_ItemClickEventHandler);
        list.init(Item, data);
        // The list is parented under the panel so that it shows and hides with it.
        list.transform.parent = wid.gameObject.transform;

        PopUpManager.addPopUp("panel", this.gameObject, wid.selfObject);

    }

    void wid_QuiteEventHandler()
    {
        PopUpManager.removePopUp("panel");
    }

    void list_ItemClickEventHandler(string name)
    {

        // GameObject.Find looks up an active object by name across the whole scene.
        GameObject go = GameObject.Find("Head");
        UISprite mc = go.GetComponentInChildren<UISprite>();
        mc.spriteName = name;

    }

    private void modiftOnClickHandler(GameObject target)
    {

    }
}
