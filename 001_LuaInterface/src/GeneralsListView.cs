/*
 * Lays out a grid of hero cards from a GeneralsData and keeps one card highlighted on click. init
 * stores the template and spacing, then assigns data. The data setter computes the grid size and
 * page count, destroys old cards and builds new ones into fm. Each card is named by its flat
 * index, which the click handler parses back to pick the highlight.
 */
using UnityEngine;

public class GeneralsListView:BaseListView {

		int nowSelect;
		GameObject _itemObj;

		GeneralsData _data ;
		public GeneralsListView()
		{
			
		}
		
		
		public static GeneralsListView GetGeneralsListView(string name)
		{
			GameObject listview;
			listview = new GameObject(name);
			GeneralsListView glv;
			glv = listview.AddComponent(typeof(GeneralsListView)) as GeneralsListView;
			return glv;
		}
		
		/// <summary>
		/// area packs the layout: x is the card width, y the card height, z the horizontal gap and
		/// w the vertical spacing. The template must be stored before data is assigned, because the
		/// setter instantiates it.
		/// </summary>
		public void init(GameObject item,Vector4 area,GeneralsData data)
		{
			_itemObj = item;
			_itemWidth = area.x;
			_itemHeight = area.y;
			fl = area.z;
			_itemSpacingY = area.w;
			this.data = data;
		}
		
		private void initItem()
		{
			float px = 0.0f;
			float py = 0.0f;
			for (int i = 0; i < _r; i++) {
			
				px = 0.0f;
				py = -(i*(_itemHeight+_itemSpacingY));
				for(int j =0;j < _c;j++){
					
					GameObject go;
					go = (GameObject)GameObject.Instantiate(_itemObj);
					go.transform.parent = this.selfObject.transform;
					go.transform.localScale = new Vector3(_itemWidth,_itemHeight,1);
					// Cell (i, j) sits at x = j*(width+gap), y = -i*(height+spacingY). With width
					// 1 and gap 300, three columns land at x 0, 301 and 602.
					px = j * (_itemWidth + fl);
					go.transform.localPosition = new Vector3(px,py,0);
					UIEventListener.Get(go).onClick = itemOnClickHandler;
					GeneralsItem item;
					item = go.GetComponent(typeof(GeneralsItem)) as GeneralsItem;
					
					item.updateData(_data.data(i*_c+j));
					
					go.name = (i*_c+j).ToString();
					fm.Add(go);
				}
			}
		}
		
		
		void itemOnClickHandler(GameObject target)
		{
			// The name i*_c+j equals the card's position in fm, so swithSed can compare it with
			// the loop counter.
			nowSelect = int.Parse(target.name);
			swithSed(nowSelect);
		}
		
		void swithSed(int value)
		{
			int temp = fm.Count;
		
			for(int i = 0;i < temp ;i++){
				GameObject o;
				o = fm[i] as GameObject;
				GeneralsItem item;
				item = o.GetComponent(typeof(GeneralsItem)) as GeneralsItem;
				if(value == i){
					item.bgSed();
				}else{
					item.bgRelSed();
				}
			}
		}
		
		public GeneralsData data
		{
			get{ return this._data; }
			set{
				this._data = value;
				_total = this._data.total;
				_r = this._data.row;
				_c = this._data.cols;
				
				// The page count rounds up. A total of 7 with 3 cells per page gives 7/3 = 2, plus
				// 1 for the remainder, so 3 pages.
				_page = _total / (_r*_c);
				if(_total % (_r*_c) != 0){
					_page++;
				}
				// A new assignment replaces the cards of the previous one.
				DestroyCells(fm);
				initItem();
			}
		}
		
}
