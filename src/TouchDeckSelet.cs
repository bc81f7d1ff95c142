using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>A deck of the deck picker; turning its toggle on picks the deck, or tells that it is locked.</summary>
    public class TouchDeckSelet : MonoBehaviour
    {
        public Text Name;
        public Transform Lock;
        int m_DeckId;
        bool m_IsLock;

        void Awake()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(isOn =>
            {
                if (!isOn)
                {
                    return;
                }
                if (m_IsLock)
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetDeckTextShow", m_DeckId));
                }
                else
                {
                    Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletDeck", m_DeckId));
                }
            });
        }

        public void ShowDeck(int deckId, bool isLock)
        {
            m_DeckId = deckId;
            m_IsLock = isLock;
            Game.C_Localization.BulitText(Name, Game.C_CfgData.DataCfg_Decks[deckId].Name);
            Lock.gameObject.SetActive(isLock);
        }
    }
}
