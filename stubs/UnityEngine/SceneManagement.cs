// Stand-in for the Unity engine (UnityEngine.SceneManagement, UnityEngine.AsyncOperation): a scene
// is the builder the host registered (Engine.RegisterScene); loads take effect at the end of the frame.
using System;
using UnityEngine;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal bool done = true;
        bool m_AllowSceneActivation = true;

        // A plain operation is already complete (Resources.UnloadUnusedAssets); scene loads are not
        public AsyncOperation()
        {
        }

        internal AsyncOperation(string sceneName)
        {
            this.sceneName = sceneName;
            done = false;
            progress = 0f;
        }

        public bool isDone
        {
            get { return done; }
        }

        public float progress { get; internal set; } = 1f;

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            if (!Check(sceneName))
            {
                return;
            }
            Engine.pendingScene = sceneName;
            Engine.pendingOperation = null;
        }

        /// <summary>
        /// The mode argument is not read; Single is the only LoadSceneMode this stub defines, while
        /// Unity also has Additive.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Check(sceneName))
            {
                return null;
            }
            AsyncOperation op = new AsyncOperation(sceneName);
            Engine.pendingOperation = op;
            Engine.pendingScene = null;
            return op;
        }

        static bool Check(string sceneName)
        {
            if (Engine.HasScene(sceneName))
            {
                return true;
            }
            Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            return false;
        }
    }
}
