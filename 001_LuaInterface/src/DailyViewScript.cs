/*
 * A sign-in panel. Its Cancel button, hooked in Awake, hides the panel's GameObject rather than
 * destroying it.
 */
using UnityEngine;

/// <summary>
/// 签到界面
/// </summary>
public class DailyViewScript : LGClass
{
    public GameObject Cancel;

    private void Awake()
    {
        UIEventListener.Get(Cancel).onClick = CancelOnClickHandler;
    }

    public void CancelOnClickHandler(GameObject target)
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
