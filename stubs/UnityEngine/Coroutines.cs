// Stand-in for Unity's coroutine scheduler, Invoke timers and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // Base of what a coroutine can wait on. keepWaiting is the hook: the coroutine resumes once it is false
    // (AsyncOperation and the like override it; WaitForSeconds and WaitForEndOfFrame are handled by the loop).
    public partial class YieldInstruction
    {
        public virtual bool keepWaiting { get { return false; } }
    }

    public partial class AsyncOperation
    {
        public override bool keepWaiting { get { return !isDone; } }
    }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    // Anything that waits while keepWaiting is true (WWW). Yielding it suspends the coroutine, as Unity does: it resumes
    // in a later frame once keepWaiting is false, and the frames go on meanwhile.
    public abstract partial class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_YieldFrame;
        internal float m_Until;
        internal bool m_Done;
        internal Coroutine() { }
    }

    internal static partial class Engine
    {
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("Coroutine is null"); return null; }
            if (owner.m_Destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner && match(c)) { c.m_Done = true; s_Coroutines.Remove(c); }
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine c)
        {
            c.m_Wait = null;
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { c.m_Done = true; s_Coroutines.Remove(c); return; }
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); c.m_Done = true; s_Coroutines.Remove(c); return; }
                if (c.m_Done) return;
                if (!more) { c.m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction)) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = y;
                c.m_YieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.m_Until = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return false;
            if (Time.frameCount <= c.m_YieldFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_Until;
            if (w is Coroutine other) return other.m_Done;
            if (w is YieldInstruction yi) return !yi.keepWaiting;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            return true;
        }

        static void RunCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && !c.m_Owner.m_Destroyed && ready(c)) Step(c);
        }

        // ---- Invoke ----
        internal sealed class Invocation { public MonoBehaviour owner; public string name; public float due, rate; }
        internal static readonly List<Invocation> s_Invokes = new List<Invocation>();

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
        {
            if (FindMethod(owner.GetType(), name) == null) { Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called."); return; }
            s_Invokes.Add(new Invocation { owner = owner, name = name, due = Time.time + time, rate = rate });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string name)
        {
            return s_Invokes.Exists(i => i.owner == (object)owner && (name == null || i.name == name));
        }
        static void RunInvokes()
        {
            foreach (Invocation i in s_Invokes.ToArray())
            {
                if (i.due > Time.time || !s_Invokes.Contains(i)) continue;
                if (i.owner.m_Destroyed) { s_Invokes.Remove(i); continue; }
                if (i.rate < 0f) s_Invokes.Remove(i);
                else i.due += Math.Max(i.rate, Time.deltaTime > 0f ? Time.deltaTime : 0.001f);
                Message(i.owner, i.name);
            }
        }

        // ---- one frame, in Unity's order ----
        internal static void Frame()
        {
            Time.Advance();
            RunNativeMessages();
            RunStarts();
            RunMessage("Update");
            RunInvokes();
            RunCoroutines(Ready);
            RunMessage("LateUpdate");
            RunCoroutines(c => c.m_Wait is WaitForEndOfFrame);
            FlushDestroyed();
            Input.EndFrame();
            if (Application.s_QuitRequested && !s_QuitSent)
            {
                s_QuitSent = true;
                foreach (MonoBehaviour b in s_Behaviours.ToArray()) if (!b.m_Destroyed && b.m_Awoken) Message(b, "OnApplicationQuit");
            }
        }
        internal static bool s_QuitSent;
    }
}
