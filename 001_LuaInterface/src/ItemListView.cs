/*
 * Shows a grid of item cells built from a template object. Assigning bagData reads the total and
 * the grid size, works out the page count, destroys the old cells and builds new ones. swithList
 * then names the cells and sets their sprites for the page in _nowIndex. A cell click reports the
 * cell's name through ItemClickHandler.
 */
using UnityEngine;
using System;
using System.Collections;
	
public class ItemListView : BaseListView {
	
	public delegate void ItemClickDelegate(string name);
	public event ItemClickDelegate ItemClickHandler;
	
	private GameObject _itemObj;
	
	private BagData _bagData=new BagData(1,1);
	
	private ArrayList _itemList = new ArrayList();
	public ItemListView()
	{
	}
	
	/// <summary>
	/// Makes a new GameObject with the given name and attaches a fresh ItemListView to it.
	/// </summary>
	public static ItemListView GetItemListView(string name)
	{
		GameObject obj = new GameObject(name);
		ItemListView itemView	=	(ItemListView)obj.AddComponent( typeof( ItemListView ) );
		
		return itemView;
	}
	
	public void init(GameObject item, BagData data)
	{
		_itemObj = item;
		// The cell size is taken from the template's localScale. init must run before any cells
		// are built, so that _itemObj is set.
		_itemWidth = item.transform.localScale.x;
		_itemHeight = item.transform.localScale.y;
		bagData = data;
	}
	
	void initItem()
	{
		float x = 0;
		float y = 0;
		for(int i = 0; i < _r; i++)
		{
			x = 0;
			// Rows go downward from y 0. Each column steps x by _itemWidth plus fl.
			y = -(i * (_itemHeight + _itemSpacingY));
			for(int j = 0; j < _c; j++)
			{
				GameObject item = (GameObject)UnityEngine.Object.Instantiate(_itemObj);
				item.transform.parent = selfObject.transform;
				item.transform.localScale = new Vector3(_itemWidth, _itemHeight);
				x = j *(_itemWidth + fl);
				item.transform.localPosition = new Vector3(x, y, 0);
				
				UIEventListener.Get(item).onClick = itemClickDelegate;
				_itemList.Add(item);
			}
		}
		swithList();
	}
	
	private void itemClickDelegate(GameObject target)
	{
		if(ItemClickHandler != null)
		{
			ItemClickHandler(target.name);
		}		
	}
	
	private void swithList()//切换某一行
	{
		int totalItems = _r * _c;
		// _nowIndex counts pages from 1. With a 3×2 grid, page 2 starts at item 6.
		int		initIndex	=	(_nowIndex - 1) * totalItems;
		int		tmpIndex	=	0;
		
		for( int j = 0; j < totalItems; j++ )
		{
			tmpIndex		=	initIndex + j;//index
			(_itemList[j] as GameObject).name = _bagData.itemList[tmpIndex];
			UISprite itemSprite = (_itemList[j] as GameObject).GetComponentInChildren<UISprite>();
			if( tmpIndex	<	_total )
			{
				itemSprite.spriteName = _bagData.itemList[tmpIndex];
			}
		}
	}
	
	
	public BagData bagData
	{
		get{return _bagData;}
		set	//分配数据大小
		{	
			_bagData = value;
			_total = _bagData.total;
			_r = _bagData.row;
			_c = _bagData.cols;
			
			// The page count rounds up. Take a total of 10 and a 3×2 grid: 10/6 gives 1, the
			// remainder is 4, so there are 2 pages.
			_page = _total /(_r * _c);
			if(_total % (_r * _c) != 0){
				_page ++;
			}
			
			
			// Each assignment removes the previous cells before making new ones.
			DestroyCells(_itemList);
			initItem();
		
			
		}
	}
	

}
