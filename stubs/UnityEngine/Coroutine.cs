// Stand-in for the Unity engine (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds): the
// coroutine scheduler. Routines run to their first yield at once, then resume after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Schedules coroutines in a shared list. A routine runs to its first yield at once, then
    /// resumes after Update in a later frame, once its WaitForSeconds time has passed or the
    /// coroutine it yielded has ended. A yielded IEnumerator runs nested on the same coroutine's
    /// stack. Any other yield simply waits one frame.
    /// </summary>
    public class YieldInstruction
    {
    }

    // Stateless: only a duration, so one instance can be yielded again and again
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitFrame;        // resumes in a later frame than this one
        internal double waitUntil;     // and not before this game time
        internal Coroutine waitFor;    // and not before that coroutine ends

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();

        internal static void LogInactive(MonoBehaviour owner, string what)
        {
            string name = owner.gameObject != null ? owner.gameObject.name : owner.GetType().Name;
            Debug.LogError("Coroutine '" + what + "' couldn't be started because the the game object '" + name + "' is inactive!");
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            // A null routine gives null here with nothing logged, unlike Unity, where
            // StartCoroutine throws a NullReferenceException.
            if (routine == null)
            {
                return null;
            }
            if (owner.destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                LogInactive(owner, methodName ?? routine.GetType().Name);
                return null;
            }
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            c.methodName = methodName;
            c.stack.Push(routine);
            all.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in all)
            {
                if (c.owner == (object)owner)
                {
                    c.done = true;
                }
            }
        }

        // After Update: every routine whose wait is over runs to its next yield
        internal static void ResumeAll()
        {
            for (int i = 0; i < all.Count; i++)
            {
                Coroutine c = all[i];
                if (c.done || c.waitFrame >= Engine.FrameCount || Time.now < c.waitUntil - 1e-6)
                {
                    continue;
                }
                if (c.waitFor != null && !c.waitFor.done)
                {
                    continue;
                }
                Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.waitFor = null;
            c.waitUntil = 0;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitFrame = Engine.FrameCount;
                if (yielded is WaitForSeconds wait)
                {
                    c.waitUntil = Time.now + wait.seconds;
                }
                else if (yielded is Coroutine other)
                {
                    c.waitFor = other;
                }
                return;
            }
        }
    }
}
