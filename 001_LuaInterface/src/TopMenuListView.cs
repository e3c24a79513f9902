/*
 * Lays out a grid of menu cells cloned from a template object and fills them with icon and value
 * entries from a TopMenuData. GetTopMenuListView creates a host GameObject carrying this
 * component. init records the template's scale as the cell size and then assigns data. That setter
 * derives the total, row, column and page counts and runs initItem, which clones rows×cols cells
 * and calls swithList to fill them for the current page.
 */
using System;
using System.Collections;
using UnityEngine;

public class TopMenuListView : BaseListView   
{    
    private GameObject _itemObj;
    private TopMenuData _data = new TopMenuData(1,1);
	private ArrayList _itemList=new ArrayList();
	
	
	public TopMenuListView()
	{	
	}
	
	//创建
	public static TopMenuListView GetTopMenuListView(string name)
	{
		GameObject go=new GameObject(name);	
		TopMenuListView list=go.AddComponent(typeof(TopMenuListView)) as TopMenuListView;	
		return list;
	}
	
	//初始化数据
	public void init(GameObject item,TopMenuData data)
	{
		_itemObj=item;
		_itemWidth=item.transform.localScale.x;
		_itemHeight=item.transform.localScale.y;
        // Horizontal gap between columns, used by initItem; it and the cell size must be set
        // before data is assigned, because the setter builds the cells at once.
        fl = 128.0f;
		this.data=data;
		
	}
	
    //初始化項
	private void initItem()
	{
		float x=0;
		float y=0;
		for(int i=0;i<_r;i++)
		{ 
		  x=0;
		  // Rows grow downward: with height 50 and spacing 10, row 2 sits at y = -120.
		  y=-(i*(_itemHeight+_itemSpacingY));
		  for(int j=0;j<_c;j++)
		  {
			  GameObject item=(GameObject)UnityEngine.Object.Instantiate(_itemObj);		  
			  item.transform.parent              =this.selfObject.transform;
		      item.transform.localScale          =new Vector3(_itemWidth, _itemHeight, 1);
		      x=j*(_itemWidth+fl);
		      item.transform.localPosition       =new Vector3(x, y,0);
		      _itemList.Add(item);
		  }
		}
		
		swithList();
	}
	//切換項
	private void swithList()
	{
		int count=_r*_c;
		// First data index of the current page, taking _nowIndex as 1-based: page 2 of a 2×3 grid
		// starts at 6.
		int nowIndex=(this._nowIndex-1)*count;
		
		int newIndex=0;
		for(int i=0;i<count;i++)
		{
			newIndex=nowIndex+i;
			GameObject go=_itemList[i] as GameObject;
			// Cells past _total on the last page are not updated and keep whatever they showed
			// before.
			if(newIndex<_total)
			{
			    MainTopMenuItem item=go.GetComponent(typeof(MainTopMenuItem)) as MainTopMenuItem;			
			    item.upDateIocn(_data.itemIocn[newIndex]);
		        item.upDateValue(_data.itemValue[newIndex]);
			}
				
		}
		
	}

	//設置值
	public TopMenuData data
	{
		set
		{
			_data=  value;
						
			_total=_data.total;
			_r=_data.row;
			_c=_data.cols;
			
			// Ceiling division: 7 items in a 2×3 grid gives 1, then the remainder bumps it to 2
			// pages.
			_page=_total/(_r*_c);
			if(_total%(_r*_c)!=0){
				_page++;
			}
			
			// Each assignment destroys the previous cells and instantiates a full new set into the list.
			DestroyCells(_itemList);
			this.initItem();
		}
		get
		{
			return _data;
		}
	}
}
