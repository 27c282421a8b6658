// Stand-in for the Unity engine (UnityEngine.Time): a simulated clock. The host advances it by
// Engine.FrameTime per frame; FixedUpdate runs at fixedDeltaTime steps (0.02 s) inside the frames.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;          // game time at the current frame
        internal static double fixedNow;     // game time of the last fixed step
        internal static double real;         // unscaled time since boot
        internal static double levelLoad;    // game time of the last scene load
        internal static bool inFixed;        // inside FixedUpdate / the physics step

        static float m_FixedDeltaTime = 0.02f;

        public static float time
        {
            get { return (float)(inFixed ? fixedNow : now); }
        }

        public static float deltaTime
        {
            get { return inFixed ? m_FixedDeltaTime : Engine.FrameTime; }
        }

        public static float fixedDeltaTime
        {
            get { return m_FixedDeltaTime; }
            set { m_FixedDeltaTime = value; }
        }

        public static float smoothDeltaTime
        {
            get { return deltaTime; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)real; }
        }

        public static float timeSinceLevelLoad
        {
            get { return (float)((inFixed ? fixedNow : now) - levelLoad); }
        }

        internal static void Reset()
        {
            now = 0;
            fixedNow = 0;
            real = 0;
            levelLoad = 0;
            inFixed = false;
            m_FixedDeltaTime = 0.02f;
        }

        internal static void BeginFrame()
        {
            now += Engine.FrameTime;
            real += Engine.FrameTime;
        }

        // True when one more fixed step fits before the frame time (and advances the fixed clock)
        internal static bool NextFixedStep()
        {
            if (fixedNow + m_FixedDeltaTime > now + 1e-7)
            {
                return false;
            }
            fixedNow += m_FixedDeltaTime;
            return true;
        }

        internal static void SceneLoaded()
        {
            levelLoad = now;
        }
    }
}
