/*
 * Shows a value label that hides itself for zero: UpdateData with exactly "0" deactivates the
 * object, and any other string sets the label and activates it.
 */
using UnityEngine;

public class PublicItem1Script : LGClass
{
    public GameObject Value;
    public GameObject Icon;

    UILabel _value;
    UISprite _icon;

    public override void LGAwake()
    {
        _value = Value.GetComponent(typeof(UILabel)) as UILabel;
        _icon = Icon.GetComponent(typeof(UISprite)) as UISprite;
    }

    public void UpdateData(string txt)
    {
        // Only the exact string "0" hides the item; "00" or "0.0" are still shown.
        if (txt == "0")
        {
            if (gameObject.active)
            {
                NGUITools.SetActive(gameObject, false);
            }
        }
        else
        {
            _value.text = txt;
            if (!gameObject.active)
            {
                NGUITools.SetActive(gameObject, true);
            }
        }
    }
}
