// Part of the Unity engine core stand-in: the registry of scene objects and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the roots and components of the loaded scenes and runs each frame in this order: time
    /// and input, pending Starts, fixed steps, Update, the host frame hook, invokes, coroutines,
    /// LateUpdate and OnGUI, then queued destroys. Scene loads are taken only after the frame has
    /// ended.
    /// </summary>
    internal static class EngineLoop
    {
        internal static readonly List<GameObject> s_Roots = new List<GameObject>();
        internal static readonly List<Component> s_Components = new List<Component>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly List<(Object obj, float time)> s_TimedDestroy = new List<(Object, float)>();
        internal static bool BuildingAsset;
        internal static bool InFrame;
        static float s_FixedAccumulator;

        internal static void Register(GameObject go)
        {
            if (go.transform.parent == null && !s_Roots.Contains(go)) s_Roots.Add(go);
        }
        internal static void AddRoot(GameObject go) { if (!go.m_IsAsset && !s_Roots.Contains(go)) s_Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => s_Roots.Remove(go);
        internal static int RootIndex(GameObject go) => Math.Max(0, s_Roots.IndexOf(go));
        internal static void SetRootIndex(GameObject go, int index)
        {
            if (!s_Roots.Remove(go)) return;
            s_Roots.Insert(Mathf.Clamp(index, 0, s_Roots.Count), go);
        }

        // Every live GameObject of the loaded scenes, in hierarchy order.
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var root in s_Roots.ToArray())
                foreach (var g in Walk(root)) yield return g;
        }
        static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (go.m_Destroyed) yield break;
            yield return go;
            foreach (var c in go.transform.m_Children.ToArray())
                foreach (var g in Walk(c.gameObject)) yield return g;
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (t > 0f) { s_TimedDestroy.Add((obj, Time.time + t)); return; }
            if (obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null || obj.m_Destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform t)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                obj.m_DestroyQueued = false;
            }
            else if (obj is Component c)
            {
                if (c.m_GameObject != null && c.m_GameObject.activeInHierarchy) Lifecycle.DoDisable(c);
                if (c.m_Awoken) Lifecycle.Call(c, "OnDestroy");
                Forget(c);
                c.m_GameObject?.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var tree = new List<GameObject>();
            Collect(go, tree);
            if (go.activeInHierarchy)
                foreach (var g in tree)
                    foreach (var c in g.m_Components.ToArray()) if (!c.m_Destroyed) Lifecycle.DoDisable(c);
            foreach (var g in tree)
                foreach (var c in g.m_Components.ToArray())
                    if (!c.m_Destroyed && c.m_Awoken) Lifecycle.Call(c, "OnDestroy");
            var parent = go.transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.transform);
            else s_Roots.Remove(go);
            foreach (var g in tree)
            {
                foreach (var c in g.m_Components) Forget(c);
                g.m_Destroyed = true;
            }
        }
        static void Collect(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var c in go.transform.m_Children) Collect(c.gameObject, list);
        }
        static void Forget(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb) { Coroutines.StopAll(mb); Invokes.Cancel(mb, null); }
        }

        internal static void ProcessDestroys()
        {
            var due = s_TimedDestroy.Where(p => p.time <= Time.time).ToList();
            foreach (var p in due) { s_TimedDestroy.Remove(p); QueueDestroy(p.obj, 0f); }
            while (s_PendingDestroy.Count > 0)
            {
                var list = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            s_Components.RemoveAll(c => c.m_Destroyed);
        }

        // ---- frame ----
        static bool IsLive(Component c) => !c.m_Destroyed && c.m_GameObject != null && Lifecycle.IsEnabled(c) && c.m_GameObject.activeInHierarchy;
        static IEnumerable<Component> Running() => s_Components.ToArray().Where(IsLive);

        internal static void RunFrame()
        {
            InFrame = true;
            try
            {
                Time.Advance();
                Input.BeginFrame();
                foreach (var c in Running()) if (!c.m_Started && c.m_Awoken) Lifecycle.DoStart(c);
                s_FixedAccumulator += Time.deltaTime;
                int steps = 0;
                // Catch-up is capped at five fixed steps a frame, where Unity bounds it through
                // Time.maximumDeltaTime, so a long frame can run fewer FixedUpdates here than in
                // Unity.
                while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0 && steps < 5)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime; steps++;
                    foreach (var c in Running()) if (c.m_Started && Lifecycle.Has(c, "FixedUpdate")) Lifecycle.Call(c, "FixedUpdate");
                    Physics.Step();
                }
                foreach (var c in Running()) if (c.m_Started && Lifecycle.Has(c, "Update") && IsLive(c)) Lifecycle.Call(c, "Update");
                EngineHost.RaiseFrameUpdate();
                Invokes.Process();
                Coroutines.Process(false);
                AsyncOperation.ProcessAll();
                foreach (var c in Running()) if (c.m_Started && Lifecycle.Has(c, "LateUpdate") && IsLive(c)) Lifecycle.Call(c, "LateUpdate");
                // OnGUI is called once per frame here, while Unity calls it once per GUI event,
                // which is at least a layout pass and a repaint pass each frame.
                foreach (var c in Running()) if (c.m_Started && Lifecycle.Has(c, "OnGUI") && IsLive(c)) { GUI.BeginOnGUI(); Lifecycle.Call(c, "OnGUI"); }
                Coroutines.Process(true);
                ProcessDestroys();
            }
            finally
            {
                InFrame = false;
            }
            SceneManager.ProcessPending();
        }

        internal static void Reset()
        {
            // Objects made while the others are torn down (a singleton that an OnDestroy asks for) go too.
            var tornDown = new HashSet<GameObject>();
            for (GameObject[] roots; (roots = s_Roots.Where(tornDown.Add).ToArray()).Length > 0;)
                foreach (var root in roots) { try { DestroyNow(root); } catch (Exception e) { Debug.LogException(e); } }
            s_Roots.Clear();
            s_Components.Clear();
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            s_FixedAccumulator = 0;
            Coroutines.Clear();
            Invokes.Clear();
            AsyncOperation.Clear();
        }
    }
}
