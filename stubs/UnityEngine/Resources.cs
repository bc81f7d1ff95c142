// Stand-in for the Unity engine: assets. Resources.Load reads the folder Resources beside the running assembly:
// a GameObject from the prefab file <path>.json, a TextAsset from <path>.json; a missing asset gives null.
// Sprites and audio clips are blank placeholders that carry only their name.
//
// Prefab syntax: {"name": "...", "active": true, "components": [{"type": "Image", "fields": {...}}], "children": [...]}.
// "active" defaults to true. Every object has a RectTransform; a component of type "RectTransform" sets its fields.
// A field (or property) value is a number, string, bool, object or array as the field's type wants; for a field
// that holds an engine object the string is "." for the prefab's root, "./A/B" for a path of children under it,
// or else another prefab's resource path; for a Sprite or AudioClip field it is the placeholder's name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(AudioClip))
            {
                return (T)(Object)Placeholder<AudioClip>.Get(path);
            }
            string key = typeof(T).Name + ":" + path;
            if (!s_Loaded.TryGetValue(key, out Object asset))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
                if (File.Exists(file))
                {
                    string json = File.ReadAllText(file);
                    asset = typeof(T) == typeof(TextAsset) ? new TextAsset { name = path, text = json } : PrefabLoader.Load(JObject.Parse(json));
                }
                s_Loaded[key] = asset;
            }
            return asset as T;
        }
    }

    static class Placeholder<T> where T : Object, new()
    {
        static readonly Dictionary<string, T> s_Made = new Dictionary<string, T>();

        internal static T Get(string name)
        {
            if (!s_Made.TryGetValue(name, out T made))
            {
                made = new T { name = name };
                s_Made[name] = made;
            }
            return made;
        }
    }

    static class PrefabLoader
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static GameObject Load(JObject json)
        {
            List<(Component, JObject)> fields = new List<(Component, JObject)>();
            GameObject root = Build(json, fields);
            foreach ((Component c, JObject values) in fields)
            {
                foreach (JProperty p in values.Properties())
                {
                    Set(c, p.Name, p.Value, root);
                }
            }
            return root;
        }

        static GameObject Build(JObject json, List<(Component, JObject)> fields)
        {
            GameObject go = new GameObject((string)json["name"], true) { m_Active = (bool?)json["active"] ?? true };
            foreach (JObject jc in json["components"] ?? new JArray())
            {
                Type type = FindType((string)jc["type"]);
                Component c = type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
                if (jc["fields"] is JObject values)
                {
                    fields.Add((c, values));
                }
            }
            foreach (JObject child in json["children"] ?? new JArray())
            {
                Build(child, fields).transform.SetParent(go.transform);
            }
            return go;
        }

        static Type FindType(string name)
        {
            if (!s_Types.TryGetValue(name, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(n => n.Name == "UnityEngine"))
                    .SelectMany(a => a.GetTypes())
                    .FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t))
                    ?? throw new ArgumentException("No component type " + name);
                s_Types[name] = type;
            }
            return type;
        }

        static void Set(Component c, string name, JToken value, GameObject root)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    f.SetValue(c, Convert(value, f.FieldType, root));
                    return;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null)
                {
                    p.SetValue(c, Convert(value, p.PropertyType, root));
                    return;
                }
            }
            throw new ArgumentException(c.GetType().Name + " has no field " + name);
        }

        static object Convert(JToken value, Type type, GameObject root)
        {
            if (value.Type == JTokenType.Null)
            {
                return null;
            }
            if (type.IsArray && value is JArray items)
            {
                Array array = Array.CreateInstance(type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++)
                {
                    array.SetValue(Convert(items[i], type.GetElementType(), root), i);
                }
                return array;
            }
            if (type == typeof(Sprite))
            {
                return Placeholder<Sprite>.Get((string)value);
            }
            if (type == typeof(AudioClip))
            {
                return Placeholder<AudioClip>.Get((string)value);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                string path = (string)value;
                GameObject go = path == "." ? root : path.StartsWith("./") ? Find(root, path.Substring(2)) : Resources.Load<GameObject>(path);
                if (go == null)
                {
                    throw new ArgumentException("No object " + path);
                }
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            return value.ToObject(type);
        }

        static GameObject Find(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                t = t?.Find(part);
            }
            return t?.gameObject;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public sealed class Sprite : Object
    {
        /// <summary>The blank placeholder's native size.</summary>
        internal Vector2 m_Size = new Vector2(100, 100);
    }

    public sealed class AudioClip : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>Stand-in only: the name of the clip it last played, as the sound itself is not played.</summary>
        public string played;

        public void Play()
        {
            played = clip.name;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            played = oneShot.name;
        }
    }
}
