// Part of the plain stand-in for the Unity engine: UnityEngine.Events (UnityEvent keeps its
// listeners; Invoke runs them in the order they were added).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();
        public void RemoveAllListeners() { m_Calls.Clear(); }
        internal void Add(Delegate call) { m_Calls.Add(call); }
        internal void Remove(Delegate call) { m_Calls.RemoveAll(d => d.Equals(call)); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in m_Calls.ToArray()) ((UnityAction)d)(); }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in m_Calls.ToArray()) ((UnityAction<T0>)d)(arg0); }
    }
}
