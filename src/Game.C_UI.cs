/*
 * Keeps one instance per form name, made on first show and reused afterwards. It tracks which
 * forms a HideOther form hid, so closing that form restores them. Ini must run first: it builds
 * the root with one child node per UIFormType name, and forms are parented under those nodes.
 */
using System.Collections.Generic;
using UnityEngine;
using WELRINOR;

public partial class Game
{
    /// <summary>
    /// Opens and closes the UI forms. A form is loaded once from Resources UIForms/name and placed under the
    /// UI root's node for its UIForms_Type; a HideOther form hides the other shown forms until it is closed.
    /// </summary>
    public static class C_UI
    {
        static Transform m_UIRoot;
        static Dictionary<string, BaseUIForm> m_Dic_AllForms;
        static Dictionary<string, List<BaseUIForm>> m_Dic_Hidden;

        public static void Ini(Transform root)
        {
            m_UIRoot = new GameObject("UIRoot").transform;
            m_UIRoot.SetParent(root);
            foreach (string node in System.Enum.GetNames(typeof(UIFormType)))
            {
                new GameObject(node).transform.SetParent(m_UIRoot);
            }
            m_Dic_AllForms = new Dictionary<string, BaseUIForm>();
            m_Dic_Hidden = new Dictionary<string, List<BaseUIForm>>();
        }

        public static void ShowUIForms(string name)
        {
            // shown records whether the form was already active before this call, so reshowing an
            // open HideOther form neither hides others again nor overwrites its hidden list.
            bool shown = m_Dic_AllForms.TryGetValue(name, out BaseUIForm form) && form.gameObject.activeSelf;
            // form is still null when the name is not cached yet, because TryGetValue leaves it at
            // its default.
            if (form == null)
            {
                GameObject prefab = Resources.Load<GameObject>("UIForms/" + name);
                if (prefab == null)
                {
                    Debug.LogWarning("No UI form " + name);
                    return;
                }
                form = Object.Instantiate(prefab).GetComponent<BaseUIForm>();
                // The node is looked up by the form's own type name, matching the children Ini
                // created.
                form.transform.SetParent(m_UIRoot.Find(form.CurrentUIType.UIForms_Type.ToString()));
                m_Dic_AllForms.Add(name, form);
            }
            if (form.CurrentUIType.UIForms_ShowMode == UIFormShowMode.HideOther && !shown)
            {
                // Only forms active at this moment are hidden and remembered; e.g. with A and B
                // shown, showing HideOther form C hides both and stores [A, B] under C's name.
                List<BaseUIForm> hidden = new List<BaseUIForm>();
                foreach (BaseUIForm other in m_Dic_AllForms.Values)
                {
                    if (other != form && other.gameObject.activeSelf)
                    {
                        other.gameObject.SetActive(false);
                        hidden.Add(other);
                    }
                }
                m_Dic_Hidden[name] = hidden;
            }
            form.gameObject.SetActive(true);
        }

        public static void CloseUIForms(string name)
        {
            if (!m_Dic_AllForms.TryGetValue(name, out BaseUIForm form) || !form.gameObject.activeSelf)
            {
                return;
            }
            form.gameObject.SetActive(false);
            // Restores exactly the forms this form hid; a form with no stored list restores
            // nothing.
            if (m_Dic_Hidden.Remove(name, out List<BaseUIForm> hidden))
            {
                foreach (BaseUIForm other in hidden)
                {
                    other.gameObject.SetActive(true);
                }
            }
        }
    }
}
