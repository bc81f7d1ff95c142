using System;
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>The base of every UI form: its type for the UI manager, set in Awake, and its buttons' handlers.</summary>
    public class BaseUIForm : MonoBehaviour
    {
        public UIType CurrentUIType = new UIType();

        /// <summary>Adds the handler to the onClick of the button with that name under the form.</summary>
        protected void RigisterButtonObjectEvent(string buttonName, Action<GameObject> handler)
        {
            GameObject button = UnityHelps.FindTheChild(gameObject, buttonName).gameObject;
            button.GetComponent<Button>().onClick.AddListener(() => handler(button));
        }

        /// <summary>A destroyed form's message listeners go with it.</summary>
        void OnDestroy()
        {
            Game.C_MsgEvent.RemoveMsgListener(this);
        }
    }

    public class UIType
    {
        public UIFormType UIForms_Type = UIFormType.Normal;
        public UIFormShowMode UIForms_ShowMode = UIFormShowMode.Normal;
        public UIFormLucenyType UIForm_LucencyType = UIFormLucenyType.Lucecy;
    }

    /// <summary>The UI root's node that a form is placed under.</summary>
    public enum UIFormType
    {
        Normal,
        Fixed,
    }

    public enum UIFormShowMode
    {
        Normal,
        HideOther,
    }

    public enum UIFormLucenyType
    {
        Lucecy,
    }

    public static class UnityHelps
    {
        /// <summary>The first object of that name under parent, depth first.</summary>
        public static Transform FindTheChild(GameObject parent, string childName)
        {
            foreach (Transform child in parent.GetComponentsInChildren<Transform>(true))
            {
                if (child.name == childName && child.gameObject != parent)
                {
                    return child;
                }
            }
            return null;
        }
    }
}
