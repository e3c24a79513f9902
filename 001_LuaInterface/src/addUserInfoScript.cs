/*
 * Wires a confirm button that checks whether the text in Input1's label is an email address and
 * logs the result.
 */
using UnityEngine;

public class AddUserInfoScript : LGClass
{
    public GameObject Confirm;
    public GameObject Input1;
    public GameObject Input2;
    private UILabel _input1;
    void Awake()
    {
        // The label is cached once, so each click reads its current text.
        _input1 = Input1.GetComponent(typeof(UILabel)) as UILabel;
        UIEventListener.Get(Confirm).onClick = ConfirmOnClickHandler;        
    }
    void ConfirmOnClickHandler(GameObject target)
    {
        Debug.Log("Mail"+CheckOption.IsEmailAddress(_input1.text));
    }
}
