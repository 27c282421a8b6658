// Stand-in for the Unity engine (UnityEngine.Screen): a fixed 1080x1920 portrait screen.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }

        // The stand-in's screen keeps its size
        public static void SetResolution(int width, int height, bool fullscreen)
        {
        }
    }
}
