/*
 * A head icon picker window. The OK button passes the tab controller's current index to
 * ChangHeadIconHandler, when one is set, and then closes the window; the close button only hides
 * it.
 */
using UnityEngine;

internal class UpdateHeadIconScript : DNWindow
{
    public UpdateHeadIconScript.ChangeHeadIconDel ChangHeadIconHandler;

    public TapButtonsController headButtons;
    public GameObject go_CloseBtn;
    public GameObject go_OkBtn;

    public override void LGAwake()
    {
        UIEventListener.Get(go_CloseBtn).onClick = CloseBtnOnClickHandler;
        UIEventListener.Get(go_OkBtn).onClick = OKBtnOnClickHandler;
    }

    public void Show(bool bOpen)
    {
        base.Show(bOpen);
    }

    private void CloseBtnOnClickHandler(GameObject target)
    {
        Show(false);
    }

    private void OKBtnOnClickHandler(GameObject target)
    {
        if (ChangHeadIconHandler != null)
        {
            // The index is passed on unchanged; MonarchInfoViewScript turns 0 or less into icon 1.
            ChangHeadIconHandler(headButtons.currentSelectButtonIndex);
        }
        Show(false);
    }

    public delegate void ChangeHeadIconDel(int index);
}
