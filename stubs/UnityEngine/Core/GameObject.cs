// Stands in for UnityEngine.GameObject (Unity engine core): components, active flags, tags, find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    /// <summary>
    /// Keeps a component list whose first entry is read as the Transform, and checks active flags
    /// up the parent chain. Find walks the registered scene roots, and prefab assets marked
    /// m_IsAsset never count as active in a scene.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;          // a prefab kept by Resources: in no scene, never awake
        internal bool m_DontDestroy;
        internal Scene m_Scene;
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] components)
        {
            bool rect = components != null && components.Contains(typeof(RectTransform));
            Init(name, rect, EngineLoop.BuildingAsset);
            if (components != null)
                foreach (var t in components)
                    if (t != typeof(RectTransform) && t != typeof(Transform)) AddComponent(t);
        }

        internal GameObject(string name, bool rectTransform, bool asset) { Init(name, rectTransform, asset); }

        void Init(string name, bool rectTransform, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            var t = rectTransform ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Components.Add(t);
            if (!asset)
            {
                m_Scene = SceneManager.GetActiveScene();
                EngineLoop.Register(this);
            }
        }

        public Transform transform => m_Components.Count > 0 ? (Transform)m_Components[0] : null;
        public GameObject gameObject => this;

        /// <summary>
        /// Any value is kept here, unlike Unity, which rejects a layer outside 0 to 31 with an
        /// error.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value; }
        public bool isStatic { get; set; }
        public Scene scene => m_DontDestroy || (transform.parent != null && transform.root.gameObject.m_DontDestroy) ? SceneManager.DontDestroyScene : m_Scene;
        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (var t = transform; t != null; t = t.parent)
                {
                    var go = t.gameObject;
                    if (!go.m_ActiveSelf || go.m_IsAsset) return false;
                }
                return true;
            }
        }
        // active flags up the hierarchy, prefab assets counted as active (for component queries)
        internal bool ActiveChain
        {
            get
            {
                if (m_Destroyed) return false;
                for (var t = transform; t != null; t = t.parent) if (!t.gameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        [Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            var before = Lifecycle.CaptureActive(this);
            m_ActiveSelf = value;
            Lifecycle.ApplyActiveChange(before);
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform)) return transform;
            if (componentType == typeof(RectTransform))
            {
                if (transform is RectTransform rt) return rt;
                return Transform.ReplaceWithRect(this);
            }
            // No DisallowMultipleComponent check is made, so a second such component is added,
            // where Unity refuses it with an error and returns null.
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null && !rt.IsAbstract) AddComponent(rt);
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Lifecycle.OnComponentAdded(c);
            return c;
        }

        internal IEnumerable<Component> LiveComponents => m_Components.Where(c => !c.m_Destroyed);

        public Component GetComponent(Type type) { foreach (var c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c; return null; }
        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && c is T t) return t;
            return default(T);
        }
        public Component GetComponent(string type)
        {
            foreach (var c in m_Components) if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }
        public Component[] GetComponents(Type type) => m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray();
        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }

        IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) yield break;
            yield return this;
            foreach (var child in transform.m_Children.ToArray())
                foreach (var g in child.gameObject.SelfAndDescendants(includeInactive)) yield return g;
        }
        IEnumerable<GameObject> SelfAndAncestors()
        {
            for (var t = transform; t != null; t = t.parent) yield return t.gameObject;
        }

        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
            => SelfAndDescendants(includeInactive).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var g in SelfAndDescendants(includeInactive)) { var c = g.GetComponent<T>(); if (c != null) return c; }
            return default(T);
        }
        public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }

        public Component GetComponentInParent(Type type) => SelfAndAncestors().Where(g => g.ActiveChain).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
        public T GetComponentInParent<T>(bool includeInactive)
        {
            foreach (var g in SelfAndAncestors())
            {
                if (!includeInactive && !g.ActiveChain) continue;
                var c = g.GetComponent<T>(); if (c != null) return c;
            }
            return default(T);
        }
        public Component[] GetComponentsInParent(Type type) => SelfAndAncestors().Where(g => g.ActiveChain).SelectMany(g => g.GetComponents(type)).ToArray();
        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
        public T[] GetComponentsInParent<T>(bool includeInactive) => SelfAndAncestors().Where(g => includeInactive || g.ActiveChain).SelectMany(g => g.GetComponents<T>()).ToArray();

        // ---- messages ----
        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Lifecycle.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool any = false;
            foreach (var g in SelfAndAncestors().ToList()) any |= Lifecycle.SendMessageTo(g, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object parameter) => BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            bool any = false;
            foreach (var g in SelfAndDescendants(false).ToList()) any |= Lifecycle.SendMessageTo(g, methodName, parameter);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }

        // ---- find ----
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string path = name.TrimStart('/');
                string first = path.Split('/')[0];
                string rest = path.Substring(first.Length).TrimStart('/');
                foreach (var go in EngineLoop.SceneObjects())
                {
                    if (go.name != first || !go.activeInHierarchy) continue;
                    if (rooted && go.transform.parent != null) continue;
                    var t = rest.Length == 0 ? go.transform : go.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            return EngineLoop.SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
        public static GameObject FindGameObjectWithTag(string tag) => EngineLoop.SceneObjects().FirstOrDefault(g => g.m_Tag == tag && g.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.SceneObjects().Where(g => g.m_Tag == tag && g.activeInHierarchy).ToArray();

        /// <summary>
        /// Only an empty object named after the type is made, while Unity's primitive also gets a
        /// mesh filter, a mesh renderer and a matching collider.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }
}
