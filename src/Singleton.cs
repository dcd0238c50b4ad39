/// <summary>
/// A plain class with one shared instance, made on first use; Release drops it so the next use
/// makes a fresh one.
/// </summary>
public class Singleton<T> where T : Singleton<T>, new()
{
    static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new T();
                instance.Initialize();
            }
            return instance;
        }
    }

    public static void Release()
    {
        instance = null;
    }

    protected virtual void Initialize()
    {
    }
}
