using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Townsfolk walking about the city (go_People is the figure's prefab): one figure for every popPerPeople of the manor's population,
/// at most maxPeople. Each walks to random points inside the manor's borders.
/// </summary>
public class ScenePeopleController : LGClass
{
    public GameObject go_People;
    public int popPerPeople = 10;
    public int maxPeople = 20;
    public float speed = 2f;

    private List<Transform> m_people = new List<Transform>();
    private List<Vector3> m_targets = new List<Vector3>();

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

    void Start()
    {
        UpdatePeopleNumber();
    }

    void Update()
    {
        for (int i = 0; i < m_people.Count; i++)
        {
            Transform man = m_people[i];
            man.position = Vector3.MoveTowards(man.position, m_targets[i], speed * Time.deltaTime);
            if (man.position == m_targets[i])
            {
                m_targets[i] = RandomPoint();
                man.LookAt(m_targets[i]);
            }
        }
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
            Vector3 target = RandomPoint();
            go.transform.LookAt(target);
            m_people.Add(go.transform);
            m_targets.Add(target);
        }
        while (m_people.Count > count)
        {
            int last = m_people.Count - 1;
            Destroy(m_people[last].gameObject);
            m_people.RemoveAt(last);
            m_targets.RemoveAt(last);
        }
    }

    private Vector3 RandomPoint()
    {
        return new Vector3(Random.Range(DataManager.MinBorder.x, DataManager.MaxBorder.x), 0, Random.Range(DataManager.MinBorder.y, DataManager.MaxBorder.y));
    }
}
