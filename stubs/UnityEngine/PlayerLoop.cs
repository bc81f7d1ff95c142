// Stand-in for the Unity engine: the life cycle (Awake, OnEnable, Start, Update, OnDisable, OnDestroy), coroutines,
// tweens and deferred destroys, driven one frame at a time by the host or the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<(GameObject go, float due)> s_Destroys = new List<(GameObject, float)>();
        static readonly List<Action<float>> s_Tweens = new List<Action<float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static int s_Frame;

        /// <summary>One engine frame: Starts, Updates, coroutines, tweens, then the destroys that are due.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            s_Frame++;
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }
            // Only Start and Update are sent; Unity also calls FixedUpdate and LateUpdate, which
            // this loop never sends.
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.isActiveAndEnabled)
                {
                    Send(b, "Update");
                }
            }
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_ResumeFrame <= s_Frame && co.m_ResumeTime <= Time.time && s_Coroutines.Contains(co))
                {
                    Step(co);
                }
            }
            foreach (Action<float> tween in s_Tweens.ToArray())
            {
                tween(deltaTime);
            }
            foreach (var d in s_Destroys.ToArray())
            {
                if (d.due <= Time.time)
                {
                    s_Destroys.Remove(d);
                    DestroyNow(d.go);
                }
            }
        }

        internal static void Send(Behaviour b, string message)
        {
            Type type = b.GetType();
            if (!s_Messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                s_Messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void LogException(Exception e)
        {
            // Exceptions go to standard error, not to Unity's console log.
            Console.Error.WriteLine(e);
        }

        /// <summary>A new component on a scene object: registered, and woken when its object is active.</summary>
        internal static void Wake(Component c, bool active)
        {
            Register(c);
            if (active && c is Behaviour b)
            {
                SetActive(b, true);
            }
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (!go.m_IsAsset && !go.m_Destroyed && was != go.activeInHierarchy)
            {
                SetTreeActive(go, !was);
            }
        }

        internal static void SetTreeActive(GameObject go, bool active)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b)
                {
                    SetActive(b, active);
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.gameObject.m_Active)
                {
                    SetTreeActive(child.gameObject, active);
                }
            }
        }

        static void SetActive(Behaviour b, bool active)
        {
            if (active)
            {
                if (!b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Send(b, "Awake");
                }
                if (b.enabled)
                {
                    Send(b, "OnEnable");
                }
            }
            else
            {
                s_Coroutines.RemoveAll(co => co.m_Owner == b);
                if (b.enabled && b.m_Awoken)
                {
                    Send(b, "OnDisable");
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { m_Routine = routine, m_Owner = owner };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try
            {
                more = !co.m_Owner.gameObject.m_Destroyed && co.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                s_Coroutines.Remove(co);
                return;
            }
            co.m_ResumeFrame = s_Frame + 1;
            // Only WaitForSeconds delays beyond the next frame; any other yielded value, a nested
            // IEnumerator or Coroutine included, resumes next frame, whereas Unity waits for a
            // yielded Coroutine or IEnumerator to finish and honours its other yield instructions.
            co.m_ResumeTime = co.m_Routine.Current is WaitForSeconds w ? Time.time + w.m_Seconds : 0;
        }

        /// <summary>A tween that runs its step each frame with the frame's time until the step says it is done.</summary>
        internal static void AddTween(Func<float, bool> step)
        {
            Action<float> tween = null;
            tween = dt =>
            {
                if (step(dt))
                {
                    s_Tweens.Remove(tween);
                }
            };
            s_Tweens.Add(tween);
        }

        internal static void DestroyLater(GameObject go, float t)
        {
            s_Destroys.Add((go, Time.time + t));
        }

        static void DestroyNow(GameObject go)
        {
            if (go.m_Destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                SetTreeActive(go, false);
            }
            MarkDestroyed(go);
            go.transform.SetParent(null);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                if (c is Behaviour b && b.m_Awoken)
                {
                    Send(b, "OnDestroy");
                }
            }
            s_Objects.Remove(go);
            s_Behaviours.RemoveAll(b => b.gameObject == go);
            foreach (Transform child in go.transform.m_Children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }
}
