// Stand-in for the Unity engine: the serializer. It fills null [Serializable] class fields, and Instantiate
// copies a whole tree with its serialized fields, pointing references into the tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    static class Serializer
    {
        static readonly Dictionary<Type, List<FieldInfo>> s_Fields = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Fields the engine serializes: public or [SerializeField] ones of scripts, all of the engine's own.</summary>
        internal static List<FieldInfo> Fields(Type type)
        {
            if (!s_Fields.TryGetValue(type, out List<FieldInfo> list))
            {
                list = new List<FieldInfo>();
                for (Type t = type; t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && Serializable(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly))
                        {
                            list.Add(f);
                        }
                    }
                }
                s_Fields[type] = list;
            }
            return list;
        }

        /// <summary>The types the engine serializes: its own, plain values, objects, [Serializable] classes, and arrays and lists of these.</summary>
        static bool Serializable(Type t)
        {
            if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                // The element type is checked recursively, so lists of lists and jagged arrays
                // count as serializable here, though Unity does not serialize them.
                return Serializable(t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]);
            }
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly || typeof(Object).IsAssignableFrom(t)
                || !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void Fill(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                Type t = f.FieldType;
                if (f.GetValue(c) == null && t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
                    && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null)
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component from, Component copy)> made = new List<(Component, Component)>();
            GameObject copy = CopyTree(source, map, made);
            copy.name = source.name + "(Clone)";
            foreach ((Component from, Component c) in made)
            {
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    f.SetValue(c, Clone(f.GetValue(from), map));
                }
                Fill(c);
                PlayerLoop.Register(c);
            }
            if (copy.m_Active)
            {
                PlayerLoop.SetTreeActive(copy, true);
            }
            return map[original];
        }

        /// <summary>Builds the copied objects and components; map holds each source object to its copy.</summary>
        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> made)
        {
            GameObject copy = new GameObject(source.name) { m_Active = source.m_Active };
            map[source] = copy;
            for (int i = 0; i < source.m_Components.Count; i++)
            {
                Component from = source.m_Components[i];
                Component c = i == 0 ? copy.transform : (Component)Activator.CreateInstance(from.GetType(), true);
                c.gameObject = copy;
                if (i > 0)
                {
                    copy.m_Components.Add(c);
                }
                map[from] = c;
                made.Add((from, c));
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CopyTree(child.gameObject, map, made).transform.SetParent(copy.transform);
            }
            return copy;
        }

        static object Clone(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (value is Events.UnityEventBase)
            {
                return Activator.CreateInstance(value.GetType());
            }
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Clone(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Clone(item, map));
                }
                return copy;
            }
            if (value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(value.GetType());
                // Every instance field of the nested object is copied, private and [NonSerialized]
                // ones included, while Unity carries over only the fields it serializes.
                foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    f.SetValue(copy, Clone(f.GetValue(value), map));
                }
                return copy;
            }
            return value;
        }
    }
}
