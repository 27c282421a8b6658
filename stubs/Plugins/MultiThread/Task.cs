// Replacement for Thread Ninja's Task (MultiThread): runs a routine as an ordinary coroutine on the main thread.
using System;
using System.Collections;

namespace MultiThread
{
    public class Task : IEnumerator
    {
        readonly IEnumerator routine;
        object current;

        public Task(IEnumerator routine)
        {
            this.routine = routine;
        }

        public object Current
        {
            get { return current; }
        }

        // The jump markers (MultiThreadNinja.JumpToUnity / JumpBack, defined by the game) are bare
        // System.Object instances: everything already runs on the main thread, so they are skipped
        // in the same frame instead of being handed to the scheduler as a frame wait.
        public bool MoveNext()
        {
            while (routine.MoveNext())
            {
                object yielded = routine.Current;
                if (yielded != null && yielded.GetType() == typeof(object))
                {
                    continue;
                }
                current = yielded;
                return true;
            }
            current = null;
            return false;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }
    }
}
