using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WELRINOR;

public partial class Game
{
    /// <summary>Writes the texts of the text table, in the language of C_SetData, into Text components. Id 0 is no text.</summary>
    public static class C_Localization
    {
        static Dictionary<int, Cfg_Language> m_Dic_Text;

        /// <summary>Reads the text table, Resources/Config/Cfg_Language.json.</summary>
        public static void Ini()
        {
            m_Dic_Text = C_CfgData.Load<Cfg_Language>();
        }

        static string GetText(int id)
        {
            if (id == 0 || !m_Dic_Text.TryGetValue(id, out Cfg_Language row))
            {
                return "";
            }
            switch (C_SetData.Language)
            {
                case Enum_Language.zh:
                    return row.zh;
                case Enum_Language.tw:
                    return row.tw;
                default:
                    return row.en;
            }
        }

        /// <summary>Sets str + text(id2) + text(id); values = {mark, value} puts value in place of mark in text(id).</summary>
        public static void BulitText(Text text, int id, string[] values = null, string str = "", int id2 = 0)
        {
            string main = GetText(id);
            if (values != null)
            {
                main = main.Replace(values[0], values[1]);
            }
            text.text = str + GetText(id2) + main;
        }

        /// <summary>Sets text(id) with its "#" replaced by text(id2).</summary>
        public static void BulitTexts(Text text, int id, int id2)
        {
            text.text = GetText(id).Replace("#", GetText(id2));
        }

        /// <summary>Every Text under root, inactive ones too, whose text is a number gets that text id's text.</summary>
        public static void AllBulitText(GameObject root, string[] values = null)
        {
            foreach (Text text in root.GetComponentsInChildren<Text>(true))
            {
                if (int.TryParse(text.text, out int id))
                {
                    BulitText(text, id, values);
                }
            }
        }
    }
}
