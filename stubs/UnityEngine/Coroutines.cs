// Part of the plain stand-in for the Unity engine: coroutines (yield instructions, Coroutine,
// AsyncOperation and its requests) and Invoke/InvokeRepeating, run by the Host frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal double m_WaitUntil;
        internal bool m_Done;
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();
        internal bool m_Done;
        int m_Frame;

        public bool isDone { get { return m_Done; } }

        // Done at the start of the next frame.
        internal T DoneNextFrame<T>() where T : AsyncOperation
        {
            // Completes after one frame, whatever the work, in this stub; Unity's operations
            // finish when their loading does, which can take many frames.
            m_Frame = Host.s_Frame;
            s_Pending.Add(this);
            return (T)this;
        }

        internal static void CompleteDue()
        {
            foreach (AsyncOperation op in s_Pending.ToArray())
                if (op.m_Frame < Host.s_Frame) { op.m_Done = true; s_Pending.Remove(op); }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        /// <summary>
        /// Always null in this stub; Unity gives the loaded asset once the request is done.
        /// </summary>
        public Object asset { get { return null; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (Object.IsNull(mb) || (object)mb.m_GameObject == null || !mb.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + ((object)mb == null ? "" : mb.name) + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = mb, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        internal static Coroutine Start(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo m = value == null
                ? Life.Find(mb.GetType(), methodName, 0) ?? Life.Find(mb.GetType(), methodName, 1)
                : Life.Find(mb.GetType(), methodName, 1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
            return Start(mb, routine, methodName);
        }

        // Runs the coroutine up to its next wait; a yielded IEnumerator runs nested, to its end first.
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
                co.m_Wait = y;
                co.m_WaitFrame = Host.s_Frame;
                if (y is WaitForSeconds w) co.m_WaitUntil = Host.s_Time + w.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            foreach (Coroutine waiting in s_All.ToArray())
                if (!waiting.m_Done && waiting.m_Wait == co) Advance(waiting);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Host.s_Frame <= co.m_WaitFrame) return false;
            if (w is WaitForSeconds) return Host.s_Time >= co.m_WaitUntil - 1e-5;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            return true;
        }

        internal static void Run(bool endOfFrame)
        {
            foreach (Coroutine co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                if (Object.IsNull(co.m_Owner) || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (Ready(co, endOfFrame)) Advance(co);
            }
            s_All.RemoveAll(co => co.m_Done);
        }

        // A coroutine waiting on a scene load resumes in the frame the load completes, before the
        // loaded scene's Start.
        internal static void ResumeWaitingOn(AsyncOperation op)
        {
            foreach (Coroutine co in s_All.ToArray())
                if (!co.m_Done && co.m_Wait == op && !Object.IsNull(co.m_Owner) && co.m_Owner.m_GameObject.activeInHierarchy) Advance(co);
        }

        internal static void Stop(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_All)
                if (ReferenceEquals(co.m_Owner, mb) && match(co)) co.m_Done = true;
        }

        internal static void StopOwnedBy(GameObject go)
        {
            foreach (Coroutine co in s_All)
                if ((object)co.m_Owner.m_GameObject == go) co.m_Done = true;
        }

        internal static void Clear() { s_All.Clear(); }
    }

    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Name;
            public double Due;
            public float Rate;
            public bool Dead;
        }

        static readonly List<Entry> s_All = new List<Entry>();

        internal static void Add(MonoBehaviour mb, string name, float time, float rate)
        {
            s_All.Add(new Entry { Owner = mb, Name = name, Due = Host.s_Time + time, Rate = rate });
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            return s_All.Exists(e => !e.Dead && ReferenceEquals(e.Owner, mb) && e.Name == name);
        }

        internal static void Cancel(MonoBehaviour mb, string name)
        {
            foreach (Entry e in s_All)
                if (ReferenceEquals(e.Owner, mb) && (name == null || e.Name == name)) e.Dead = true;
        }

        internal static void CancelOwnedBy(GameObject go)
        {
            foreach (Entry e in s_All)
                if ((object)e.Owner.m_GameObject == go) e.Dead = true;
        }

        // Each due call runs once per frame; a repeating one is then due again rate seconds later.
        internal static void Run()
        {
            foreach (Entry e in s_All.ToArray())
            {
                if (e.Dead || e.Due > Host.s_Time + 1e-5) continue;
                if (Object.IsNull(e.Owner)) { e.Dead = true; continue; }
                if (e.Rate > 0) e.Due = Math.Max(e.Due + e.Rate, Host.s_Time); else e.Dead = true;
                MethodInfo m = Life.Find(e.Owner.GetType(), e.Name, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
                    e.Dead = true;
                }
                else Host.Call(e.Owner, m);
            }
            s_All.RemoveAll(e => e.Dead);
        }

        internal static void Clear() { s_All.Clear(); }
    }
}
