/*
主菜单建筑物
*/
public class ArchitectureMenuData
{
    public int total;
    private int _row;
    private int _cols;
    /// <summary>
    /// Each data() call returns one of these shared two-element arrays by reference, so writing to
    /// an element changes what later calls return.
    /// </summary>
    private int[] str1 = {0, 0 };
	private int[] str2 = {1, 1 };
	private int[] str3 = {2, 2 };
	
    public ArchitectureMenuData(int r, int c)
    {
        _row = r;
        _cols = c;
        // total is fixed at 3, matching the three arrays data() can return.
        total = 3;
    }
	
	/// <summary>
	/// 0 and 1 select their own arrays; any other value, including negatives, falls through to
	/// str3, so data(7) returns {2, 2}.
	/// </summary>
	public int[] data( int value){
		if(value == 0) {
			return str1;
		}
		else if (value == 1){
			return str2;
		}
		else{ 
			return str3;
		}
	}
    public int row
    {
        get
        {
            return _row;
        }
        set
        {
            _row = value;
        }
    }
    public int cols
    {
        get
        {
            return _cols;
        }
        set
        {
            _cols = value;
        }
    }
}
