/// <summary>
/// Holds four icon names paired by index with four value strings, plus settable row and column
/// counts; for example, index 2 gives "yuanbao" with "1000". total equals the icon array length,
/// which is 4.
/// </summary>
public class TopMenuData
{
    public int total;
    private int _row;
    private int _cols;
    public string[] itemIocn = { "qianbi", "liangshi", "yuanbao", "nongmin" };
    public string[] itemValue = { "30000", "5000", "1000", "50" };

    public TopMenuData(int r, int c)
    {
        _row = r;
        _cols = c;
        total = itemIocn.Length;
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
