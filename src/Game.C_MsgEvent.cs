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

        public static void SendMessage(Enum_EvenKey key, KeyValuesUpdate kv)
        {
            if (m_Dic_Listener.TryGetValue(key, out Action<KeyValuesUpdate> listeners))
            {
                listeners(kv);
            }
        }
    }
}
