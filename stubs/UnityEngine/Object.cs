// Stand-in for the Unity engine: objects, the object tree and components, without Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, this stub has no == overload on Object, so a destroyed object still compares
    /// unequal to null.
    /// </summary>
    public class Object
    {
        string m_Name;

        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Serializer.Instantiate(original);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only a GameObject passes this cast; Unity also accepts a single component to
            // destroy.
            PlayerLoop.DestroyLater((GameObject)obj, t);
        }

        /// <summary>
        /// Does nothing, unlike Unity, which keeps the object through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_IsAsset;
        internal bool m_Destroyed;

        public GameObject(string name = "GameObject") : this(name, false)
        {
        }

        internal GameObject(string name, bool isAsset)
        {
            this.name = name;
            m_IsAsset = isAsset;
            // Every object gets a RectTransform here, where Unity gives a new GameObject a plain
            // Transform.
            m_Components.Add(new RectTransform { gameObject = this });
            if (!isAsset)
            {
                PlayerLoop.s_Objects.Add(this);
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Transform transform
        {
            get { return (Transform)m_Components[0]; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            m_Active = value;
            PlayerLoop.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            m_Components.Add(c);
            Serializer.Fill(c);
            if (!m_IsAsset)
            {
                PlayerLoop.Wake(c, activeInHierarchy);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return m_Components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.m_Components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform.m_Children)
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }
    }

    public class Component : Object
    {
        [NonSerialized]
        internal GameObject m_GameObject;

        public GameObject gameObject
        {
            get { return m_GameObject; }
            internal set { m_GameObject = value; }
        }

        public Transform transform
        {
            get { return m_GameObject.transform; }
        }

        public override string name
        {
            get { return m_GameObject.name; }
            set { m_GameObject.name = value; }
        }

        public T GetComponent<T>()
        {
            return m_GameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        [NonSerialized]
        internal bool m_Awoken;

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
                if (m_Awoken && gameObject.activeInHierarchy)
                {
                    PlayerLoop.Send(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Awoken && m_Enabled && !gameObject.m_Destroyed && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized]
        internal bool m_Started;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine)
        {
            // Starts even on an inactive object, where Unity logs an error and starts nothing.
            return PlayerLoop.StartCoroutine(this, routine);
        }
    }

    public sealed class Coroutine
    {
        internal System.Collections.IEnumerator m_Routine;
        internal MonoBehaviour m_Owner;
        internal int m_ResumeFrame;
        internal float m_ResumeTime;
    }

    public class Transform : Component
    {
        [NonSerialized]
        internal Transform m_Parent;
        [NonSerialized]
        internal readonly List<Transform> m_Children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return m_Parent; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            // Only a direct child's name matches here; Unity also takes a slash-separated path of
            // descendants.
            return m_Children.Find(c => c.name == n);
        }

        public void SetAsFirstSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Insert(0, this);
            }
        }

        /// <summary>
        /// Local position, scale and angles stay as they are, whereas Unity's SetParent by default
        /// keeps the world values instead.
        /// </summary>
        public void SetParent(Transform p)
        {
            bool was = gameObject.activeInHierarchy;
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
            PlayerLoop.ActiveChanged(gameObject, was);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin;

        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
