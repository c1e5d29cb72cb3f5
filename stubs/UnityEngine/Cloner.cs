// Stand-in for Unity's Instantiate: a deep copy of a hierarchy whose references into the
// original point into the copy. Scripts keep their serialized fields, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject source = original is Component c ? c.gameObject : original as GameObject;
            if (source == null)
            {
                return original.ShallowCopy();
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObjects(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from)
                {
                    CopyFields(from, pair.Value, map);
                }
            }
            foreach (object o in map.Values)
            {
                if (o is GameObject go)
                {
                    go.m_asset = false;
                }
            }
            Engine.s_roots.Add(copy);
            Engine.Refresh(copy);
            return (Object)map[original];
        }

        private static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, true, src.m_transform.GetType());
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.m_transform] = go.m_transform;
            foreach (Component c in src.m_components)
            {
                if (!(c is Transform) && !c.m_destroyed)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.m_gameObject = go;
                    go.m_components.Add(copy);
                    map[c] = copy;
                }
            }
            if (parent != null)
            {
                go.m_transform.m_parent = parent;
                parent.m_children.Add(go.m_transform);
            }
            foreach (Transform child in src.m_transform.m_children)
            {
                if (!child.m_destroyed)
                {
                    CopyObjects(child.gameObject, go.m_transform, map);
                }
            }
            return go;
        }

        /// <summary>Engine components copy their whole state; scripts copy their public and
        /// [SerializeField] fields of the types that Unity serializes.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly)
                    {
                        continue;
                    }
                    if (!engine && (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serialized(f.FieldType)))
                    {
                        continue;
                    }
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out object copy) ? copy : o;
            }
            if (value is UnityEventBase e)
            {
                return e.CloneFor(x => Remap(x, map));
            }
            if (value is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    b.SetValue(Remap(a.GetValue(i), map), i);
                }
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in list)
                {
                    copy.Add(Remap(x, map));
                }
                return copy;
            }
            // Any other value, including an instance of a plain [Serializable] class, is shared
            // with the original here. Unity's Instantiate instead gives the copy its own instance
            // of such a class, with its fields copied.
            return value;
        }

        private static bool Serialized(Type t)
        {
            if (t.IsArray)
            {
                // Nested arrays and lists pass this test here: int[][] leads to Serialized(int[])
                // and then Serialized(int), which is true. Unity does not serialize an array or
                // List whose elements are themselves arrays or lists.
                return Serialized(t.GetElementType());
            }
            if (t.IsGenericType)
            {
                return t.GetGenericTypeDefinition() == typeof(List<>) && Serialized(t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || typeof(UnityEventBase).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine")
                || (t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t));
        }
    }
}
