/*
 * Runs a quick-use item window for a building. init shows the window, stores the building id and
 * asks the server for the quick list of the given type. The list reply fills each item slot from
 * the "quicks" array and then selects the first slot. Selecting a slot moves the check box and
 * shows a tip with the item's name, description, price and money type. Use sends a one-unit
 * item-use request for the selected slot, and its reply closes the window; Buy opens the shop view
 * and closes this one.
 */
using UnityEngine;
using System.Collections.Generic;

using LibUniSWF.IO;

using EasyMotion2D;


public class QuickenViewScript:DNWindow {

    public GameObject Cancel;
    public GameObject Use;
    public GameObject Buy;

    public List<GameObject> m_ItemList;
    public GameObject go_ConfigWindow;
    public GameObject CheckBox;

    //数据
    private List<object> _itemData;
    //建筑id
    private int _id;

    /// <summary>
    /// Blocks a second use request until UseSerResultHandler clears it, so repeated clicks while
    /// waiting for the reply send only one request.
    /// </summary>
    private bool hasSendUseMsg;

    public override void LGAwake()
    {
        UIEventListener.Get(Use).onClick = UseOnClickHandler;
        UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
        UIEventListener.Get(Buy).onClick = BuyOnClickHandler;
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            UIEventListener.Get(m_ItemList[i]).onClick = ItemOnClickHandler;
        }
        Bind(OpManager.OP_BAG_QUICK_LIST, QuickListSerResultHandler);
        Bind(OpManager.OP_ITEM_USE, UseSerResultHandler);
    }

    void UseOnClickHandler(GameObject target)
    {
        // Needs a selected slot; nowIndex stays -1 until the first ItemOnClickHandler call.
        if (!hasSendUseMsg && nowIndex>-1)
        {
            //发送使用消息
            Dictionary<string, object> msg = _itemData[nowIndex] as Dictionary<string, object>;
            int num = GetSafeIntValue(msg, "num");
            // A slot with a count below one shows an error instead of sending, and leaves
            // hasSendUseMsg false.
            if (num<1)
            {
                ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(3000023));
                return;
            }
            Dictionary<string, object> request = new Dictionary<string, object>();
            request["id"] = msg["id"];
            request["num"] = 1;
            request["manorid"] = CommonData.CurrentManorId;
            request["heroid"] = 0;
            request["buildingid"] = _id;
            SendOP(OpManager.OP_ITEM_USE, request, true);
            hasSendUseMsg = true;
        }

    }

    int nowIndex = -1;

    void ItemOnClickHandler(GameObject target)
    {
        NGUITools.SetActive(CheckBox, true);
        CheckBox.transform.localPosition = target.transform.localPosition - new Vector3(10, 10, 0);
        // Slot objects must be named by their list position ("0", "1", ...), since the name is
        // parsed as the index into m_ItemList and _itemData; a non-numeric name makes int.Parse
        // throw.
        nowIndex = int.Parse(target.name);
        GameObject normalItem = m_ItemList[nowIndex];
        QuickenItemScript tempQItemScript = normalItem.GetComponent<QuickenItemScript>();
        Dictionary<string, string> item = new Dictionary<string, string>();
        item["name"] = tempQItemScript.itemName;
        item["description"] = PackageItem.GetDescriptionByItemID(tempQItemScript.itemid);
        item["itemid"] = tempQItemScript.itemid.ToString();
        item["info"] = string.Empty;
        //如果是装备才增加一个装备职阶信息
        if (item["itemid"][0] == '2')
        {
            item["info"] = item["info"] + LanguageManager.GetInstance().Get(2000208) + IconHelper.GetProByItemID(tempQItemScript.itemid.ToString())+ "\n";
        }
        item["info"] = item["info"] + string.Format(LanguageManager.GetInstance().Get(2000204), tempQItemScript.price);
        item["info"] = item["info"] + (tempQItemScript.moneyType == 0 ? LanguageManager.GetInstance().Get(1000166) : LanguageManager.GetInstance().Get(1000170));
        TipViewScript.GetInstance().QuickUseShowTip(item, nowIndex);
    }


    void BuyOnClickHandler(GameObject target)
    {
        GameObject go = ResourcesManager.GetMainSceneWindowObject(WindowType.WindowType_ShopView);
        if (null == go)
        {
            Debug.LogError("can not fin ShopView");
            return;
        }
        go.transform.localPosition = new Vector3(0, 0, -10);
        ShopViewScript svs = go.GetComponent<ShopViewScript>();
        svs.Init(2);
        //关闭自己
        Show(false);
    }

    void QuickListSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        //关闭等待界面
        WaitingView.Close();
        this._itemData = msg["quicks"] as List<object>;
        // Reads _itemData by slot position, so the reply must carry at least as many entries as
        // there are slots; extra entries are ignored.
        for (int i = 0; i < m_ItemList.Count; i++)
        {
            GameObject normalItem = m_ItemList[i];
            QuickenItemScript qItemScript = normalItem.GetComponent<QuickenItemScript>();
            qItemScript.UpdateData(_itemData[i] as Dictionary<string, object>);
        }

        // Selects the first slot by default, so the check box and tip show an item as soon as the
        // list arrives.
        ItemOnClickHandler(m_ItemList[0]);

        if (BeginnersGuideController.GetInstance() != null && BeginnersGuideController.GetInstance().b_isGuide)
        {
            BeginnersGuideController.GetInstance().HideMarsk(false);
        }
    }

    void UseSerResultHandler(int receiveOP, Dictionary<string, object> msg)
    {
        //关闭等待界面
        WaitingView.Close();
        // Only a zero ret shows this message; any other ret skips it, but the window still closes
        // and the use lock is released.
        if (GetSafeIntValue(msg, "ret") == 0)
        {
            ErrorMsgManager.AddErrmsg(LanguageManager.GetInstance().Get(1000013));
        }

        //关闭自己
        Show(false);
        hasSendUseMsg = false;
    }

    public void init(int id, int type)
    {
        Show(true);
        this._id = id;
        Dictionary<string, object> request = new Dictionary<string, object>();
        request["type"] = type;
        SendOP(OpManager.OP_BAG_QUICK_LIST, request, true);
    }

    void CancelOnClickHandler(GameObject target)
    {
        Show(false);
    }

    public override void Show(bool bopen)
    {
        base.Show(bopen);
        if (bopen)
        {
            // Hides the check box on each open; it reappears when ItemOnClickHandler runs for the
            // list reply.
            NGUITools.SetActive(CheckBox,false);
        }
    }
}
