// Stand-in for the Unity engine (UnityEngine.Object.Instantiate): the deep copy of a GameObject
// hierarchy. Game scripts get their serialized fields copied (as Unity's serializer would), engine and
// plugin stand-in components all their fields; references into the original hierarchy are re-pointed
// to the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

#pragma warning disable SYSLIB0050 // the serialization flags are read, not used to serialize

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Per declaring type, the fields a copy takes: every instance field of engine / plugin types,
        // the fields Unity serializes of game types
        static readonly Dictionary<Type, FieldInfo[]> plans = new Dictionary<Type, FieldInfo[]>();

        internal static GameObject Instantiate(GameObject original, Transform parent, bool worldPositionStays, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            Engine.suspend++;
            try
            {
                clone = CloneTree(original, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (pair.Key is Component source && !(source is Transform))
                    {
                        CopyComponent(source, (Component)pair.Value, map);
                    }
                }
                clone.name = original.name + "(Clone)";
                Transform t = clone.transform;
                Transform o = original.transform;
                if (parent != null && !worldPositionStays)
                {
                    t.SetParentCore(parent);
                }
                else
                {
                    t.localPosition = o.position;
                    t.localRotation = o.rotation;
                    if (parent != null)
                    {
                        t.SetParent(parent, true);
                    }
                }
            }
            finally
            {
                Engine.suspend--;
            }
            Engine.RefreshTree(clone);
            return clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            Transform st = source.transform;
            if (st is RectTransform)
            {
                go.transform.ReplaceWith(new RectTransform());
                CopyFields(st, go.transform, typeof(RectTransform), map);
            }
            Transform t = go.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            map[st] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                if (!child.gameObject.destroyed)
                {
                    CloneTree(child.gameObject, map).transform.SetParentCore(t);
                }
            }
            return go;
        }

        static void CopyComponent(Component source, Component target, Dictionary<object, object> map)
        {
            if (source is Behaviour b)
            {
                ((Behaviour)target).m_Enabled = b.m_Enabled;
            }
            for (Type t = source.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                CopyFields(source, target, t, map);
            }
        }

        // The fields declared by one type of the object's class chain
        static void CopyFields(object source, object target, Type declaring, Dictionary<object, object> map)
        {
            bool engine = IsEngineType(declaring);
            foreach (FieldInfo f in PlanFor(declaring, engine))
            {
                object value = f.GetValue(source);
                f.SetValue(target, engine ? CopyAll(value, map) : CopySerial(value, map));
            }
        }

        static FieldInfo[] PlanFor(Type type, bool engine)
        {
            lock (plans)
            {
                if (plans.TryGetValue(type, out FieldInfo[] plan))
                {
                    return plan;
                }
                List<FieldInfo> list = new List<FieldInfo>();
                foreach (FieldInfo f in type.GetFields(Fields))
                {
                    if (f.IsLiteral)
                    {
                        continue;
                    }
                    if (engine || IsSerialized(f))
                    {
                        list.Add(f);
                    }
                }
                plan = list.ToArray();
                plans[type] = plan;
                return plan;
            }
        }

        internal static bool IsEngineType(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns.StartsWith("UnityEngine") || ns.StartsWith("TMPro") || ns.StartsWith("Spine")
                || ns.StartsWith("TouchScript") || ns.StartsWith("DG");
        }

        // Unity's rule: public or [SerializeField], not static/readonly/[NonSerialized], of a type it can store
        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0)
            {
                return false;
            }
            // A private field marked only [SerializeReference] is skipped here, though Unity
            // stores it.
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            // Interface-typed fields are never copied, even with [SerializeReference], under which
            // Unity stores them.
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer)
            {
                return false;
            }
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            if (IsEngineType(t))
            {
                return true;
            }
            if ((t.Namespace ?? "").StartsWith("System") || t.IsAbstract || t.IsGenericTypeDefinition)
            {
                return false;
            }
            return IsMarkedSerializable(t);
        }

        static bool IsMarkedSerializable(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsElement(Type e)
        {
            return !e.IsArray && !(e.IsGenericType && e.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(e);
        }

        // Game data: Unity objects re-pointed, [Serializable] classes, arrays and lists copied by value
        static object CopySerial(object value, Dictionary<object, object> map)
        {
            // A null [Serializable] class field stays null in the copy; Unity's serializer instead
            // fills such a field with a new default instance.
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return Remap(obj, map);
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string)
            {
                return value;
            }
            if (IsEngineType(t))
            {
                return CopyAll(value, map);
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopySerial(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CopySerial(item, map));
                }
                return copy;
            }
            // Through the map, two fields sharing one [Serializable] object still share one copy,
            // and cycles end; Unity's serializer gives each field its own copy.
            if (!t.IsValueType && map.TryGetValue(value, out object done))
            {
                return done;
            }
            object result = t.IsValueType ? value : NewInstance(t);
            if (!t.IsValueType)
            {
                map[value] = result;
            }
            for (Type d = t; d != null && d != typeof(object) && d != typeof(ValueType); d = d.BaseType)
            {
                CopyFields(value, result, d, map);
            }
            return result;
        }

        // Engine / plugin data: every field; arrays, lists and dictionaries cloned so nothing is shared
        static object CopyAll(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object obj)
            {
                return Remap(obj, map);
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType)
            {
                return value;
            }
            if (value is Delegate d)
            {
                // Delegate fields are carried over and rebound here; Unity's serializer stores no
                // delegates, so a clone made by Unity starts without them.
                return RemapDelegate(d, map);
            }
            if (map.TryGetValue(value, out object done))
            {
                return done;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                map[value] = copy;
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyAll(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyAll(item, map));
                }
                return copy;
            }
            if (value is IDictionary dict && t.IsGenericType)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                map[value] = copy;
                foreach (DictionaryEntry e in dict)
                {
                    copy[CopyAll(e.Key, map)] = CopyAll(e.Value, map);
                }
                return copy;
            }
            if (IsEngineType(t))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(t);
                map[value] = copy;
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                {
                    CopyFields(value, copy, b, map);
                }
                return copy;
            }
            if (!(t.Namespace ?? "").StartsWith("System") && IsMarkedSerializable(t))
            {
                return CopySerial(value, map);
            }
            return value;
        }

        static object NewInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }

        static Object Remap(Object obj, Dictionary<object, object> map)
        {
            return map.TryGetValue(obj, out object copy) ? (Object)copy : obj;
        }

        // Method-group listeners on objects of the original are bound to their copies
        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate[] list = d.GetInvocationList();
            bool changed = false;
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].Target != null && map.TryGetValue(list[i].Target, out object target) && target is Object)
                {
                    list[i] = Delegate.CreateDelegate(list[i].GetType(), target, list[i].Method);
                    changed = true;
                }
            }
            return changed ? Delegate.Combine(list) : d;
        }
    }
}
