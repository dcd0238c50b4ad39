/*
 * Contract for pooled MonoBehaviours: told which pool handed them out, and told when returned.
 */
using UnityEngine;

public interface PoolableObject<T> where T : MonoBehaviour, PoolableObject<T>
{
    void OnRetrieve( ExtendablePool<T> pool );

    void OnReturn();
}
