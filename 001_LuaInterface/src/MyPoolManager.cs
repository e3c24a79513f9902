/*
 * Keeps pools of Transforms keyed by pool name in three dictionaries: the registered prefab, the
 * objects handed out, and the objects returned for reuse. SpawnObjectFromPoolByName takes the most
 * recently returned object before making a fresh copy of the prefab, so SetPrefab must run first
 * for a pool with nothing returned yet. Despawn parks objects inactive under one shared container,
 * and the destroy methods drop objects from both lists before destroying them. Components
 * implementing PoolItemInterface are told after each spawn and each despawn.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池：按池名登记预制体，生成时先取回收的对象，没有再从预制体实例化。
/// </summary>
public class MyPoolManager
{
    /// <summary>
    /// Lazily created on the first GetInstance; as a plain static it outlives scene loads, while
    /// the objects it lists may not.
    /// </summary>
    private static MyPoolManager m_instance = null;

    public static MyPoolManager GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new MyPoolManager();
        }
        return m_instance;
    }

    private MyPoolManager()
    {
    }

    /// <summary>
    /// Prefab per pool name; SetPrefab overwrites it and leaves objects made from the old prefab in
    /// their lists.
    /// </summary>
    Dictionary<string, Transform> m_prefabs = new Dictionary<string, Transform>();
    Dictionary<string, List<Transform>> m_spawned = new Dictionary<string, List<Transform>>();
    /// <summary>
    /// Returned objects, reused from the end of the list (last returned, first reused).
    /// </summary>
    Dictionary<string, List<Transform>> m_despawned = new Dictionary<string, List<Transform>>();

    Transform m_objectsContainer;
    /// <summary>
    /// 回收对象的父节点；场景切换后被销毁时重新创建
    /// </summary>
    public Transform ObjectsContainer
    {
        get
        {
            // A destroyed container compares equal to null under Unity's overloaded check, so the
            // next read builds a new one.
            if (m_objectsContainer == null)
            {
                m_objectsContainer = new GameObject("PoolObjects").transform;
            }
            return m_objectsContainer;
        }
    }

    public void SetPrefab(string poolName, Transform prefab)
    {
        m_prefabs[poolName] = prefab;
    }

    public Transform GetPrefab(string poolName)
    {
        Transform prefab = null;
        m_prefabs.TryGetValue(poolName, out prefab);
        return prefab;
    }

    public bool BeContain(string poolName)
    {
        return GetPrefab(poolName) != null;
    }

    /// <summary>
    /// 没有回收对象也没有预制体时返回 null
    /// </summary>
    public Transform SpawnObjectFromPoolByName(string poolName)
    {
        Transform item = null;
        List<Transform> free = GetList(m_despawned, poolName);
        // Entries destroyed elsewhere, such as by a scene load, compare equal to null; the loop
        // drops them and keeps looking until a live one turns up or the list is empty.
        while (item == null && free.Count > 0)
        {
            item = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
        }
        if (item == null)
        {
            Transform prefab = GetPrefab(poolName);
            if (prefab == null)
            {
                return null;
            }
            // A fresh copy starts under the container; callers reparent it as needed.
            GameObject go = Object.Instantiate(prefab.gameObject) as GameObject;
            item = go.transform;
            item.parent = ObjectsContainer;
        }
        GetList(m_spawned, poolName).Add(item);
        // Activated before InitAfterSpan so the components are reset on an active object.
        item.gameObject.SetActive(true);
        foreach (PoolItemInterface poolItem in item.GetComponents(typeof(PoolItemInterface)))
        {
            poolItem.InitAfterSpan();
        }
        return item;
    }

    public void Despawn(string poolName, Transform item)
    {
        if (item == null)
        {
            return;
        }
        // Removing an item that is not listed as spawned does nothing, and the Contains check
        // keeps a second Despawn from listing the same item twice.
        GetList(m_spawned, poolName).Remove(item);
        List<Transform> free = GetList(m_despawned, poolName);
        if (!free.Contains(item))
        {
            free.Add(item);
        }
        item.parent = ObjectsContainer;
        item.gameObject.SetActive(false);
        foreach (PoolItemInterface poolItem in item.GetComponents(typeof(PoolItemInterface)))
        {
            poolItem.DoSomethingAfterDespawn();
        }
    }

    /// <summary>
    /// 销毁池中的一个对象，不再回收
    /// </summary>
    public void DestroyPoolItem(string poolName, Transform item)
    {
        // Both lists are cleaned even when item is null.
        GetList(m_spawned, poolName).Remove(item);
        GetList(m_despawned, poolName).Remove(item);
        if (item != null)
        {
            Object.Destroy(item.gameObject);
        }
    }

    /// <summary>
    /// 回收池名以 condition 开头的所有池中正在使用的对象
    /// </summary>
    public void DespanObjectsByCondition(string condition)
    {
        // Iterates a copy of the keys and, below, a copy of each list, because Despawn removes
        // items from that list while the loop runs. An empty condition matches every pool.
        foreach (string poolName in new List<string>(m_spawned.Keys))
        {
            if (poolName.StartsWith(condition))
            {
                foreach (Transform item in m_spawned[poolName].ToArray())
                {
                    Despawn(poolName, item);
                }
            }
        }
    }

    /// <summary>
    /// 销毁一个池的所有对象并删除该池
    /// </summary>
    public void DestroyPoolObjectByName(string poolName)
    {
        // GetList makes empty lists for an unknown name, which the next lines remove again, so an
        // unknown pool name is harmless.
        DestroyItems(GetList(m_spawned, poolName));
        DestroyItems(GetList(m_despawned, poolName));
        m_spawned.Remove(poolName);
        m_despawned.Remove(poolName);
        m_prefabs.Remove(poolName);
    }

    /// <summary>
    /// Destroys every pooled object and forgets all prefabs; the prefabs themselves are not
    /// destroyed.
    /// </summary>
    public void Clear()
    {
        foreach (List<Transform> list in m_spawned.Values)
        {
            DestroyItems(list);
        }
        foreach (List<Transform> list in m_despawned.Values)
        {
            DestroyItems(list);
        }
        m_spawned.Clear();
        m_despawned.Clear();
        m_prefabs.Clear();
    }

    void DestroyItems(List<Transform> list)
    {
        foreach (Transform item in list)
        {
            if (item != null)
            {
                Object.Destroy(item.gameObject);
            }
        }
        list.Clear();
    }

    /// <summary>
    /// Creates and stores an empty list on a miss, so callers never get null.
    /// </summary>
    List<Transform> GetList(Dictionary<string, List<Transform>> pools, string poolName)
    {
        List<Transform> list;
        if (!pools.TryGetValue(poolName, out list))
        {
            list = new List<Transform>();
            pools[poolName] = list;
        }
        return list;
    }
}
