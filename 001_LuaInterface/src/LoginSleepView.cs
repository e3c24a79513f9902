/*
 * Hides this view's game object whenever its background go_Bg is clicked.
 */
using UnityEngine;

class LoginSleepView : LGClass
{
    public GameObject go_Bg;

    public override void LGAwake()
    {
        UIEventListener.Get(go_Bg).onClick = BgClickDelegate;
    }

    void BgClickDelegate(GameObject go)
    {
        NGUITools.SetActive(gameObject, false);
    }
}
