/*
 * Keeps one tab highlighted among TapButtons. Start wires each button to TapButtonOnClickHandler,
 * which matches the clicked GameObject; TapButtonByIndex matches by index instead. Both select the
 * match, unselect the rest, store its index and invoke TapButtonsOnClick if it is set.
 */
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class TapButtonsController : MonoBehaviour
{
    #region 属性控件定义

    public List<TapButtonItem> TapButtons;
    public int currentSelectButtonIndex;

    /// <summary>
    /// Assigned by the owning window, such as RewardViewScript in its Start; when it is null,
    /// selection only changes the look.
    /// </summary>
    public TapButtonsOnClickDelegate TapButtonsOnClick;
    #endregion

    #region 生命周期函数

    // Use this for initialization
	void Start () 
    {
        foreach (var item in TapButtons)
        { 
            UIEventListener.Get(item.gameObject).onClick = TapButtonOnClickHandler;
        }
	}

    #endregion

    #region 选项卡按钮回调函数

    public void TapButtonOnClickHandler(GameObject target)
    {
        foreach (var item in TapButtons)
        {
            // When nothing matches, every button is unselected, no callback fires, and
            // currentSelectButtonIndex keeps its old value.
            if (item.gameObject == target)
            {
                item.Select();
                currentSelectButtonIndex = item.index;
                if (TapButtonsOnClick != null)
                {
                    TapButtonsOnClick(currentSelectButtonIndex);
                }
            }
            else
            {
                item.UnSelect();
            }
        }
    }

    public void TapButtonByIndex(int index)
    {
        foreach (var item in TapButtons)
        {
            // Buttons sharing an index are all selected, and the callback fires once for each; two
            // buttons with index 1 call it twice.
            if (item.index == index)
            {
                item.Select();
                currentSelectButtonIndex = item.index;
                if (TapButtonsOnClick != null)
                {
                    TapButtonsOnClick(currentSelectButtonIndex);
                }
            }
            else
            {
                item.UnSelect();
            }
        }
    }
    #endregion

  
  

    #region 选项卡按钮回调声明
    //选项卡按钮回调声明
    public delegate void TapButtonsOnClickDelegate(int index);

    #endregion

    // Update is called once per frame
    void Update () 
    {

	}
}
