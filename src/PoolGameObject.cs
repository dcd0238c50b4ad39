using UnityEngine;

/// <summary>
/// Marks a GameObject that a Pool handed out; Return gives it back (deactivated) for reuse.
/// </summary>
public class PoolGameObject : MonoBehaviour
{
    public Pool pool;

    public void Return()
    {
        if (pool != null)
            pool.Return(this);
        else
            gameObject.SetActive(false);
    }
}
