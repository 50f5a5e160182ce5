/*
 * Keeps inactive copies of prefabs in free lists keyed by prefab name, so two prefabs sharing a
 * name share one list. InitPrefabs pre-creates copies under a parent, FetchObject reuses the most
 * recently freed copy or instantiates a new one, and ReturnObject deactivates a copy and files it
 * under the prefabName stamped on its PoolObject.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of prefabs, kept inactive by prefab name until fetched again.
/// </summary>
public class GameObjectPool
{
    private static GameObjectPool _instance;
    private Dictionary<string, List<GameObject>> _free = new Dictionary<string, List<GameObject>>();
    private Dictionary<string, Transform> _parents = new Dictionary<string, Transform>();

    public static GameObjectPool Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObjectPool();
            }
            return _instance;
        }
    }

    public void InitPrefabs(GameObject prefab, int count, Transform parent)
    {
        // The parent is remembered, so copies that Create makes later for this prefab go under it
        // too.
        _parents[prefab.name] = parent;
        for (int i = 0; i < count; i++)
        {
            GameObject go = Create(prefab);
            go.SetActive(false);
            FreeList(prefab.name).Add(go);
        }
    }

    public GameObject FetchObject(GameObject prefab)
    {
        List<GameObject> free = FreeList(prefab.name);
        // Copies destroyed with their scene are dropped.
        free.RemoveAll(go => go == null);
        GameObject obj;
        if (free.Count == 0)
        {
            obj = Create(prefab);
        }
        else
        {
            // Last in, first out: the copy freed most recently is reused first.
            obj = free[free.Count - 1];
            free.RemoveAt(free.Count - 1);
        }
        obj.SetActive(true);
        return obj;
    }

    public GameObject FetchParticleSystem(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        GameObject go = FetchObject(prefab);
        go.transform.position = pos;
        go.transform.rotation = rot;
        ParticleSystem particle = go.GetComponent<ParticleSystem>();
        if (particle != null)
        {
            particle.Play();
        }
        return go;
    }

    public void ReturnObject(PoolObject obj)
    {
        obj.gameObject.SetActive(false);
        List<GameObject> free = FreeList(obj.prefabName);
        // A copy returned twice is still listed once, so it cannot be handed out twice.
        if (!free.Contains(obj.gameObject))
        {
            free.Add(obj.gameObject);
        }
    }

    private List<GameObject> FreeList(string prefabName)
    {
        List<GameObject> free;
        if (!_free.TryGetValue(prefabName, out free))
        {
            free = new List<GameObject>();
            _free[prefabName] = free;
        }
        return free;
    }

    private GameObject Create(GameObject prefab)
    {
        Transform parent;
        // With no parent registered, the copy is placed at the scene root.
        _parents.TryGetValue(prefab.name, out parent);
        GameObject go = Object.Instantiate(prefab, parent);
        // The copy keeps the prefab's name, without the "(Clone)" suffix.
        go.name = prefab.name;
        PoolObject poolObject = go.GetComponent<PoolObject>();
        if (poolObject == null)
        {
            poolObject = go.AddComponent<PoolObject>();
        }
        // Stamped so that ReturnObject knows which free list the copy belongs to.
        poolObject.prefabName = prefab.name;
        return go;
    }
}
