/*
 * Popup that shows a localized message about a lottery prize and runs an optional callback when
 * closed. SetText picks a language format string by prize type and inserts the given text into it;
 * closing invokes OnCloseFunc, hides the window and turns off TouchControler.isTouchAble.
 */
using UnityEngine;

public class LotteryConfigWindow :  DNWindow
{
    public UILabel lab_Text;
    public GameObject go_Close;

    public delegate void OnCloseDelegate();

    /// <summary>
    /// Optional; when set, it runs before the window hides.
    /// </summary>
    public OnCloseDelegate OnCloseFunc;

    void Start()
    {
        UIEventListener.Get(go_Close).onClick = OnCloseHandler;
    }

    public override void Show(bool bopen)
    {
        base.Show(bopen);
    }

    void OnCloseHandler(GameObject go)
    {
        if (OnCloseFunc != null)
            OnCloseFunc();
        Show(false);
        // Set to false on every close, whether or not a callback ran.
        TouchControler.isTouchAble = false;
    }

    public void SetText(string text, LotteryItem.ItemType type)
    {
        // Gold, Food and Money share one format entry, Item, Equip and Hero another, and Solider a
        // third; a type outside these leaves lab_Text as it was.
        switch (type)
        {
            case LotteryItem.ItemType.Gold:
                lab_Text.text = string.Format(LanguageManager.GetInstance().Get(1000393), text);
                break;
            case LotteryItem.ItemType.Food:
                lab_Text.text = string.Format(LanguageManager.GetInstance().Get(1000393), text);
                break;
            case LotteryItem.ItemType.Item:
                lab_Text.text = string.Format(LanguageManager.GetInstance().Get(1000370), text);
                break;
            case LotteryItem.ItemType.Equip:
                lab_Text.text = string.Format(LanguageManager.GetInstance().Get(1000370), text);
                break;
            case LotteryItem.ItemType.Money:
                lab_Text.text = string.Format(LanguageManager.GetInstance().Get(1000393), text);
                break;
            case LotteryItem.ItemType.Solider:
                lab_Text.text = string.Format(LanguageManager.GetInstance().Get(1000380), text);
                break;
            case LotteryItem.ItemType.Hero:
                lab_Text.text = string.Format(LanguageManager.GetInstance().Get(1000370), text);
                break;
            default:
                break;
        }
    }
}
