// Stand-in for the Unity engine's yield instructions and coroutine scheduler: a coroutine runs to its first
// yield at once, then resumes each frame after Update (null, WaitForSeconds, WWW, a nested IEnumerator or
// Coroutine), at end of frame (WaitForEndOfFrame) or at FixedUpdate (WaitForFixedUpdate).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntil;

        public WaitForSecondsRealtime(float time)
        {
            m_WaitUntil = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_WaitUntil; }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        Func<bool> m_Predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_Predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        Func<bool> m_Predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_Predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return m_Predicate(); }
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;
        internal object m_Waiting;
        internal float m_WaitUntil;
        internal Coroutine m_Parent;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        static List<Coroutine> s_Running = new List<Coroutine>();

        internal static void Reset()
        {
            s_Running.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_MethodName = methodName;
            s_Running.Add(co);
            Step(co);
            return co;
        }

        // Runs the routine to its next yield and records what it waits on.
        static void Step(Coroutine co)
        {
            if (co.m_Done)
            {
                return;
            }
            bool more;
            try
            {
                more = co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (co.m_Done)
            {
                return;
            }
            if (!more)
            {
                Finish(co);
                return;
            }
            object current = co.m_Routine.Current;
            co.m_Waiting = current;
            if (current is WaitForSeconds)
            {
                co.m_WaitUntil = Time.time + ((WaitForSeconds)current).m_Seconds;
            }
            else if (current is IEnumerator)
            {
                Coroutine nested = Start(co.m_Owner, (IEnumerator)current, null);
                co.m_Waiting = nested;
                nested.m_Parent = co;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Running.Remove(co);
        }

        static bool IsReady(Coroutine co, int phase)
        {
            object w = co.m_Waiting;
            if (w is WaitForEndOfFrame)
            {
                return phase == 2;
            }
            if (w is WaitForFixedUpdate)
            {
                return phase == 0;
            }
            if (phase != 1)
            {
                return false;
            }
            if (w == null)
            {
                return true;
            }
            if (w is WaitForSeconds)
            {
                return Time.time >= co.m_WaitUntil;
            }
            if (w is Coroutine)
            {
                return ((Coroutine)w).m_Done;
            }
            if (w is WWW)
            {
                return ((WWW)w).isDone;
            }
            if (w is AsyncOperation)
            {
                return ((AsyncOperation)w).isDone;
            }
            return true;
        }

        // phase 0: after FixedUpdate, 1: after Update, 2: end of frame.
        internal static void Run(int phase)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Done)
                {
                    continue;
                }
                if ((object)co.m_Owner == null || co.m_Owner.m_Destroyed || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    Finish(co);
                    continue;
                }
                if (IsReady(co, phase))
                {
                    Step(co);
                }
            }
        }

        internal static void StopByName(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Owner == (object)owner && co.m_MethodName == methodName)
                {
                    StopCoroutine(co);
                }
            }
        }

        internal static void StopByRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Owner == (object)owner && co.m_Routine == routine)
                {
                    StopCoroutine(co);
                }
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co == null || co.m_Done)
            {
                return;
            }
            Finish(co);
            if (co.m_Waiting is Coroutine && ((Coroutine)co.m_Waiting).m_Parent == co)
            {
                StopCoroutine((Coroutine)co.m_Waiting);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Running.ToArray())
            {
                if (co.m_Owner == (object)owner)
                {
                    Finish(co);
                }
            }
        }
    }

    internal static class Invokes
    {
        class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        static List<Entry> s_Entries = new List<Entry>();

        internal static void Reset()
        {
            s_Entries.Clear();
        }

        internal static void Add(MonoBehaviour owner, string method, float time, float repeat)
        {
            Entry e = new Entry();
            e.owner = owner;
            e.method = method;
            e.time = Time.time + time;
            e.repeat = repeat;
            s_Entries.Add(e);
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            s_Entries.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Entries.Exists(e => e.owner == (object)owner && (method == null || e.method == method));
        }

        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (!s_Entries.Contains(e))
                {
                    continue;
                }
                if (e.owner.m_Destroyed)
                {
                    s_Entries.Remove(e);
                    continue;
                }
                // As in the engine, an Invoke runs on an inactive object too.
                if (Time.time < e.time)
                {
                    continue;
                }
                if (e.repeat > 0f)
                {
                    e.time += e.repeat;
                }
                else
                {
                    s_Entries.Remove(e);
                }
                Messages.Invoke(e.owner, e.method, null, false);
            }
        }
    }
}
