// Stand-in for the Unity engine (UnityEngine): the player loop. Not Unity API: the hooks by which the
// host, the tests and the other stand-ins drive the simulated engine (frames, scenes, prefabs, input).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives the simulated player. Boot destroys the previous scene and clears every shared list
    /// and static. LoadScene and DoLoad rebuild a scene, holding back Awake and OnEnable through
    /// suspend until the builder ends, and Step runs one frame. Each frame runs the posted actions,
    /// then fixed steps of Start, FixedUpdate and Physics2D, then Start and Update. After that come
    /// resumed coroutines, Ticked handlers, queued destroys, any pending scene load and the removal
    /// of destroyed entries. Exceptions from scripts and handlers are logged, and the frame goes
    /// on.
    /// </summary>
    public static class Engine
    {
        public static string DataPath;
        public static bool InternetReachable = true;
        public static bool QuitRequested;
        public static int FrameCount;
        public const float FrameTime = 1f / 60f;
        public static event Action Resetting;
        public static event Action<float> Ticked;

        // Every GameObject alive (scene objects and prefab assets), creation order
        internal static readonly List<GameObject> objects = new List<GameObject>();
        // MonoBehaviours that have had Awake, in that order (Start/FixedUpdate/Update order)
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        // > 0 while a scene builder or Instantiate is building: Awake/OnEnable wait for the end
        internal static int suspend;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        internal static string pendingScene;
        internal static AsyncOperation pendingOperation;

        public static void Boot(string dataDir)
        {
            // The previous player quits first: OnDisable/OnDestroy let scripts drop their static subscriptions
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.isAsset && go.transform.parent == null)
                {
                    DestroyGameObject(go);
                }
            }
            DataPath = dataDir;
            if (!string.IsNullOrEmpty(dataDir))
            {
                Directory.CreateDirectory(dataDir);
            }
            Raise(Resetting);
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            behaviours.Clear();
            pendingDestroy.Clear();
            Coroutines.all.Clear();
            Physics2D.Clear();
            suspend = 0;
            pendingScene = null;
            pendingOperation = null;
            while (posted.TryDequeue(out _))
            {
            }
            Input.Clear();
            Time.Reset();
            FrameCount = 0;
            QuitRequested = false;
            InternetReachable = true;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        internal static bool HasScene(string name)
        {
            return name != null && scenes.ContainsKey(name);
        }

        public static void LoadScene(string name)
        {
            if (!HasScene(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            DoLoad(name);
        }

        public static void Step()
        {
            FrameCount++;
            Time.BeginFrame();
            Input.BeginFrame();
            int count = posted.Count;
            for (int i = 0; i < count && posted.TryDequeue(out Action action); i++)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }

            while (Time.NextFixedStep())
            {
                RunStarts();
                Time.inFixed = true;
                for (int i = 0; i < behaviours.Count; i++)
                {
                    MonoBehaviour mb = behaviours[i];
                    if (mb.started && mb.live && !mb.destroyed)
                    {
                        mb.Send(mb.messages.FixedUpdate);
                    }
                }
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixed = false;
            }

            RunStarts();
            // No LateUpdate is ever sent, unlike Unity, which calls it after Update and the
            // resumed coroutines; a script that needs it here gets no call.
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.started && mb.live && !mb.destroyed)
                {
                    mb.Send(mb.messages.Update);
                }
            }
            Coroutines.ResumeAll();
            if (Ticked != null)
            {
                foreach (Delegate d in Ticked.GetInvocationList())
                {
                    try
                    {
                        ((Action<float>)d)(Time.deltaTime);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            ProcessDestroys();
            ProcessSceneLoad();
            Compact();
        }

        public static void Run(float seconds)
        {
            double end = Time.now + seconds - 1e-7;
            while (Time.now < end && !QuitRequested)
            {
                Step();
            }
        }

        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        public static void PressKey(KeyCode key)
        {
            Input.Press(key);
        }

        public static void SendApplicationPause(bool paused)
        {
            SendToActive(m => m.OnApplicationPause, new object[] { paused });
        }

        public static void SendApplicationQuit()
        {
            SendToActive(m => m.OnApplicationQuit, null);
        }

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.isAsset = true;
            return go;
        }

        public static List<GameObject> Roots()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in objects)
            {
                if (!go.destroyed && !go.isAsset && go.transform.parent == null)
                {
                    roots.Add(go);
                }
            }
            return roots;
        }

        // ---- internals ----

        static void Raise(Action action)
        {
            if (action == null)
            {
                return;
            }
            foreach (Delegate d in action.GetInvocationList())
            {
                try
                {
                    ((Action)d)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        static void SendToActive(Func<Messages, MethodInfo> pick, object[] args)
        {
            MonoBehaviour[] list = behaviours.ToArray();
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.Send(pick(mb.messages), args);
                }
            }
        }

        static void RunStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.started && mb.live && !mb.destroyed)
                {
                    mb.started = true;
                    mb.Send(mb.messages.Start);
                }
            }
        }

        // Awake/OnEnable/OnDisable of every component in the tree, following the current state
        internal static void RefreshTree(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.Refresh();
                }
            }
            Transform t = go.transform;
            for (int i = 0; i < t.children.Count; i++)
            {
                RefreshTree(t.children[i].gameObject);
            }
        }

        internal static void ProcessDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object obj in list)
                {
                    if (obj is GameObject go)
                    {
                        DestroyGameObject(go);
                    }
                    else if (obj is Component c)
                    {
                        DestroyComponent(c);
                    }
                    else if (obj != null)
                    {
                        obj.destroyed = true;
                    }
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children)
            {
                Collect(child.gameObject, into);
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        mb.Deactivate();
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        mb.Send(mb.messages.OnDestroy);
                    }
                }
            }
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb)
                    {
                        Coroutines.StopAll(mb);
                    }
                }
            }
            go.transform.Detach();
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.destroyed || c is Transform)
            {
                return;
            }
            if (c is MonoBehaviour mb)
            {
                mb.Deactivate();
                if (mb.awoken)
                {
                    mb.Send(mb.messages.OnDestroy);
                }
                Coroutines.StopAll(mb);
            }
            c.destroyed = true;
            if (c.gameObject != null)
            {
                c.gameObject.components.Remove(c);
            }
        }

        static void ProcessSceneLoad()
        {
            AsyncOperation op = pendingOperation;
            if (op != null)
            {
                if (!op.allowSceneActivation)
                {
                    op.progress = 0.9f;
                    return;
                }
                pendingOperation = null;
                DoLoad(op.sceneName);
                op.progress = 1f;
                op.done = true;
                return;
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                DoLoad(name);
            }
        }

        // Unloads the scene (all but DontDestroyOnLoad objects), runs the builder, then wakes the new objects
        static void DoLoad(string name)
        {
            foreach (GameObject root in Roots())
            {
                if (!root.keepOnLoad)
                {
                    DestroyGameObject(root);
                }
            }
            ProcessDestroys();
            Compact();
            Time.SceneLoaded();
            suspend++;
            try
            {
                scenes[name]();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                suspend--;
            }
            foreach (GameObject root in Roots())
            {
                RefreshTree(root);
            }
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            Coroutines.all.RemoveAll(c => c.done);
            Physics2D.Compact();
        }
    }
}
