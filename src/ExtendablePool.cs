/*
 * Keeps inactive instances of one prefab on a stack and reuses them. Retrieve pops one, or
 * instantiates a new one under parent when the stack is empty, then activates it and tells the
 * object and the optional listener. Return runs the same callbacks in reverse before pushing the
 * object back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Typed pool that grows when empty; retrieved and returned objects and the listener are told.
/// </summary>
public class ExtendablePool<T> where T : MonoBehaviour, PoolableObject<T>
{
    readonly T prefab;
    readonly Transform parent;
    readonly PoolListener<T> listener;
    readonly Stack<T> free = new Stack<T>();

    public ExtendablePool(T prefab, Transform parent, PoolListener<T> listener = null)
    {
        this.prefab = prefab;
        this.parent = parent;
        this.listener = listener;
    }

    public T Retrieve()
    {
        T obj = free.Count > 0 ? free.Pop() : Object.Instantiate(prefab, parent);
        obj.gameObject.SetActive(true);
        obj.OnRetrieve(this);
        if (listener != null)
            listener.OnObjectRetrieved(obj);
        return obj;
    }

    public void Return(T obj)
    {
        obj.OnReturn();
        if (listener != null)
            listener.OnObjectReturned(obj);
        // Deactivation comes after the callbacks, so OnReturn and the listener still see the
        // object active.
        obj.gameObject.SetActive(false);
        free.Push(obj);
    }
}
