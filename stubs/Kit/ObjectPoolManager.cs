// Stand-in for the maker's kit object pool: a pooled clone of a prefab is hidden and taken out of the
// scene instead of destroyed, and comes back for the next request for that prefab.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clones are tracked by the prefab they came from. An untracked object is destroyed outright,
/// while a tracked one is deactivated, unparented and stacked at most once. Reuse skips stacked
/// entries that have since been destroyed.
/// </summary>
public static class ObjectPoolManager
{
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();
    static readonly Dictionary<GameObject, Stack<GameObject>> free = new Dictionary<GameObject, Stack<GameObject>>();

    public static GameObject CreatePooled(GameObject parent, GameObject prefab, bool isActive)
    {
        Stack<GameObject> pool;
        GameObject go = null;
        if (free.TryGetValue(prefab, out pool))
        {
            while (pool.Count > 0 && go == null)
            {
                go = pool.Pop();
            }
        }
        if (go == null)
        {
            go = NGUITools.AddChild(parent, prefab);
            prefabOf[go] = prefab;
        }
        else
        {
            go.transform.SetParentKeepLocal(parent.transform);
        }
        go.SetActive(isActive);
        return go;
    }

    public static void DestroyPooled(GameObject gameObject)
    {
        GameObject prefab;
        if (!prefabOf.TryGetValue(gameObject, out prefab))
        {
            Object.Destroy(gameObject);
            return;
        }
        gameObject.SetActive(false);
        gameObject.transform.SetParentKeepLocal(null);
        if (!free.ContainsKey(prefab))
        {
            free[prefab] = new Stack<GameObject>();
        }
        if (!free[prefab].Contains(gameObject))
        {
            free[prefab].Push(gameObject);
        }
    }

    public static void DestroyPooled(GameObject gameObject, float delay)
    {
        EngineLoop.Schedule(delay, () =>
        {
            if (gameObject != null)
            {
                DestroyPooled(gameObject);
            }
        });
    }

    public static void DestroyChildPooled(GameObject node)
    {
        foreach (Transform child in node.transform)
        {
            DestroyPooled(child.gameObject);
        }
    }
}
