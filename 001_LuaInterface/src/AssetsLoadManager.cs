/*
 * Keeps one lazily created shared instance that loads a GameObject from Resources by path and logs
 * success or failure under the given name. It also offers a net-loading method that returns a new
 * empty GameObject, and a completion event delegate type.
 */
using UnityEngine;

public class AssetsLoadManager
{
    static private AssetsLoadManager _instance;

    static public AssetsLoadManager GetInstance()
    {
        // The instance is created on the first call and the same one is returned after that.
        if (_instance == null)
        {
            _instance = new AssetsLoadManager();
        }
        return _instance;
    }

    // 本地加载
    public				GameObject	LoadAssetsOfLocal(string path, string name)
    {
        // The result is null both when nothing exists at the path and when the asset is not a
        // GameObject, because of the as cast; either case logs "no!" and returns null.
        GameObject	root	= Resources.Load(path) as GameObject;
        if (root != null)
        {
            Debug.Log("AssetsLoadManager -->" + name + ": ok!");
        } else
        {
            Debug.Log("AssetsLoadManager -->" + name + ": no!");
        }
        return root;
    }

    public				GameObject	LoadAssetsOfNet(string path, string name)
    {
        GameObject	root	= new GameObject();
        return root;
    }

    /* Event */
    public delegate void AssetsLoadDelegate(GameObject target);
    public event AssetsLoadDelegate AssetsLoadCompleteHandler;
}
