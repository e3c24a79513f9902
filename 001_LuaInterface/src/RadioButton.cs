 /*
  * Keeps at most one RadioButtonChild marked. Start numbers each child by its list position and
  * sends its clicks to one handler. That handler marks the clicked child, clears the others and
  * reports the index through OnSelect. SelectButton sets the marks from code without reporting.
  */
 using UnityEngine;
 using System.Collections.Generic;

public class RadioButton : LGClass {

    public delegate void OnSelectHandler(int index);
    public OnSelectHandler OnSelect;

    public List<GameObject> go_Buttons;

    private List<RadioButtonChild> m_Rbc_Buttons;

    /// <summary>
    /// Filled from go_Buttons on first read and then cached, so later edits to go_Buttons are not
    /// seen.
    /// </summary>
    public List<RadioButtonChild> Rbc_Buttons
    {
        get
        {
            if (m_Rbc_Buttons == null)
            {
                m_Rbc_Buttons = new List<RadioButtonChild>();
                foreach (GameObject button in go_Buttons)
                {
                    // The field is already set at this point, so this property read returns it
                    // without starting another rebuild.
                    Rbc_Buttons.Add(button.GetComponent<RadioButtonChild>());
                }
            }
            return m_Rbc_Buttons;
        }
    }

    public override void LGAwake()
    { 
    }

	// Use this for initialization
	void Start () {
        for (int i = 0; i < Rbc_Buttons.Count; i++)
        {
            Rbc_Buttons[i].n_Index = i;
            UIEventListener.Get(Rbc_Buttons[i].gameObject).onClick = ButtonOnClickHandler;
        }
    }

    private void ButtonOnClickHandler(GameObject target)
    {        
        // Stays -1 when target is not one of the children; every mark is then cleared and OnSelect
        // receives -1.
        int n_index = -1;
        foreach (RadioButtonChild rbc in Rbc_Buttons)
        {
            if (rbc.gameObject == target)
            {
                rbc.IsPush(true);
                n_index = rbc.n_Index;
            }
            else
            {
                rbc.IsPush(false);
            }
        }
       
        if (OnSelect != null)
        {
            OnSelect(n_index);
        }
    }

    public void SelectButton(int index)
    {
        
        // An out-of-range index leaves all marks as they are.
        if(index >= 0 && index < Rbc_Buttons.Count)
        {
            for (int i = 0; i < Rbc_Buttons.Count; i++)
            {
                if (i == index)
                {
                    Rbc_Buttons[i].IsPush(true);
                }
                else
                {
                    Rbc_Buttons[i].IsPush(false);
                }
            }
        }
    }
}
