// Stand-in for the Unity engine (UnityEngine.Debug, LogType): the console is standard output.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Writes every log to standard output; LogType here is empty, unlike Unity's.
    /// </summary>
    public enum LogType
    {
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine(exception);
        }
    }
}
