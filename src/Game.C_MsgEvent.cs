using System;
using System.Collections.Generic;
using WELRINOR;

public partial class Game
{
    /// <summary>Messages between the parts of the game: each key's listeners are called in the order they were added.</summary>
    public static class C_MsgEvent
    {
        static Dictionary<Enum_EvenKey, Action<KeyValuesUpdate>> m_Dic_Listener;

        public static void Ini()
        {
            m_Dic_Listener = new Dictionary<Enum_EvenKey, Action<KeyValuesUpdate>>();
        }

        public static void AddMsgListener(Enum_EvenKey key, Action<KeyValuesUpdate> listener)
        {
            m_Dic_Listener.TryGetValue(key, out Action<KeyValuesUpdate> listeners);
            m_Dic_Listener[key] = listeners + listener;
        }

        /// <summary>Removes every listener that is owner's method or lambda, when owner is destroyed.</summary>
        public static void RemoveMsgListener(object owner)
        {
            foreach (Enum_EvenKey key in new List<Enum_EvenKey>(m_Dic_Listener.Keys))
            {
                foreach (Action<KeyValuesUpdate> listener in m_Dic_Listener[key].GetInvocationList())
                {
                    if (listener.Target == owner)
                    {
                        m_Dic_Listener[key] -= listener;
                    }
                }
                if (m_Dic_Listener[key] == null)
                {
                    m_Dic_Listener.Remove(key);
                }
            }
        }

        public static void SendMessage(Enum_EvenKey key, KeyValuesUpdate kv)
        {
            if (m_Dic_Listener.TryGetValue(key, out Action<KeyValuesUpdate> listeners))
            {
                listeners(kv);
            }
        }
    }
}
