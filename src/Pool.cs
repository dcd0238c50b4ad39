/*
 * Keeps a stack of inactive copies of one prefab. Retrieve pops a live copy or instantiates one
 * under the shared parent, then activates it and notifies listeners. Return notifies listeners
 * first, then deactivates and reparents the copy before stacking it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Copies of one prefab: Retrieve reuses a returned copy before making a new one. Components
/// implementing PoolGameObjectListener hear each retrieve and return.
/// </summary>
public class Pool
{
    readonly GameObject prefab;
    readonly Transform parent;
    readonly Stack<PoolGameObject> free = new Stack<PoolGameObject>();

    public Pool(GameObject prefab, Transform parent)
    {
        this.prefab = prefab;
        this.parent = parent;
    }

    public PoolGameObject Retrieve()
    {
        PoolGameObject pgo = null;
        // Popped entries that compare equal to null, as Unity reports destroyed objects, are
        // skipped until a live one turns up or the stack empties.
        while (free.Count > 0 && pgo == null)
            pgo = free.Pop();
        if (pgo == null)
        {
            GameObject go = Object.Instantiate(prefab, parent);
            go.name = prefab.name;
            pgo = go.GetComponent<PoolGameObject>();
            if (pgo == null)
                pgo = go.AddComponent<PoolGameObject>();
            pgo.pool = this;
        }
        pgo.gameObject.SetActive(true);
        foreach (PoolGameObjectListener l in pgo.GetComponents<PoolGameObjectListener>())
            l.OnRetrieve(pgo);
        return pgo;
    }

    public void Return(PoolGameObject pgo)
    {
        foreach (PoolGameObjectListener l in pgo.GetComponents<PoolGameObjectListener>())
            l.OnReturn(pgo);
        pgo.gameObject.SetActive(false);
        pgo.transform.SetParent(parent, false);
        // The Contains check stops a double return from stacking one copy twice, which would let
        // two Retrieve calls hand it out together.
        if (!free.Contains(pgo))
            free.Push(pgo);
    }
}
