// Stand-in for the Unity engine: the UI components (UnityEngine.UI). Nothing is drawn; each keeps the state
// that the scripts set and read, and Button and Toggle answer a tap.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                GetComponent<RectTransform>().sizeDelta = sprite.m_Size;
            }
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        bool m_IsOn;
        ToggleGroup m_Group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    foreach (Toggle other in m_Group.m_Toggles.ToArray())
                    {
                        if (other != this && other.isActiveAndEnabled)
                        {
                            other.isOn = false;
                        }
                    }
                }
                onValueChanged.Invoke(value);
            }
        }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                m_Group?.m_Toggles.Remove(this);
                m_Group = value;
                m_Group?.m_Toggles.Add(this);
            }
        }

        /// <summary>A tap turns it on, or flips it when it has no group (a group keeps one toggle on).</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable)
            {
                isOn = m_Group != null || !m_IsOn;
            }
        }
    }

    /// <summary>Turning one of its active, enabled toggles on turns the others off.</summary>
    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> m_Toggles = new List<Toggle>();
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Scrollbar : Selectable
    {
        public float value;
    }

    public class ScrollRect : MonoBehaviour
    {
    }
}
