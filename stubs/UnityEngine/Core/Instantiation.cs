// Part of the Unity engine core stand-in: Object.Instantiate (a deep copy of a GameObject tree whose
// references into the original are re-pointed to the copy) and the serialized-field rules it shares
// with prefab building.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree in two passes. First every node and component is created and mapped
    /// from its original, then fields are filled through that map, so references into the tree
    /// point at the copy. Placement and activation come last.
    /// </summary>
    internal static class Instantiation
    {
        const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly StubAssembly = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_CopyFields = new Dictionary<Type, FieldInfo[]>();

        // Unity's rule: public or [SerializeField], not static/const/readonly, not [NonSerialized].
        internal static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
        }

        // Fields Instantiate copies: the serialized ones of the game's types, every field of the
        // stand-in's own types (their state lives in plain private fields), none of the engine's base.
        static FieldInfo[] CopyFields(Type type)
        {
            if (s_CopyFields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                 && t != typeof(Object) && t != typeof(object) && t != typeof(Transform); t = t.BaseType)
            {
                bool stub = t.Assembly == StubAssembly;
                foreach (var f in t.GetFields(DeclaredFields))
                {
                    if (f.IsStatic || f.IsLiteral) continue;
                    if (stub ? true : IsSerialized(f)) list.Add(f);
                }
            }
            fs = list.ToArray();
            s_CopyFields[type] = fs;
            return fs;
        }

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject go) return CloneTree(go, parent, worldStays, pos, rot);
            if (original is Component c)
            {
                var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
                var copy = CloneTree(c.gameObject, parent, worldStays, pos, rot, map);
                return (Object)map[c];
            }
            var clone = (Object)Activator.CreateInstance(original.GetType(), true);
            var m = new Dictionary<object, object>(ReferenceEqualityComparer.Instance) { [original] = clone };
            foreach (var f in CopyFields(original.GetType())) f.SetValue(clone, CopyValue(f.GetValue(original), m, 0, f.DeclaringType.Assembly == StubAssembly));
            clone.name = original.name + "(Clone)";
            if (clone is ScriptableObject so) { so.CallMessage("Awake"); so.CallMessage("OnEnable"); }
            return clone;
        }

        static GameObject CloneTree(GameObject original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot, Dictionary<object, object> map = null)
        {
            map = map ?? new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var nodes = new List<GameObject>();
            var root = CopyNode(original, null, map, nodes);
            root.name = original.name + "(Clone)";
            // fields, now that every object of the copy exists
            foreach (var pair in map.ToArray())
            {
                if (!(pair.Key is Component src) || src is Transform || !(pair.Value is Component o)) continue;
                foreach (var f in CopyFields(src.GetType()))
                    f.SetValue(o, CopyValue(f.GetValue(src), map, 0, f.DeclaringType.Assembly == StubAssembly));
            }
            // placement
            var t = root.transform;
            var ot = original.transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldStays && !pos.HasValue) { t.position = ot.position; t.rotation = ot.rotation; }
            }
            else if (!original.m_IsAsset && ot.m_Parent != null)
            {
                t.m_LocalPosition = ot.position; t.m_LocalRotation = ot.rotation; t.m_LocalScale = ot.lossyScale;
            }
            if (pos.HasValue) t.position = pos.Value;
            if (rot.HasValue) t.rotation = rot.Value;
            // bring the copy to life
            var scene = parent != null ? parent.gameObject.m_Scene : SceneManagement.SceneManager.GetActiveScene();
            bool asset = parent != null && parent.gameObject.m_IsAsset;
            foreach (var n in nodes) { n.m_IsAsset = asset; n.m_Scene = scene; }
            if (asset) return root;
            if (parent == null) EngineLoop.AddRoot(root);
            Lifecycle.Activate(root);
            return root;
        }

        static GameObject CopyNode(GameObject src, Transform parent, Dictionary<object, object> map, List<GameObject> nodes)
        {
            var go = new GameObject(src.name, src.transform is RectTransform, true);
            nodes.Add(go);
            map[src] = go;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            var st = src.transform;
            var t = go.transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition; t.m_LocalRotation = st.m_LocalRotation; t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform srt) foreach (var f in typeof(RectTransform).GetFields(DeclaredFields)) if (!f.IsStatic) f.SetValue(t, f.GetValue(srt));
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                if (c is Behaviour b) ((Behaviour)copy).SetEnabledSilently(b.enabled);
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in st.m_Children) CopyNode(child.gameObject, t, map, nodes);
            return go;
        }

        // Copies a field's value: objects inside the original map to their copies; arrays, lists and
        // plain serializable classes are copied deeply (as Unity's serializer does); the rest is shared.
        static object CopyValue(object v, Dictionary<object, object> map, int depth, bool stubOwner)
        {
            if (v == null) return null;
            if (v is Object uo) return map.TryGetValue(uo, out var m) ? m : uo;
            var type = v.GetType();
            // Delegates are shared with the original here. Unity does not serialize them, so a
            // Unity copy keeps only what its field initializer sets.
            if (type.IsPrimitive || type.IsEnum || v is string || v is Delegate || depth > 8) return v;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(type.GetElementType(), arr.Length);
                map[v] = copy;
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1, stubOwner), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                map[v] = list;
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth + 1, stubOwner));
                return list;
            }
            if (type.IsValueType)
            {
                if (type.Assembly == StubAssembly || type.Namespace == "System") return v;
                object boxed = v;
                foreach (var f in AllFields(type, stubOwner)) f.SetValue(boxed, CopyValue(f.GetValue(v), map, depth + 1, stubOwner));
                return boxed;
            }
            // plain serializable classes, and the stand-in's own helper classes (e.g. UnityEvent), get copies
            bool serializable = (type.IsDefined(typeof(SerializableAttribute), false) || type.Assembly == StubAssembly)
                && type.Namespace != "System" && !(type.Namespace ?? "").StartsWith("System.");
            // Any other type, such as a Dictionary in a public field, is shared by reference here.
            // Unity does not serialize such types, so its copy holds only what the field
            // initializer gives.
            if (!serializable) return v;
            object obj;
            try { obj = RuntimeHelpers.GetUninitializedObject(type); }
            catch { return v; }
            map[v] = obj;
            foreach (var f in AllFields(type, type.Assembly == StubAssembly)) f.SetValue(obj, CopyValue(f.GetValue(v), map, depth + 1, stubOwner));
            return obj;
        }

        static IEnumerable<FieldInfo> AllFields(Type type, bool all)
        {
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(DeclaredFields))
                    if (!f.IsStatic && !f.IsLiteral) yield return f;
        }

        internal static void MarkScene(GameObject go, GameObject parent)
        {
            foreach (var t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.m_Scene = parent.m_Scene;
        }
    }
}
