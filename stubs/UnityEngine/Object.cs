// Stand-in for the Unity engine (UnityEngine.Object): names, fake null for destroyed objects,
// Instantiate (deep copy of a prefab hierarchy), deferred Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string m_Name = "";

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a);
            bool bn = IsNull(b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            if (other is null)
            {
                return IsNull(this);
            }
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Clone(original, parent, false);
        }

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return Clone(original, parent, worldPositionStays);
        }

        static T Clone<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original is GameObject go)
            {
                return (T)(Object)Cloner.Instantiate(go, parent, worldPositionStays, out _);
            }
            if (original is Component c)
            {
                Cloner.Instantiate(c.gameObject, parent, worldPositionStays, out var map);
                return (T)map[c];
            }
            // Only GameObjects and Components can be cloned here, while Unity also instantiates
            // other objects such as ScriptableObjects.
            throw new ArgumentException("Instantiate: unsupported object " + original);
        }

        // Deferred to the end of the frame
        public static void Destroy(Object obj)
        {
            if (!IsNull(obj) && !Engine.pendingDestroy.Contains(obj))
            {
                Engine.pendingDestroy.Add(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (target is Component c)
            {
                go = c.gameObject;
            }
            if (go != null)
            {
                // Unity keeps only root objects and gives a warning for a child without keeping
                // it; here a child's root is marked instead.
                go.transform.root.gameObject.keepOnLoad = true;
            }
        }

        // First component of the type on an active scene object (prefab assets are never found)
        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    return go;
                }
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && type.IsInstanceOfType(c))
                    {
                        return c;
                    }
                }
            }
            return null;
        }
    }
}
