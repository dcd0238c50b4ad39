// Stands in for UnityEngine.Events (Unity engine): UnityEvent and UnityAction, the listener lists
// that UI controls fire (Button.onClick, Toggle/Slider.onValueChanged, ...). As in Unity, a copy made
// by Instantiate starts without the listeners added at run time.
using System;
using System.Collections.Generic;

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
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Listeners.Add(call);
        public void RemoveListener(UnityAction call) => Listeners.Remove(call);
        public void Invoke() { foreach (UnityAction c in Listeners.ToArray()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => Listeners.Remove(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Listeners.ToArray()) c(arg0); }
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Listeners.Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Listeners.Remove(call);
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> c in Listeners.ToArray()) c(arg0, arg1); }
    }
}
