using UnityEngine;
using System.Collections;

/// <summary>
/// Base for paged grids; subclasses fill the counts, item sizes and _cells.
/// </summary>
public class BaseListView : LGClass {
	[HideInInspector]
	public GameObject selfObject = null;

	protected int _nowIndex = 1;
	protected int _page = 1;
	protected int _total; //总数量
	protected int _r;//横排数量
	protected int _c;//竖行总数

	protected float _itemWidth;
	protected float _itemSpacingX;
	protected float _itemHeight;
	protected float _itemSpacingY;

	protected ArrayList _cells = new ArrayList();
	protected float fl; // horizontal gap between cells
	protected ArrayList _Pool = new ArrayList();
	protected ArrayList fm = new ArrayList();

	void Awake () 
	{
		selfObject = gameObject;
	}

	/// <summary>
	/// Destroys the cells an earlier assignment made and empties their list, so a new assignment
	/// replaces them.
	/// </summary>
	protected void DestroyCells(ArrayList cells)
	{
		foreach(GameObject old in cells)
		{
			Object.Destroy(old);
		}
		cells.Clear();
	}

	protected void swithList()
	{

	}

	/// <summary>
	/// Clamps into 1.._page, so 0 becomes 1 and page 5 of 3 becomes 3.
	/// </summary>
	public int nowIndex
	{
		get{ return _nowIndex;}
		set{
			if(value < 1)
			{
				_nowIndex = 1;
			}else if(value > _page)
			{
				_nowIndex = _page;
			}else
			{
				_nowIndex = value;
			}
		}
	}
	
	public float spacingX
	{
		get{ return _itemSpacingX;}
		set{ _itemSpacingX = value;}
	}
	
	public float spacingY
	{
		get{ return _itemSpacingY;}
		set{ _itemSpacingY = value;}
	}
	



}
