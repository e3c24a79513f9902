/*
 * Holds a grid's row and column counts and a fixed list of item names, with total taken from that
 * list.
 */
using UnityEngine;

/// <summary>
/// 背包数据管理
/// </summary>
public class BagData {
	public int total;		// 总物品数
	private int _row			=0;		// 实际当前行
	private int _cols			=0;		// 实际当前列
	//顯示排序.....
	public string[] itemList=new string[]{"head1","head2","head3","head4","head5"};
	public BagData(int r,int c) {
		_row = r;
		_cols = c;
		// total counts the entries of itemList and is not derived from r or c.
		total = itemList.Length;
	}

	public int row {
		get { return _row;}
		set { _row = value; }
	}

	public int cols {
		get { return _cols;}
		set { _cols = value; }
	}

}
