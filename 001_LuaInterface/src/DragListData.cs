/*
 * A plain holder for five list layout integers (row, cols, showrow, showcols, total), copied from
 * the constructor arguments in that order.
 */
using UnityEngine;

public class DragListData {

    public int row;
    public int cols;
    public int showrow;
    public int showcols;
    public int total;

    public DragListData(int r, int c, int sr, int sc, int t)
    {
        this.row = r;
        this.cols = c;
        this.showrow = sr;
        this.showcols = sc;
        this.total = t;
    }
}
