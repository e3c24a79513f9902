using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays out copies of an item prefab under a parent. Layout keys: "row", "cols" (grid size),
/// "width", "height" (cell step; rows go down), "direction" (0 fills rows of "cols" downward,
/// Direction.RIGHT2LEFT fills columns of "row" rightward), "num" (items to add), and optional
/// "itemwidth"/"itemheight" (the items' scale, which NGUITools.AddChild resets to 1).
/// </summary>
public class PublicViewCreate
{
    /// <summary>
    /// A new list of row * cols items on the grid.
    /// </summary>
    public static ArrayList CreateListView(Dictionary<string, int> layout, GameObject parent, GameObject prefab)
    {
        ArrayList list = new ArrayList();
        int count = GetValue(layout, "row") * GetValue(layout, "cols");
        for (int i = 0; i < count; i++)
        {
            list.Add(CreateItem(layout, parent, prefab, GetCellPosition(layout, i)));
        }
        return list;
    }

    /// <summary>
    /// Appends "num" items to existing, continuing its layout (cell existing.Count on).
    /// </summary>
    public static ArrayList AddListView(Dictionary<string, int> layout, GameObject parent, GameObject prefab, ArrayList existing)
    {
        if (existing == null)
        {
            existing = new ArrayList();
        }
        int start = existing.Count;
        int num = GetValue(layout, "num");
        for (int i = 0; i < num; i++)
        {
            existing.Add(CreateItem(layout, parent, prefab, GetCellPosition(layout, start + i)));
        }
        return existing;
    }

    /// <summary>
    /// Appends one more page ("num" items, or row * cols without it) whose first cell sits at offset.
    /// </summary>
    public static ArrayList AddListView(Dictionary<string, int> layout, GameObject parent, GameObject prefab, Vector3 offset, ArrayList existing)
    {
        if (existing == null)
        {
            existing = new ArrayList();
        }
        int num = layout.ContainsKey("num") ? layout["num"] : GetValue(layout, "row") * GetValue(layout, "cols");
        for (int i = 0; i < num; i++)
        {
            existing.Add(CreateItem(layout, parent, prefab, offset + GetCellPosition(layout, i)));
        }
        return existing;
    }

    /// <summary>
    /// A copy of the shared label prefab (a root holding a UILabel child) under parent.
    /// </summary>
    public static GameObject CreateLabelView(GameObject parent)
    {
        GameObject prefab = WWWLoader.GetPreByName(WindowsConfig.GetWindowName(WindowType.WindowType_PublicLabel));
        return NGUITools.AddChild(parent, prefab);
    }

    static GameObject CreateItem(Dictionary<string, int> layout, GameObject parent, GameObject prefab, Vector3 position)
    {
        GameObject go = NGUITools.AddChild(parent, prefab);
        go.transform.localPosition = position;
        if (layout.ContainsKey("itemwidth") || layout.ContainsKey("itemheight"))
        {
            go.transform.localScale = new Vector3(GetValue(layout, "itemwidth"), GetValue(layout, "itemheight"), 1);
        }
        return go;
    }

    static Vector3 GetCellPosition(Dictionary<string, int> layout, int index)
    {
        int row = GetValue(layout, "row");
        int cols = GetValue(layout, "cols");
        int r;
        int c;
        if (GetValue(layout, "direction") == (int)Direction.RIGHT2LEFT)
        {
            r = row > 0 ? index % row : 0;
            c = row > 0 ? index / row : index;
        }
        else
        {
            r = cols > 0 ? index / cols : index;
            c = cols > 0 ? index % cols : 0;
        }
        return new Vector3(c * GetValue(layout, "width"), -r * GetValue(layout, "height"), 0);
    }

    static int GetValue(Dictionary<string, int> layout, string key)
    {
        int value;
        layout.TryGetValue(key, out value);
        return value;
    }
}
