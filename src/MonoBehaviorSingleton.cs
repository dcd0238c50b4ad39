using UnityEngine;

/// <summary>
/// One live component of T: Instance finds it in the scene, or makes a GameObject for it when none
/// exists. Initialize runs once, the first time the instance is made ready.
/// </summary>
public class MonoBehaviorSingleton<T> : MonoBehaviour where T : MonoBehaviorSingleton<T>
{
    static T instance;
    bool initialized;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    instance = go.AddComponent<T>();
                }
                instance.InitOnce();
            }
            return instance;
        }
    }

    /// <summary>
    /// True while an instance lives, without making one.
    /// </summary>
    public static bool IsAvailable()
    {
        return instance != null;
    }

    /// <summary>
    /// True when an instance lives and has been initialized.
    /// </summary>
    public static bool IsReady()
    {
        return instance != null && instance.initialized;
    }

    void InitOnce()
    {
        if (initialized)
            return;
        initialized = true;
        Initialize();
    }

    protected virtual void Awake()
    {
        if (instance == null)
            instance = (T)this;
        if (instance == this)
            InitOnce();
    }

    protected virtual void Initialize()
    {
    }

    protected virtual void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }
}
