/*
 * Callbacks for when a pooled object is taken from or given back to its pool.
 */
using UnityEngine;

public interface PoolGameObjectListener
{
    void OnRetrieve( PoolGameObject go );

    void OnReturn( PoolGameObject go );
}
