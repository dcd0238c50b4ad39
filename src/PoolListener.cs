using UnityEngine;

//glue between script and pool
public interface PoolListener<T> where T : MonoBehaviour, PoolableObject<T>
{
    /// <summary>
    /// Same self-referencing constraint as PoolableObject, so both agree on T.
    /// </summary>
    void OnObjectRetrieved( PoolableObject<T> obj );

    void OnObjectReturned( PoolableObject<T> obj );
}
