// Stands in for Unity's coroutine scheduler and yield instructions (Unity engine core):
// Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame,
// WaitForFixedUpdate, WaitUntil, WaitWhile, CustomYieldInstruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_ResumeAt;
        internal int m_LastStepFrame;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Step has no case for this type, so it falls to the default branch. A coroutine yielding it
    /// resumes on the next frame, like yield return null. In Unity it resumes after the next
    /// physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntilTime = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0) m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
                if (!wait) m_WaitUntilTime = -1;
                return wait;
            }
        }
        public override void Reset() { m_WaitUntilTime = -1; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => m_Predicate();
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Running = new List<Coroutine>();
        static readonly object EndOfFrame = new object();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = name };
            co.m_Stack.Push(routine);
            s_Running.Add(co);
            Step(co);
            return co;
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            s_Running.Remove(co);
        }

        static void Step(Coroutine co)
        {
            co.m_LastStepFrame = Time.frameCount;
            co.m_Wait = null;
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved) { co.m_Stack.Pop(); continue; }
                object cur = top.Current;
                switch (cur)
                {
                    case null:
                        co.m_Wait = null; return;
                    case WaitForSeconds ws:
                        co.m_Wait = ws; co.m_ResumeAt = Time.time + ws.m_Seconds; return;
                    case WaitForEndOfFrame _:
                        co.m_Wait = EndOfFrame; return;
                    case Coroutine c:
                        if (c.m_Done) continue;
                        co.m_Wait = c; return;
                    case AsyncOperation op:
                        if (op.isDone) continue;
                        co.m_Wait = op; return;
                    case CustomYieldInstruction cy:
                        if (!cy.keepWaiting) continue;
                        co.m_Wait = cy; return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested); continue;
                    default:
                        co.m_Wait = null; return;
                }
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            var w = co.m_Wait;
            if (endOfFrame) return w == EndOfFrame;
            if (w == EndOfFrame) return false;
            switch (w)
            {
                case null: return co.m_LastStepFrame < Time.frameCount;
                case WaitForSeconds _: return Time.time >= co.m_ResumeAt && co.m_LastStepFrame < Time.frameCount;
                case Coroutine c: return c.m_Done;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
            }
            return true;
        }

        internal static void Process(bool endOfFrame)
        {
            foreach (var co in s_Running.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner == null || co.m_Owner.m_Destroyed) { Finish(co); continue; }
                // While the owner's game object is inactive, its coroutines are only skipped here
                // and carry on once it is active again. In Unity, deactivating the game object
                // stops its coroutines.
                if (!co.m_Owner.gameObject.activeInHierarchy) continue;
                bool ready;
                try { ready = Ready(co, endOfFrame); }
                catch (Exception e) { Debug.LogException(e, co.m_Owner); Finish(co); continue; }
                if (ready) Step(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in s_Running.Where(c => c.m_Owner == (object)owner && c.m_Routine == routine).ToArray()) Finish(co);
        }
        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == (object)owner) Finish(routine);
        }
        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (var co in s_Running.Where(c => c.m_Owner == (object)owner && c.m_MethodName == name).ToArray()) Finish(co);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in s_Running.Where(c => c.m_Owner == (object)owner).ToArray()) Finish(co);
        }
        internal static void Clear() { foreach (var co in s_Running.ToArray()) Finish(co); }
    }

    internal static class Invokes
    {
        class Entry { public MonoBehaviour owner; public string name; public float due; public float rate; }
        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string name, float time, float rate)
        {
            if (Lifecycle.FindMethod(owner.GetType(), name, 0) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_Entries.Add(new Entry { owner = owner, name = name, due = Time.time + Math.Max(0f, time), rate = rate });
        }
        internal static void Cancel(MonoBehaviour owner, string name) => s_Entries.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));
        internal static bool IsInvoking(MonoBehaviour owner, string name) => s_Entries.Any(e => e.owner == (object)owner && (name == null || e.name == name));
        internal static void Process()
        {
            foreach (var e in s_Entries.ToArray())
            {
                if (!s_Entries.Contains(e)) continue;
                if (e.owner.m_Destroyed) { s_Entries.Remove(e); continue; }
                if (Time.time < e.due) continue;
                // A rate of zero or below makes the entry run once and then drop out, including a
                // negative rate passed to InvokeRepeating. Unity also runs a zero rate once, but
                // it throws for a negative repeat rate.
                if (e.rate > 0f) e.due += e.rate; else s_Entries.Remove(e);
                Lifecycle.Call(e.owner, e.name);
            }
        }
        internal static void Clear() => s_Entries.Clear();
    }

    public class AsyncOperation : YieldInstruction
    {
        static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();
        bool m_IsDone;
        float m_Progress;
        Action<AsyncOperation> m_Completed;
        internal Func<AsyncOperation, bool> m_Step;   // called once a frame until it returns true (done)

        public AsyncOperation() { }

        public virtual bool isDone => m_IsDone;
        public virtual float progress { get => m_IsDone ? 1f : m_Progress; internal set => m_Progress = value; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value?.Invoke(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }

        protected internal void Complete()
        {
            if (m_IsDone) return;
            m_IsDone = true;
            m_Progress = 1f;
            var c = m_Completed; m_Completed = null;
            c?.Invoke(this);
        }

        internal void Schedule(Func<AsyncOperation, bool> step) { m_Step = step; s_Pending.Add(this); }

        internal static void ProcessAll()
        {
            foreach (var op in s_Pending.ToArray())
            {
                bool done;
                try { done = op.m_Step(op); }
                catch (Exception e) { Debug.LogException(e); done = true; }
                if (done) { s_Pending.Remove(op); op.Complete(); }
            }
        }
        internal static void Clear() => s_Pending.Clear();
    }
}
