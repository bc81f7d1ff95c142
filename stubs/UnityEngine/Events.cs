// Stand-in for the Unity engine: events (UnityEngine.Events) and the tap (UnityEngine.EventSystems).
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners are not serialized: a copied object starts with none.</summary>
    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> m_Calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Calls.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_Calls.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public static class ExecuteEvents
    {
        /// <summary>A tap on the object: every enabled component on it that handles clicks gets it, when the object is active.</summary>
        public static void PointerClick(GameObject target)
        {
            if (!target.activeInHierarchy)
            {
                return;
            }
            // The handlers are those enabled when the tap arrives: one that an earlier handler switches on doesn't get it.
            foreach (Component c in target.m_Components.FindAll(x => !(x is Behaviour b) || b.isActiveAndEnabled))
            {
                if (c is IPointerClickHandler handler)
                {
                    try
                    {
                        handler.OnPointerClick(new PointerEventData());
                    }
                    catch (System.Exception e)
                    {
                        PlayerLoop.LogException(e);
                    }
                }
            }
        }
    }
}
