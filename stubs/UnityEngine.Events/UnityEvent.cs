// Stands in for UnityEngine.Events (Unity engine): UnityEvent and UnityAction, the listener lists
// that UI controls fire (Button.onClick, Toggle/Slider.onValueChanged, ...). As in Unity, a copy made
// by Instantiate starts without the listeners added at run time, but keeps the persistent calls (the
// ones Unity's inspector binds and serializes with a prefab), pointed at the copy's objects.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Not serializable, so an Instantiate copy shares it at first; its owner check detaches the copy.
        sealed class Calls { public UnityEventBase owner; public readonly List<Delegate> list = new List<Delegate>(); }
        Calls m_Calls;

        private protected List<Delegate> Listeners
        {
            get
            {
                if (m_Calls == null || m_Calls.owner != this) m_Calls = new Calls { owner = this };
                return m_Calls.list;
            }
        }

        public void RemoveAllListeners() => Listeners.Clear();

        // A call bound in the inspector: a method of a target object, with a fixed argument or the event's own.
        [Serializable] sealed class PersistentCall { public Object target; public string method; public string argument; }
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

        public int GetPersistentEventCount() => m_PersistentCalls.Count;
        public string GetPersistentMethodName(int index) => m_PersistentCalls[index].method;

        // Stand-in only: what a prefab description's "calls" bind (Resources).
        public void AddPersistentCall(Object target, string method, string argument = null)
            => m_PersistentCalls.Add(new PersistentCall { target = target, method = method, argument = argument });

        private protected void InvokePersistent(params object[] args)
        {
            foreach (var call in m_PersistentCalls.ToArray())
            {
                if (call.target == null || !call.target) continue;
                object[] values = call.argument != null ? new object[] { call.argument } : args;
                MethodInfo m = null;
                for (var t = call.target.GetType(); t != null && m == null; t = t.BaseType)
                    foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (candidate.Name == call.method && candidate.GetParameters().Length <= values.Length)
                            if (m == null || candidate.GetParameters().Length > m.GetParameters().Length) m = candidate;
                if (m == null) { Debug.LogError("UnityEvent: no method " + call.method + " on " + call.target.GetType().Name); continue; }
                var ps = m.GetParameters();
                var pass = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                    pass[i] = values[i] is string text && ps[i].ParameterType != typeof(string)
                        ? (ps[i].ParameterType.IsEnum ? Enum.Parse(ps[i].ParameterType, text) : Convert.ChangeType(text, ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture))
                        : values[i];
                try { m.Invoke(call.target, pass); }
                catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void RemoveListener(UnityAction call) => Listeners.Remove(call);
        public void Invoke() { InvokePersistent(); foreach (UnityAction c in Listeners.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Listeners.Remove(call);
        public void Invoke(T0 arg0) { InvokePersistent(arg0); foreach (UnityAction<T0> c in Listeners.ToArray()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Listeners.Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { InvokePersistent(arg0, arg1); foreach (UnityAction<T0, T1> c in Listeners.ToArray()) c(arg0, arg1); }
    }
}
