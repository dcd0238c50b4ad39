using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolled list whose items come from the pool of itemPrefab and sit under content. Subclasses
/// fill it in AddItems, which Start calls.
/// </summary>
public abstract class LordUIScroll : MonoBehaviour
{
    public GameObject itemPrefab;
    public Transform content;

    protected Pool pool;
    protected List<GameObject> items = new List<GameObject>();

    protected virtual void Start()
    {
        pool = MonoBehaviorSingleton<PoolManager>.Instance.GetPool(itemPrefab.name);
        AddItems();
    }

    protected abstract void AddItems();

    protected void AddItem(GameObject item)
    {
        item.transform.SetParent(content != null ? content : transform, false);
        items.Add(item);
    }
}
