/*
 * Keeps one lazily created shared store of two tables keyed by string: lists of row objects, and
 * string-to-string view dictionaries. Setters replace a whole entry, or one list slot, by key, and
 * getters read them back. Some getters return null when the key is missing, while others throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViewDataManager
{
    static private ViewDataManager _instance;

    Dictionary<string, List<object>>					_data			= new Dictionary<string, List<object>>();
    Dictionary<string, Dictionary<string, string>>	_viewData		= new Dictionary<string, Dictionary<string, string>>();

    static public ViewDataManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new ViewDataManager();
        }
        return _instance;
    }

    /* data */
    public void SetData(string key, List<object> value)
    {
        // The indexer adds a new key or overwrites an existing one, so setting a key twice keeps
        // only the last list.
        this._data[key]	= value;
    }

    public void SetViewData(string key, Dictionary<string, string> value)
    {
        this._viewData[key]	= value;
    }

    public Dictionary<string, string> GetViewData(string key)
    {
        // An unknown key throws KeyNotFoundException here, unlike GetViewDataOfItem.
        return this._viewData[key];
    }

    public string GetViewDataOfItem(string key, string item)
    {
        // Only a missing key gives null; a missing item at the next lookup still throws
        // KeyNotFoundException.
        if (!this._viewData.ContainsKey(key)) {
            return null;
        }
        Dictionary<string, string> viewData	= this._viewData[key];

        return viewData[item];
    }

    public List<object> GetData(string key)
    {
        return this._data[key];
    }

    public void SetDataOfItem(string key, int index, Dictionary<string, object> value)
    {
        List<object>		data	= this._data[key];
        // The key must already be set, and the index must lie in 0..Count-1, because the List
        // indexer never grows the list.
        data[index]					= value;
    }

    public Dictionary<string, object> GetDataOfItem(string key, int index)
    {
        if (this._data.ContainsKey(key))
        {
            List<object>	data	= this._data[key];

            // The as cast gives null when the element is not a Dictionary<string, object>, and an
            // index outside the list throws.
            return data[index] as Dictionary<string, object>;
        }
        return null;
    }
    /* data */
}
