// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): the component
// model, the messages (Awake, OnEnable, Start, ...) found by name, and the coroutine calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Gives each component its owning GameObject, and forwards name, tag, transform and
    /// GetComponent to it. MonoBehaviour.Refresh moves a behaviour through Awake, OnEnable and
    /// OnDisable as its object's active state and enabled flag change. Awake waits while
    /// Engine.suspend is above zero. Awoken behaviours join Engine.behaviours, which sets the order
    /// for Start and the updates. Messages finds each message method once per type by reflection,
    /// at any accessibility, and Send logs what a message throws instead of passing it on.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
        }

        public Transform transform
        {
            get { return m_GameObject != null ? m_GameObject.transform : null; }
        }

        public override string name
        {
            get { return m_GameObject != null ? m_GameObject.name : base.name; }
            set
            {
                if (m_GameObject != null)
                {
                    m_GameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                if (this is MonoBehaviour mb && !destroyed)
                {
                    mb.Refresh();
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;    // Awake has run
        internal bool live;      // OnEnable has run (and OnDisable not since)
        internal bool started;   // Start has run
        Messages m_Messages;

        internal Messages messages
        {
            get
            {
                if (m_Messages == null)
                {
                    m_Messages = Messages.For(GetType());
                }
                return m_Messages;
            }
        }

        // Brings the component to the state its object and enabled flag ask for
        internal void Refresh()
        {
            if (destroyed || m_GameObject == null)
            {
                return;
            }
            if (!m_GameObject.activeInHierarchy)
            {
                Deactivate();
                return;
            }
            if (!awoken)
            {
                if (Engine.suspend > 0)
                {
                    return;
                }
                awoken = true;
                Engine.behaviours.Add(this);
                Send(messages.Awake);
                if (destroyed || !m_GameObject.activeInHierarchy)
                {
                    return;
                }
            }
            if (m_Enabled && !live)
            {
                live = true;
                Send(messages.OnEnable);
            }
            else if (!m_Enabled && live)
            {
                live = false;
                Send(messages.OnDisable);
            }
        }

        // The object left the hierarchy's active part: OnDisable, and its coroutines stop
        internal void Deactivate()
        {
            Coroutines.StopAll(this);
            if (live)
            {
                live = false;
                Send(messages.OnDisable);
            }
        }

        internal void Send(MethodInfo method, object[] args = null)
        {
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutines.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = null;
            for (Type t = GetType(); t != null && method == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == methodName && m.GetParameters().Length <= 1 && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                    {
                        method = m;
                        break;
                    }
                }
            }
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            if (m_GameObject == null || !m_GameObject.activeInHierarchy)
            {
                Coroutines.LogInactive(this, methodName);
                return null;
            }
            object[] args = method.GetParameters().Length == 1 ? new object[] { value } : null;
            IEnumerator routine;
            try
            {
                routine = (IEnumerator)method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            return Coroutines.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Coroutines.all)
            {
                if (c.owner == this && c.methodName == methodName)
                {
                    c.done = true;
                }
            }
        }

        public void StopAllCoroutines()
        {
            Coroutines.StopAll(this);
        }
    }

    // The messages a MonoBehaviour type declares, looked up once per type
    internal sealed class Messages
    {
        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnDestroy;
        public MethodInfo OnTriggerEnter2D, OnApplicationPause, OnApplicationQuit;

        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        public static Messages For(Type type)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(type, out Messages m))
                {
                    m = new Messages();
                    m.Awake = Find(type, "Awake");
                    m.OnEnable = Find(type, "OnEnable");
                    m.Start = Find(type, "Start");
                    m.FixedUpdate = Find(type, "FixedUpdate");
                    m.Update = Find(type, "Update");
                    m.OnDisable = Find(type, "OnDisable");
                    m.OnDestroy = Find(type, "OnDestroy");
                    m.OnTriggerEnter2D = Find(type, "OnTriggerEnter2D", typeof(Collider2D));
                    m.OnApplicationPause = Find(type, "OnApplicationPause", typeof(bool));
                    m.OnApplicationQuit = Find(type, "OnApplicationQuit");
                    cache[type] = m;
                }
                return m;
            }
        }

        // On the most-derived class first, walking up to (not into) MonoBehaviour; any accessibility
        static MethodInfo Find(Type type, string name, params Type[] parameters)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                if (m != null)
                {
                    return m;
                }
            }
            return null;
        }
    }
}
