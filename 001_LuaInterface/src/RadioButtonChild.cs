/*
 * One option in a group: IsPush shows or hides its mark, and RadioButton assigns n_Index.
 */
using UnityEngine;

public class RadioButtonChild : MonoBehaviour {

    public UISprite spr_ButtonMark;

    public UILabel lab_Text;

    public int n_Index;

    public void IsPush(bool isPush)
    {
        NGUITools.SetActive(spr_ButtonMark.gameObject, isPush);
    }
}
