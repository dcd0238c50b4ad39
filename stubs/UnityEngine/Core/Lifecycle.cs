// Part of the Unity engine core stand-in: calls the script messages (Awake, OnEnable, Start, Update, ...)
// on components by reflection, the way the engine does, and keeps Unity's activation rules.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs script messages on components by reflection. FindMethod walks a type and its base types
    /// for a method with the given name and argument count, and caches the answer, misses included.
    /// Call invokes that method and logs any exception thrown inside it against the component
    /// instead of rethrowing. Flags on each component let Awake and Start run once and pair each
    /// OnEnable with an OnDisable, and OnEnable waits for Awake. A change of activation needs
    /// CaptureActive before it and ApplyActiveChange after it, which compares the two states object
    /// by object.
    /// </summary>
    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_Methods.TryGetValue(key, out var m)) return m;
            m = null;
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                m = t.GetMethods(Flags).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argCount && !x.IsGenericMethodDefinition);
                if (m != null) break;
            }
            s_Methods[key] = m;
            return m;
        }

        internal static bool Has(Component c, string name) => FindMethod(c.GetType(), name, 0) != null;

        // Calls a message; returns what the method returned. Exceptions are logged like Unity's console.
        internal static object Call(Component c, string name, object arg = null, bool withArg = false)
        {
            var m = FindMethod(c.GetType(), name, withArg ? 1 : 0);
            if (m == null && withArg) m = FindMethod(c.GetType(), name, 0);
            if (m == null) return null;
            try
            {
                return m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, c);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e, c);
            }
            return null;
        }

        internal static bool IsEnabled(Component c) => !(c is Behaviour b) || b.enabled;

        internal static void Register(Component c)
        {
            if (c.m_Registered) return;
            c.m_Registered = true;
            EngineLoop.s_Components.Add(c);
        }

        internal static void DoAwake(Component c)
        {
            if (c.m_Awoken || c.m_Destroyed) return;
            c.m_Awoken = true;
            Call(c, "Awake");
        }

        internal static void DoEnable(Component c)
        {
            if (c.m_EnableCalled || c.m_Destroyed || !c.m_Awoken) return;
            c.m_EnableCalled = true;
            Call(c, "OnEnable");
        }

        internal static void DoDisable(Component c)
        {
            if (!c.m_EnableCalled) return;
            c.m_EnableCalled = false;
            Call(c, "OnDisable");
        }

        internal static void DoStart(Component c)
        {
            if (c.m_Started || c.m_Destroyed) return;
            c.m_Started = true;
            var r = Call(c, "Start");
            if (r is IEnumerator e && c is MonoBehaviour mb && !c.m_Destroyed && c.gameObject.activeInHierarchy)
                Coroutines.Start(mb, e, "Start");
        }

        internal static void OnComponentAdded(Component c)
        {
            Register(c);
            if (c.gameObject.activeInHierarchy)
            {
                DoAwake(c);
                if (IsEnabled(c) && c.gameObject.activeInHierarchy) DoEnable(c);
            }
        }

        internal static void OnEnabledChanged(Behaviour b, bool wasActive)
        {
            bool now = b.isActiveAndEnabled;
            if (!wasActive && now) { DoAwake(b); DoEnable(b); }
            else if (wasActive && !now) DoDisable(b);
        }

        // ---- activation of a GameObject subtree ----
        internal static List<(GameObject go, bool active)> CaptureActive(GameObject root)
        {
            var list = new List<(GameObject, bool)>();
            Collect(root, list);
            return list;
        }
        static void Collect(GameObject go, List<(GameObject, bool)> list)
        {
            list.Add((go, go.activeInHierarchy));
            foreach (var child in go.transform.m_Children) Collect(child.gameObject, list);
        }

        internal static void ApplyActiveChange(List<(GameObject go, bool active)> before)
        {
            foreach (var (go, was) in before)
            {
                if (go.m_Destroyed) continue;
                bool now = go.activeInHierarchy;
                if (was == now) continue;
                if (now)
                {
                    foreach (var c in go.m_Components.ToArray())
                    {
                        if (c.m_Destroyed || !go.activeInHierarchy) continue;
                        Register(c);
                        DoAwake(c);
                        if (IsEnabled(c) && go.activeInHierarchy) DoEnable(c);
                    }
                }
                else
                {
                    foreach (var c in go.m_Components.ToArray())
                    {
                        if (c.m_Destroyed) continue;
                        DoDisable(c);
                        if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                    }
                }
            }
        }

        // Activates a tree built with no lifecycle (a clone), in hierarchy order.
        internal static void Activate(GameObject root)
        {
            var before = CaptureActive(root).Select(p => (p.go, false)).ToList();
            foreach (var (go, _) in before) foreach (var c in go.m_Components) Register(c);
            ApplyActiveChange(before);
        }

        internal static bool SendMessageTo(GameObject go, string method, object value)
        {
            bool any = false;
            foreach (var c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                var m = FindMethod(c.GetType(), method, 1) ?? FindMethod(c.GetType(), method, 0);
                if (m == null) continue;
                any = true;
                Call(c, method, value, m.GetParameters().Length == 1);
            }
            return any;
        }

        internal static void SendToAll(GameObject go, string method)
        {
            foreach (var c in go.m_Components.ToArray())
                if (!c.m_Destroyed && c.m_Awoken && Has(c, method)) Call(c, method);
        }
    }
}
