using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Townsfolk in the city (go_People is the figure's prefab): one figure for every popPerPeople of the manor's population,
/// at most maxPeople, each at a random point inside the manor's borders.
/// </summary>
public class ScenePeopleController : LGClass
{
    public GameObject go_People;
    public int popPerPeople = 10;
    public int maxPeople = 20;

    private List<Transform> m_people = new List<Transform>();

    static ScenePeopleController instance;

    public static ScenePeopleController GetInstance()
    {
        if (instance == null)
        {
            instance = (ScenePeopleController)FindObjectOfType(typeof(ScenePeopleController));
        }
        return instance;
    }

    public override void LGAwake()
    {
        instance = this;
    }

    /// <summary>
    /// Adds or removes figures to match the current manor's population.
    /// </summary>
    public void UpdatePeopleNumber()
    {
        Manors manor = CommonData.GetCurrentManor();
        int count = manor == null ? 0 : Mathf.Min(manor.pop / popPerPeople, maxPeople);
        while (m_people.Count < count)
        {
            GameObject go = NGUITools.AddChild(gameObject, go_People);
            go.transform.position = RandomPoint();
            m_people.Add(go.transform);
        }
        while (m_people.Count > count)
        {
            int last = m_people.Count - 1;
            Destroy(m_people[last].gameObject);
            m_people.RemoveAt(last);
        }
    }

    private Vector3 RandomPoint()
    {
        return new Vector3(Random.Range(DataManager.MinBorder.x, DataManager.MaxBorder.x), 0, Random.Range(DataManager.MinBorder.y, DataManager.MaxBorder.y));
    }
}
