// Part of the plain stand-in for the Unity engine: UnityEngine.Events (UnityEvent keeps its
// listeners; Invoke runs the persistent calls a scene or prefab wires, then the listeners in the
// order they were added; RemoveAllListeners leaves the persistent calls, as in Unity).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call wired in a scene or prefab: a public method, by name, on a component; a method of one
    // parameter on an event without arguments gets the call's own constant argument.
    [Serializable]
    internal class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public object m_Argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();
        public void RemoveAllListeners() { m_Calls.Clear(); }
        internal void Add(Delegate call) { m_Calls.Add(call); }
        internal void Remove(Delegate call) { m_Calls.RemoveAll(d => d.Equals(call)); }

        internal void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (Object.IsNull(call.m_Target)) continue;
                MethodInfo method = call.m_Target.GetType().GetMethod(call.m_MethodName, BindingFlags.Instance | BindingFlags.Public);
                method.Invoke(call.m_Target, method.GetParameters().Length == 0 ? null : args ?? new[] { call.m_Argument });
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke()
        {
            InvokePersistent(null);
            foreach (Delegate d in m_Calls.ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (Delegate d in m_Calls.ToArray()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
