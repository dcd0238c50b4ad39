// Stands in for UnityEngine.AndroidJavaClass (Unity engine Android bridge): there is no Java side,
// so calls do nothing and return the default value.
namespace UnityEngine
{
    public class AndroidJavaClass
    {
        public AndroidJavaClass(string className) { }
        public T CallStatic<T>(string methodName, params object[] args) => default;
    }
}
