// Part of the plain stand-in for the Unity engine: animation events. An Animator or Animation may carry
// in its loaded data the events of its states or clips ("events": [ { "state": "Dice_In",
// "functionName": "SetAddAction" } ]). A state is played when a trigger or a bool of its name is set on,
// or it is played by name; as an animation ends at once, its events fire after that frame's Update,
// each calling the named method of the first component that has it on the animator's object, else on
// the nearest parent that has it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Serializable]
    public sealed class AnimationEvent
    {
        public string state;
        public string functionName;
    }

    internal static class AnimationEvents
    {
        static readonly List<(Component source, string function)> s_Pending = new List<(Component, string)>();

        internal static void Played(Component source, List<AnimationEvent> events, string state)
        {
            if (events == null || state == null) return;
            foreach (AnimationEvent e in events)
                if (e.state == state && !string.IsNullOrEmpty(e.functionName)) s_Pending.Add((source, e.functionName));
        }

        internal static void Run()
        {
            var due = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var (source, function) in due)
            {
                if (Object.IsNull(source) || !source.m_GameObject.activeInHierarchy) continue;
                for (Transform t = source.m_GameObject.m_Transform; t != null; t = t.m_Parent)
                {
                    MonoBehaviour receiver = null;
                    MethodInfo method = null;
                    foreach (Component c in t.m_GameObject.m_Components)
                        if (c is MonoBehaviour mb && !mb.m_Destroyed && (method = Life.Find(mb.GetType(), function, 0)) != null) { receiver = mb; break; }
                    if (receiver == null) continue;
                    Host.Call(receiver, method);
                    break;
                }
            }
        }

        internal static void Clear() { s_Pending.Clear(); }
    }
}

namespace UnityEngine
{
    // Part of the plain stand-in for the Unity engine: a body falls to rest at once. Each frame, a
    // Rigidbody under gravity whose position is not frozen stops and lies at the height of the highest
    // enabled, solid collider of a still object (one with no Rigidbody) below it: bodies do not pile up.
    internal static class Falls
    {
        internal static void Run()
        {
            var colliders = new List<Collider>();
            var bodies = new List<Rigidbody>();
            foreach (GameObject go in Host.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components)
                    if (c is Collider col && col.enabled && !col.isTrigger && go.GetComponent<Rigidbody>() == null) colliders.Add(col);
                    else if (c is Rigidbody rb && rb.useGravity && (rb.constraints & RigidbodyConstraints.FreezePosition) == 0) bodies.Add(rb);
            }
            foreach (Rigidbody rb in bodies)
            {
                Transform t = rb.transform;
                Collider floor = null;
                foreach (Collider col in colliders)
                    if (col.m_GameObject != rb.m_GameObject && col.transform.position.y <= t.position.y
                        && (floor == null || col.transform.position.y > floor.transform.position.y)) floor = col;
                rb.velocity = Vector3.zero;
                if (floor != null) t.position = new Vector3(t.position.x, floor.transform.position.y, t.position.z);
            }
        }
    }
}
