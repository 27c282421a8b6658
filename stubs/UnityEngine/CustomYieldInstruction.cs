// Stand-in for the Unity engine (UnityEngine.CustomYieldInstruction): a coroutine that yields it waits
// while keepWaiting is true (it is an IEnumerator, so the coroutine runner treats it as a nested routine).
using System;
using System.Collections;

namespace UnityEngine
{
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }
}
