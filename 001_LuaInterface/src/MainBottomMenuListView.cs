/*
 * Builds a grid of main-menu bottom buttons from an item template. init reads the template's
 * BoxCollider for the cell size, then assigns data, whose setter works out the page count and
 * rebuilds the grid through initItem. swithList then names and fills each cell from the data's
 * item list for the current page. A click on a cell raises ItemClickHandler with that cell's
 * PublicButtonScript index as a MainMenuButtonType, and go_Friend and go_Task return the cells at
 * the indexes the data gives.
 */
using UnityEngine;
using System.Collections;

public class MainBottomMenuListView : BaseListView {

	public MainData data{
		get{return _data;}
		set{
		_data=value;
		_total=_data.total;
		_r=_data.row;
		_c=_data.cols;
		// The page count is the total divided by rows times cols, rounded up. For example, a total
		// of 7 with 2 rows and 3 cols gives 7/6 = 1 with remainder 1, so 2 pages; rows and cols
		// must be above zero.
		_page=_total/(_r*_c);
		if(_total%(_r*_c)!=0)
		{
			_page++;	
		}
		// Every assignment destroys the old items in _itemList and creates new ones.
		initItem();
		}
	}
	private int _type=0;
	private GameObject _itemObj;
	private float _itemSpacingX;
	private MainData _data=new MainData(1,1);
	private ArrayList _itemList=new ArrayList();
	public GameObject go_Friend
	{
		get{
			// Returns null when the index is at or past the cell count, for example before the
			// grid is built.
			if(this._data.friendViewIndex<this._itemList.Count)
			{
				return this._itemList[this._data.friendViewIndex] as GameObject;
			}
			return null;
		}
	}
	public GameObject go_Task
	{
		get{
			if(this._data.taskViewIndex<this._itemList.Count)
			{
				return this._itemList[this._data.taskViewIndex] as GameObject;
			}
			return null;
		}
	}
	

	public static MainBottomMenuListView GetMenuListView(string name )
		{
		// Creates a new empty GameObject with the given name and adds this component to it.
		GameObject _object=new GameObject(name);
		MainBottomMenuListView listView=_object.AddComponent(typeof(MainBottomMenuListView)) as MainBottomMenuListView;
		return listView;
		}

	public delegate void ItemClickDelegate(MainMenuButtonType type);
	public event ItemClickDelegate ItemClickHandler;
	/// <summary>
	/// 传入item进行计算宽度和高度，计算构成时生成的物体下次更新时不再生成，为了性能优化
	/// </summary>
	public void init(GameObject item,MainData data,int type)
	{
		this._itemObj=item;
		// The template must carry a BoxCollider, whose size sets the cell width and height. data
		// is assigned last because its setter builds the grid from these values.
		BoxCollider bc=item.GetComponent<BoxCollider>();
		_itemWidth=bc.size.x;
		_itemHeight=bc.size.y;
		this._type=type;
		this.data=data;
	}


	/// <summary>
	/// 更新item，此时传入item数组信息，按照其内部item数量产生相应物体
	/// 物体产生完毕，具体事件开始按照data中的数据以此排列
	/// </summary>
	private void initItem()
	{
		DestroyCells(this._itemList);
		float temp_x=0;
		float temp_y=0;
		for(int i=0;i<this._r;i++)
		{
			temp_x=0;//temp_x要赋值为0，否则会接着上面行的最后一个物体间距排列下一行的第一个物体
			// Rows go downward: row i sits at y = -i*(height+spacingY). For example, a height of
			// 80 with no spacing puts row 2 at -160.
			temp_y=-(i*(this._itemHeight+this._itemSpacingY));
			for(int j=0;j<this._c;j++)
			{
				GameObject obj=(GameObject)Object.Instantiate(this._itemObj);
				obj.transform.parent=selfObject.transform;
				obj.transform.localScale=new Vector3(1,1);
				temp_x=j*(this._itemWidth+this._itemSpacingX);
				obj.transform.localPosition=new Vector3(temp_x,temp_y,0);
				UIEventListener.Get(obj).onClick=this.itemOnClick;
				this._itemList.Add(obj);
			}
		}
		//初始化完成，转移列表
		swithList();
	}
	//设置列表项目的点击事件，需要加入切换视图的委托
	private void itemOnClick(GameObject target)
	{
		// Clicks are dropped when no handler is subscribed. The cell must carry a
		// PublicButtonScript whose index is read as the button type.
		if(this.ItemClickHandler!=null)
		{
			PublicButtonScript itemScript=target.GetComponent<PublicButtonScript>();
			ItemClickHandler((MainMenuButtonType)itemScript.index);
		}
		
	}
	private void swithList()
	{
		int perPageNum=_r*_c;
		// _nowIndex counts pages from 1, so page 1 starts at item 0 and page 2 at item r*c. Cell i
		// shows item startIndex+i, and its button gets the type _type+index.
		int startIndex=(this._nowIndex-1)*perPageNum;
		int index=0;
		for(int i=0;i<perPageNum;i++)
		{
			//注意这里数据不断变动
			index=startIndex+i;
			PublicButtonScript script=(this._itemList[i] as GameObject).GetComponentInChildren<PublicButtonScript>();
			// Items past the total keep their old data and name.
			if(index<this._total)
			{
				(this._itemList[i] as GameObject).name=this._data.itemList[index];
				script.UpdateData(this._data.itemList[index],this._type+index);
			}
		}
	}
}
