/*
 * Caches one Pool per prefab name, created on first request, with copies parented under this
 * manager's transform.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One Pool per prefab name. The prefab is taken from the prefabs list, else from
/// Resources "Pools/&lt;name&gt;".
/// </summary>
public class PoolManager : MonoBehaviorSingleton<PoolManager>
{
    public GameObject[] prefabs;

    readonly Dictionary<string, Pool> pools = new Dictionary<string, Pool>();

    public Pool GetPool(string prefabName)
    {
        Pool pool;
        if (pools.TryGetValue(prefabName, out pool))
            return pool;

        GameObject prefab = null;
        if (prefabs != null)
        {
            // The loop stops at the first match, so the earliest entry wins when two prefabs share
            // a name.
            for (int i = 0; i < prefabs.Length && prefab == null; i++)
            {
                if (prefabs[i] != null && prefabs[i].name == prefabName)
                    prefab = prefabs[i];
            }
        }
        if (prefab == null)
            prefab = Resources.Load<GameObject>("Pools/" + prefabName);
        if (prefab == null)
        {
            Debug.LogError("PoolManager. No prefab named " + prefabName);
            // A missing prefab is not cached, so each later call for that name searches and logs
            // again.
            return null;
        }
        pool = new Pool(prefab, transform);
        pools[prefabName] = pool;
        return pool;
    }
}
