using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Building prefabs by houseid (type * 100 + level). Each is the "gameObjects" entry of
/// TxtFiles/resources whose name is the houseid.
/// </summary>
public class BuildingManager : LGClass
{
    private Dictionary<int, GameObject> m_buildings = new Dictionary<int, GameObject>();

    static BuildingManager instance;

    public static BuildingManager GetInstance()
    {
        if (instance == null)
        {
            instance = (BuildingManager)FindObjectOfType(typeof(BuildingManager));
        }
        return instance;
    }

    public override void LGAwake()
    {
        instance = this;
    }

    /// <summary>
    /// The prefab for the houseid, or null when there is none (e.g. past the top level).
    /// </summary>
    public GameObject getBuildingByID(int id)
    {
        GameObject prefab = null;
        if (!m_buildings.TryGetValue(id, out prefab))
        {
            prefab = WWWLoader.GetObjectResources(id.ToString());
            if (prefab != null)
            {
                m_buildings[id] = prefab;
            }
        }
        return prefab;
    }
}
