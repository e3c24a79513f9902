/*
 * Drives a shop confirmation dialog that reports back through three delegates. OnSelectOKHandler
 * gets the parsed count, OnCloseHandler runs on cancel, and OnInputCountHandler gets the count
 * text while typing and on submit. Show lays the dialog out with the count input and ShowRefresh
 * without it, and m_bOpen mirrors the last open state passed to either.
 */
using UnityEngine;

public class ShopConfigWindowScript : DNWindow {
    // 窗口标题
    public UILabel lab_Title;
    // 消耗配置界面
    public UILabel lab_Cost;
    public UILabel lab_Count;
    // 购物数量标题
    public UILabel lab_CountTitle;
    // 确认按钮
    public GameObject btn_Ok;
    // 取消按钮
    public GameObject btn_Close;
    // 输入框
    public GameObject go_Input;
    //消耗选项
    public GameObject go_Cost;
    //商品图标
    public UISprite spr_Icon;
    //输入框，用来控制开关
    public UISlicedSprite spr_TextBG;

    public bool m_bOpen = false;

    public delegate void OnSelectOKDel(int count);
    public OnSelectOKDel OnSelectOKHandler;
    public delegate void OnCloseDel();
    public OnCloseDel OnCloseHandler;
    public delegate void OnInputCountDel(GameObject go, string text);
    public OnInputCountDel OnInputCountHandler;

    public override void LGAwake()
    {
        // 绑定按钮响应方法
        UIEventListener.Get(btn_Ok).onClick = OnSelectOK;
        UIEventListener.Get(btn_Close).onClick = OnSelectCancel;
        UIEventListener.Get(go_Input).onInput = OnInputCount;
        UIEventListener.Get(go_Input).onSubmit = OnSubmitCount;

    }
    
    public void Show(bool bOpen)
    {
        NGUITools.SetActive(go_Input, true);
        NGUITools.SetActive(lab_CountTitle.gameObject, true);
        go_Cost.transform.localPosition = new Vector3(31, 0, 0);
        m_bOpen = bOpen;
        base.Show(bOpen);

        // Checked after base.Show: with more than one entry in the open window list, touch input
        // is turned off, and this method never turns it back on.
        if (DNWindow.m_OpenWinList.Count > 1)
        {
            TouchControler.isTouchAble = false;
        }

    }

    public void ShowRefresh(bool bOpen)
    {
        NGUITools.SetActive(go_Input, false);
        NGUITools.SetActive(lab_CountTitle.gameObject, false);
        // Without the input row, the cost block moves up 20 units to fill the space.
        go_Cost.transform.localPosition = new Vector3(31, 20, 0);
        m_bOpen = bOpen;
        base.Show(bOpen);
    }

    private void OnSelectOK(GameObject go)
    {
        if (OnSelectOKHandler != null)
        {
            // lab_Count must hold numeric text here, otherwise the selection is ignored.
            int count;
            if (int.TryParse(lab_Count.text, out count))
            {
                OnSelectOKHandler(count);
            }
        }
    }

    private void OnSelectCancel(GameObject go)
    {
        // The count text is cleared before the close callback runs, and the Show(false) call below
        // goes through the layout reset in Show.
        lab_Count.text = string.Empty;
        if (OnCloseHandler != null)
        {
            OnCloseHandler();
        }
        Show(false);
    }

    private void OnInputCount(GameObject go, string text)
    {
        if (OnInputCountHandler != null)
        {
            // Passes the label text minus its last character, so "125" becomes "12"; the label
            // must hold at least one character.
            OnInputCountHandler(go, lab_Count.text.Substring(0, lab_Count.text.Length-1));
        }
    }

    private void OnSubmitCount(GameObject go)
    {
        if (OnInputCountHandler != null)
        {
            OnInputCountHandler(go, lab_Count.text.Substring(0, lab_Count.text.Length - 1));
        }
    }

    //是否允许输入
    public void InputEnable(bool enable)
    {
        if (enable)
        {
            NGUITools.SetActive(spr_TextBG.gameObject, true);
        }
        else
        {
            NGUITools.SetActive(spr_TextBG.gameObject, false);
        }
    }
}
