/*
主菜单
*/
public class MainData
{
    public int total;
    private int _row;
    private int _cols;
    public int taskViewIndex = 0;
    /// <summary>
    /// Index 4 of itemList is "mainmenufriend", and index 0 is "mainmenubuild".
    /// </summary>
    public int friendViewIndex = 4;
    public string[] itemList = new string[] { "mainmenubuild", "mainmenufb", "mainmenuwar", "mainmenuarena", "mainmenufriend", "mainmenubag", "mainmenusetup", "mainmenutrade" };

    public MainData(int r, int c)
    {
        _row = r;
        _cols = c;
        // total follows the length of itemList, so it is 8 and changes if entries are added or
        // removed.
        total = itemList.Length;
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
