/*
 * Shows one currency pack in the shop and starts its purchase. InitData copies the id, tag, price
 * and item id from a server dictionary, builds an EmoneyInfoScript from the nested emoney entry
 * and redraws the labels. A click on the App Store build running on iPhone asks the SDK to buy the
 * pack's product, and a non-empty result string comes back through PluginsHelper.OnCharge to be
 * sent to the server with the pack id. The server's OP_SHOP_BUY_FOR_APPLE reply, bound in LGAwake,
 * then shows success and refreshes base info, or shows failure.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoneyItemScript : DNMonoBehaviour {
    //display prompt box for new goods
    public UISprite go_HotIcon;
    //for discounting purpose
    public GameObject go_Discount;
    //gold
    public UILabel lab_MoneyName;
    //price
    public UILabel lab_MoneyNum;
    //data for discounting box
    public UILabel lab_Discount;

    private int id;                         //ID
    private ShopItemScript.IconType iconTag;//hot tag
    private int price;                      //price
    private int itemID;                     //corresponding ID
    /// <summary>
    /// Built by InitData from the nested emoney dictionary; it keeps its earlier value when that
    /// entry is absent.
    /// </summary>
    public EmoneyInfoScript emoneyInfo;     //discounting info

    #region Get Set
    public int Id { get { return id; } set { id = value; } }
    public ShopItemScript.IconType IconTag { get { return iconTag; } set { iconTag = value; } }
    public int Price { get { return price; } set { price = value; } }
    public int ItemID { get { return itemID; } set { itemID = value; } }
    #endregion

    public override void LGAwake()
    {
        //Apple payment result
        Bind(OpManager.OP_SHOP_BUY_FOR_APPLE, OnCharg);
    }

    private void OnCharg(int receiveOP, Dictionary<string, object> msg)
    {
        // ret 0 means the purchase succeeded and any other value is a failure; both results are
        // shown only on the App Store build.
        int ret = GetSafeIntValue(msg,"ret");
        if(ret == 0)
        {
            if (VersionDefine.BeAPPStoreVersion)
            {
                SDK.ShowSuccessResult();
                SceneGameController.GetInstance().GetBaseManiorInfo();
            }
        }
        else
        {
            if (VersionDefine.BeAPPStoreVersion)
            {
                SDK.ShowFailedResult();
            }
        }
    }

    /// <summary>
    /// initialize data
    /// </summary>
    /// <param name="msg"></param>
    public void InitData(Dictionary<string,object>msg)
    {
        Id = DictionaryUnity.GetSafeIntValue(msg,"id");
        iconTag = (ShopItemScript.IconType)DictionaryUnity.GetSafeIntValue(msg, "icontag");
        Price = DictionaryUnity.GetSafeIntValue(msg, "price");
        ItemID = DictionaryUnity.GetSafeIntValue(msg, "itemid");
        // This local variable has the same name as the field, so the assignment below needs this.
        // to reach the field.
        Dictionary<string, object> emoneyInfo = DictionaryUnity.GetSafeDictionaryValue(msg, "emoney");
        if (emoneyInfo != null)
        {
            this.emoneyInfo = new EmoneyInfoScript(emoneyInfo);
        }

        SetView();
    }

    /// <summary>
    /// refrsh interface data
    /// </summary>
    private void SetView()
    {
        //set number
        lab_MoneyName.text = string.Format(LanguageManager.GetInstance().Get(1000171), emoneyInfo.Number);
        //set price
        lab_MoneyNum.text = string.Format(LanguageManager.GetInstance().Get(1000167), emoneyInfo.RmbPrice);
        //display discount info
        if(emoneyInfo.Rebate > 0 && emoneyInfo.Rebate < 100)
        {
            lab_Discount.text = emoneyInfo.Rebate.ToString();
            NGUITools.SetActive(go_Discount,true);
        }
        else
        {
            NGUITools.SetActive(go_Discount, false);
        }

        //display hot tag based on type of IconTag
        switch (IconTag)
        {
            case ShopItemScript.IconType.Normal:
                NGUITools.SetActive(go_HotIcon.gameObject,false);
                break;
            case ShopItemScript.IconType.Hot:
                go_HotIcon.spriteName = SpriteName.Shop_HotIcon;
                NGUITools.SetActive(go_HotIcon.gameObject, true);
                break;
            case ShopItemScript.IconType.Discount:
                NGUITools.SetActive(go_HotIcon.gameObject, false);
                break;
        }
    }

    //coin spend method
    void OnClick()
    {
        // Purchase starts only when pack data exists and the App Store build runs on iPhone; in
        // every other case the click does nothing.
        if (emoneyInfo != null)
        {
            if (VersionDefine.BeAPPStoreVersion && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // The callback is assigned before BuyProduct so the SDK's result reaches this
                // item.
                PluginsHelper.GetInstance().OnCharge = OnCharge;
                SDK.BuyProduct(emoneyInfo.ProductIdentify, Id);
            }
        }
    }

    private void OnCharge(string productString, int pId)
    {
        // An empty product string is not forwarded to the server.
        if (productString != string.Empty)
        {
            SceneGameController.GetInstance().AppChargeToServer(productString, pId);
        }
    }
}
