using UnityEngine;

/// <summary>
/// Empty tab bar; the factory makes a new object named "TabBar" with this component.
/// </summary>
public class TabBar : LGClass 
{
    public GameObject selfObject;

    public static TabBar GetDifficultyLevel()
    {
        GameObject obj = new GameObject("TabBar");
        TabBar script = obj.AddComponent(typeof(TabBar)) as TabBar;
        return script;
    }

    public void CreateMenu(GameObject item, int num)
    {
    }

    // Use this for initialization
    void Start()
    { 
	}
	
	// Update is called once per frame
	void Update()
    {
	}
}
