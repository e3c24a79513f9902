/*
 * Caches one instantiated window per WindowType, keyed by the type's ToString name, and holds the
 * scene panel transforms that windows attach to. GetWindowObject returns the cached instance or
 * instantiates the prefab WWWLoader provides for the configured window name.
 * GetMainSceneWindowObject also moves that instance under the main scene panel. DestroyWindow and
 * ClearAll drop cache entries, so the next request instantiates a fresh copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourcesManager
{
	public static Dictionary< string,GameObject> m_windowObject=new Dictionary<string, GameObject>();
	public static Transform currentMainPanelTransform=null;
    private static Transform m_mainScenePanelTransform = null;
    private static Transform m_battleScenePanelTransform = null;
	private static Transform m_hireScenePanelTransform = null;
    public static Transform MainScenePanelTransform
    {
        get
        {
            return m_mainScenePanelTransform;
        }
        set
        {
            m_mainScenePanelTransform = value;
        }
    }
    public static Transform BattleScenePanelTransform
    {
        get
        {
            return m_battleScenePanelTransform;
        }
        set
        {
            m_battleScenePanelTransform = value;
        }
    }
	public static Transform HireScenePanelTransform
	{
		get
		{
			return m_hireScenePanelTransform;
		}
		set
		{
			m_hireScenePanelTransform = value;
		}
	}
    public static void ClearAll()
    {
        m_windowObject.Clear();
    }

    public static GameObject GetMainSceneWindowObject(WindowType type)
    {
        GameObject go = GetWindowObject(type);

        if (null == go)
            return null;
        if (null == m_mainScenePanelTransform)
        {
            Debug.LogError("do not set MainScenePanel yet");
        }
        // Reparenting and resetting happen only when the parent differs, so a window already under
        // the panel keeps positions callers set, such as the z of -10 used by the monarch button.
        if (go.transform.parent != m_mainScenePanelTransform)
        {
            go.transform.parent = m_mainScenePanelTransform;
            go.transform.localPosition = new Vector3(0, 0, 0);
            go.transform.localScale = new Vector3(1, 1, 1);
        }
        return go;
    }
    public static void DestroyWindow(WindowType type)
    {
        string pName = WindowsConfig.GetWindowName(type);
        // Only the cache entry is removed before unused assets are unloaded; the instance itself
        // is not destroyed here.
        if (m_windowObject.ContainsKey(type.ToString()))
        {
            m_windowObject.Remove(type.ToString());
            Resources.UnloadUnusedAssets();
        }
    }
    public static GameObject GetWindowObject(WindowType type)
	{
		GameObject go = null;
		string strName = WindowsConfig.GetWindowName(type);
		m_windowObject.TryGetValue(type.ToString(),out go);
		
		if( null == go)
		{
			// Instantiates only when the name is listed in WindowResources and the prefab loads.
			// Otherwise it logs a warning and returns null, with nothing cached, so later calls
			// try again.
			if ( WWWLoader.ConfigCollection.WindowResources.ContainsKey(strName) )
			{
				GameObject back = WWWLoader.GetPreByName(strName);
				
				if (back != null)
				{
					go =Object.Instantiate	( back			) as GameObject;
					m_windowObject[type.ToString()] = go;
					go.transform.localPosition = new Vector3(0, 0, 0);
					go.transform.localScale = new Vector3(1, 1, 1);
				}
				else
				{
                    Debug.LogWarning("Load " + strName + " faild");
				}

			}
			else 
			{
				Debug.LogWarning("WWWLoader.ConfigCollection.WindowResources do not contain " + WindowsConfig.GetWindowName(type));
			}
		}
		
		return go;
	}

}
