/// <summary>
/// Holds three fixed six-integer rows returned by data(value), plus settable row and column counts.
/// Values 0 and 1 select their own rows, and any other value selects the third row. total is set to
/// 3, matching the number of rows.
/// </summary>
public class GeneralsData
{
    public int total;
    private int _row;
    private int _cols;
    private int[] str1 = { 0, 0,1,9,1,260 };
	private int[] str2 = { 1, 1,1,14,2,400 };
	private int[] str3 = { 2, 2,1,12,3,580 };
	
    public GeneralsData(int r, int c)
    {
        _row = r;
        _cols = c;
        total = 3;
    }
	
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
