/*
 * A password change window with old, new and repeat inputs. Its close button clears all three
 * fields before hiding, so the next opening starts empty.
 */
using UnityEngine;

public class UpdatePWordScript : DNWindow
{
    public UIInput newInput;

    public UIInput oldInput;

    public UIInput repeatInput;

    public GameObject go_OkBtn;

    public GameObject go_CloseBtn;

    public override void LGAwake()
    {
        UIEventListener.Get(go_CloseBtn).onClick = CloseBtnOnClickHandler;
        base.LGAwake();
    }

    public void Show(bool bOpen)
    {
        base.Show(bOpen);
    }

    private void CloseBtnOnClickHandler(GameObject target)
    {
        oldInput.text = string.Empty;
        newInput.text = string.Empty;
        repeatInput.text = string.Empty;
        Show(false);
    }
}
