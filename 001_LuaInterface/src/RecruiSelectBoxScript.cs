/*
 * Selection box whose Icon is hidden on Awake and then shown or hidden by the isSed setter;
 * UpdateBg swaps that icon's sprite and index reads or writes m_Index.
 */
using UnityEngine;

public class RecruiSelectBoxScript : LGClass
{
	public GameObject Icon;//选择时图标
	private UISprite _us;
	
	public int m_Index;//索引值
    private bool _isSed;//被选择
	void Awake()
	{
		_us = Icon.GetComponent(typeof(UISprite)) as UISprite;
		NGUITools.SetActive(Icon, false);
	}

    /// <summary>
    /// 更新背景颜色
    /// </summary>
	public void UpdateBg(string name)
	{
		// Changes the sprite of the selection icon itself and resizes it to the sprite's pixel
		// size.
		_us.spriteName = name;
        _us.MakePixelPerfect();
	}

    //对内提供更新的字段
    public int index
    {
        get { return m_Index; }
        set { m_Index = value;  }
    }
    //对内提供更新的字段
    public bool isSed
    {
        get { return _isSed; }
        set
        {
            _isSed = value;
            NGUITools.SetActive(Icon, _isSed);
        }
    }
}
