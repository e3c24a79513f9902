/*
 * Lays out a grid of cell markers under a parent and drives two highlight bars, one for a column
 * and one for a row, that follow a dragged position. CreateShowPoints must run first, because it
 * records the parent position and creates the bars that the other methods move. GetColRow turns a
 * position into a cell index using the cover size stored by the latest ShowColRowLine, which then
 * resizes and places the bars. GetInstance hands out one shared instance.
 */
using UnityEngine;

internal class WayPointManager
{
    private Vector3 parentPosition;
    private UISlicedSprite colSprite;
    private UISlicedSprite rowSprite;
    private Transform colSpriteTransform;
    private Transform rowSpriteTransform;

    ///<summary>
    ///  初始化格子
    /// </summary>
    public int width = 60;

    public int height = 60;

    public int colNum = 7;

    public int rowNum = 6;


    private WayPointManager()
    {

    }

    private static WayPointManager m_wayPointManager = null;

    public void CreateShowPoints(GameObject parent, GameObject template)
    {
        parentPosition = parent.transform.position;
        if (parent != null && template != null)
        {
            // Cells sit at (width*x, height*y), so the first cell is at the parent's local origin
            // and the last default cell is at (360, 300). Every call adds another full set of
            // cells and bars.
            for (int y = 0; y < rowNum; y++)
            {
                for (int x = 0; x < colNum; x++)
                {
                    GameObject obj = NGUITools.AddChild(parent, template);
                    Vector3 pos = Vector3.zero;
                    pos.x = width * x;
                    pos.y = height * y;
                    obj.transform.localPosition = pos;
                    obj.transform.localScale = template.transform.localScale;
                }
            }
        }

        colSprite = NGUITools.AddChild(parent, template).GetComponentInChildren<UISlicedSprite>();
        rowSprite = NGUITools.AddChild(parent, template).GetComponentInChildren<UISlicedSprite>();

        colSprite.spriteName = "war_line";
        rowSprite.spriteName = "war_line";
        colSprite.gameObject.SetActiveRecursively(false);
        rowSprite.gameObject.SetActiveRecursively(false);

        colSpriteTransform = colSprite.gameObject.transform;
        rowSpriteTransform = rowSprite.gameObject.transform;

        // The column bar is one cell wide and the full grid high, and the row bar is the full grid
        // wide and one cell high; with the defaults, that is 60 by 360 and 420 by 60.
        colSpriteTransform.localScale = new Vector3(width, height * rowNum, 1);
        rowSpriteTransform.localScale = new Vector3(width * colNum, height, 1);

        Vector3 pposition = colSpriteTransform.localPosition;
        // Centers the column bar over the rows. height*(rowNum-1)*0.5 is 150 for the defaults,
        // midway between the first row at 0 and the last at 300; the row bar is centered the same
        // way at x 180.
        pposition.y = height * (rowNum - 1) * 0.5f;
        colSpriteTransform.localPosition = pposition;

        pposition = rowSpriteTransform.localPosition;
        pposition.x = width * (colNum - 1) * 0.5f;
        rowSpriteTransform.localPosition = pposition;
    }

    private int lastSelectRow = -1;
    private int lastSelectCol = -1;

    public Vector3 Adjust(Vector3 position)
    {
        Vector3 localPosition = position - parentPosition;
        // The cast truncates toward zero before the integer division, so x = 130 gives column 2,
        // and any x from -59 to 59 gives column 0.
        int xIndex = (int)localPosition.x / width;
        int yIndex = (int)localPosition.y / height;

        if (xIndex >= 0 && yIndex >= 0 && xIndex < colNum && yIndex < rowNum)
        {
            if (lastSelectCol != xIndex)
            {
                Vector3 temp = colSpriteTransform.localPosition;
                temp.x = xIndex * width;
                colSpriteTransform.localPosition = temp;
            }

            if (lastSelectRow != yIndex)
            {
                Vector3 temp = rowSpriteTransform.localPosition;
                temp.y = yIndex * height;
                rowSpriteTransform.localPosition = temp;
            }

            lastSelectCol = xIndex;
            lastSelectRow = yIndex;

            // Inside the grid, the result snaps to the cell corner: local (130, 70) becomes (120,
            // 60) plus parentPosition.
            return new Vector3(xIndex * width, yIndex * height, 0) + parentPosition;
        }
        // Outside the grid, the selection resets, both bars are hidden and the input comes back
        // unchanged.
        lastSelectCol = -1;
        lastSelectRow = -1;
        colSprite.gameObject.SetActiveRecursively(false);
        rowSprite.gameObject.SetActiveRecursively(false);
        return position;
    }

    public IntVector GetColRow(Vector3 position)
    {
        Vector3 localPosition = position - parentPosition;
        int xIndex = (int)localPosition.x / width;
        int yIndex = (int)localPosition.y / height;
        // A cover several cells wide must fit entirely. With 7 columns and a cover width of 2,
        // xIndex may be 0 to 5; the widths come from the last ShowColRowLine call.
        if (xIndex >= 0 && yIndex >= 0 &&
            xIndex < colNum - currentColWidth + 1 && yIndex < rowNum - currentRowWidth + 1)
        {
            returnIntVector.x = xIndex;
            returnIntVector.y = yIndex;
        }
        else if (xIndex >= 0 && xIndex < colNum - currentColWidth + 1 && yIndex > rowNum - 1)
        {
            // Past the last row with a valid column, the row is clamped to rowNum, one beyond the
            // grid, and ShowColRowLine treats that value specially.
            returnIntVector.x = xIndex;
            returnIntVector.y = rowNum;
        }
        else
        {
            returnIntVector.x = -1;
            returnIntVector.y = -1;
        }
        // The same IntVector instance is returned on every call, so a caller that keeps it sees it
        // change on the next call.
        return returnIntVector;
    }

    public static WayPointManager GetInstance()
    {
        if (m_wayPointManager == null)
        {
            m_wayPointManager = new WayPointManager();
        }
        return m_wayPointManager;
    }

    /// <summary>
    /// 显示格子
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="template"></param>
    public void ShowGrid(GameObject parent, GameObject template)
    {
        CreateShowPoints(parent, template);
    }

    /// <summary>
    /// 隐藏格子
    /// </summary>
    public void HideGrid()
    {

    }

    private int currentColWidth = 1;
    private int currentRowWidth = 1;
    private IntVector returnIntVector = new IntVector();

    public void ShowColRowLine(IntVector currentIndex, IntVector coverSize)
    {
        bool isRowShow = false;

        int nextColWidth = (int)coverSize.x;
        int nextRowWidth = (int)coverSize.y;
        if (currentColWidth != nextColWidth)
        {
            currentColWidth = nextColWidth;
            // Resizing spans the bar across the cover, so a cover 2 columns wide makes the column
            // bar 120 wide.
            colSpriteTransform.localScale = new Vector3(width * currentColWidth, height * rowNum, 1);
        }
        if (nextRowWidth != currentRowWidth)
        {
            currentRowWidth = nextRowWidth;
            rowSpriteTransform.localScale = new Vector3(width * colNum, height * currentRowWidth, 1);
        }

        int indexX = currentIndex.x;
        int indexY = currentIndex.y;

        // Row index rowNum, as GetColRow yields beyond the last row, shows only the column bar;
        // the row bar is hidden below.
        if (indexY == rowNum)
        {
            lastSelectRow = indexY;
            if (lastSelectCol != indexX)
            {
                lastSelectCol = indexX;
                Vector3 temp = colSpriteTransform.localPosition;
                // Centers the bar over all covered columns: column 3 with a cover width of 2 gives
                // 180 + (120 - 60) * 0.5 = 210, midway between columns 3 and 4.
                temp.x = lastSelectCol * width + (currentColWidth * width - width) * 0.5f;
                colSpriteTransform.localPosition = temp;
                isRowShow = true;
            }
            isRowShow = true;
        }
        else
        {
            if (lastSelectCol != indexX)
            {
                lastSelectCol = indexX;
                Vector3 temp = colSpriteTransform.localPosition;
                temp.x = lastSelectCol * width + (currentColWidth * width - width) * 0.5f;
                colSpriteTransform.localPosition = temp;
            }

            if (lastSelectRow != indexY)
            {
                lastSelectRow = indexY;
                Vector3 temp = rowSpriteTransform.localPosition;
                temp.y = lastSelectRow * height + (currentRowWidth * height - height) * 0.5f;
                rowSpriteTransform.localPosition = temp;
            }
            isRowShow = false;
        }

        if (!colSprite.gameObject.active)
        {
            colSprite.gameObject.active = true;
        }

        if (isRowShow == true)
        {
            if (rowSprite.gameObject.active)
            {
                rowSprite.gameObject.active = false;
            }
        }
        else
        {
            if (!rowSprite.gameObject.active)
            {
                rowSprite.gameObject.active = true;
            }
        }
    }

    public void HideColRowLine()
    {
        if (colSprite.gameObject.active)
        {
            colSprite.gameObject.active = false;
        }
        if (rowSprite.gameObject.active)
        {
            rowSprite.gameObject.active = false;
        }
    }

    public void RestColAndRow()
    {
        // Only hides the bars; lastSelectCol and lastSelectRow keep their values.
        HideColRowLine();
    }
}
