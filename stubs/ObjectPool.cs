// Stand-in for the object pool's Spawn/Recycle extensions: recycled instances are kept per prefab and reused.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    // prefab -> its recycled instances; live spawned instance -> its prefab
    static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(this GameObject prefab, Transform parent, Vector3 position)
    {
        GameObject obj = null;
        List<GameObject> list;
        if (pooled.TryGetValue(prefab, out list))
        {
            // Destroyed instances (a scene load, a Destroy) are skipped.
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
        }
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, parent);
        }
        spawned[obj] = prefab;
        obj.transform.parent = parent;
        obj.transform.localPosition = position;
        obj.transform.localRotation = Quaternion.identity;
        obj.SetActive(true);
        return obj;
    }

    public static GameObject Spawn(this GameObject prefab, Transform parent)
    {
        return Spawn(prefab, parent, Vector3.zero);
    }

    public static void Recycle(this GameObject obj)
    {
        GameObject prefab;
        if (!spawned.TryGetValue(obj, out prefab))
        {
            Object.Destroy(obj);
            return;
        }
        spawned.Remove(obj);
        obj.SetActive(false);
        obj.transform.parent = null;
        List<GameObject> list;
        if (!pooled.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            pooled[prefab] = list;
        }
        list.Add(obj);
    }
}
