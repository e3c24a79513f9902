/*
 * A two-state toggle: each click flips BeSelect, whose setter shows or hides go_select, and then
 * passes the new state to OnSelectChange. LGAwake starts it unselected.
 */
using UnityEngine;

class LGRadioButton : LGClass
{
    public delegate void OnSelectChangeHandler(bool beOpen);
    public OnSelectChangeHandler OnSelectChange;

    public GameObject go_select;

    private bool m_beSelect;

    public override void LGAwake()
    {
        base.LGAwake();
        BeSelect = false;
        UIEventListener.Get(gameObject).onClick = OnRadioClick;
    }

    public bool BeSelect
    {
        get
        {
            return m_beSelect;
        }
        set
        {
            m_beSelect = value;
            // Setting the property never raises OnSelectChange; only a click does.
            NGUITools.SetActive(go_select, m_beSelect);
        }
    }

    private void OnRadioClick(GameObject go)
    {
        BeSelect = !BeSelect;
        if (OnSelectChange != null)
        {
            OnSelectChange(BeSelect);
        }
    }
}
