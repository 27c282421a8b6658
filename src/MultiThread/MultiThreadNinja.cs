/*
 * Two distinct marker objects, compared only by reference, that SaveFileRoutine yields around its
 * main-thread callback. StartCoroutineAsync wraps a routine in a Task and starts that Task as a
 * Unity coroutine; the second overload discards the Task.
 */
using UnityEngine;
using System.Collections;

namespace MultiThread
{
    public static class MultiThreadNinja
    {
        public static readonly object JumpToUnity;
        public static readonly object JumpBack;

        static MultiThreadNinja()
        {
            JumpToUnity = new object();
            JumpBack = new object();
        }
    }

    public static class ThreadNinjaMonoBehaviourExtensions
    {
        public static Coroutine StartCoroutineAsync(
            this MonoBehaviour behaviour, IEnumerator routine, out Task task)
        {
            task = new Task(routine);
            return behaviour.StartCoroutine(task);
        }

        public static Coroutine StartCoroutineAsync(
            this MonoBehaviour behaviour, IEnumerator routine)
        {
            Task task;
            return behaviour.StartCoroutineAsync(routine, out task);
        }
    }
}
