using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>A deck of the deck picker. A tap picks the deck, whose toggle turns on; a locked deck's toggle stays off and the tap tells that it is locked.</summary>
    public class TouchDeckSelet : MonoBehaviour, IPointerClickHandler
    {
        public Text Name;
        public Transform Lock;
        int m_DeckId;
        bool m_IsLock;

        public void ShowDeck(int deckId, bool isLock)
        {
            m_DeckId = deckId;
            m_IsLock = isLock;
            Game.C_Localization.BulitText(Name, Game.C_CfgData.DataCfg_Decks[deckId].Name);
            Lock.gameObject.SetActive(isLock);
            GetComponent<Toggle>().interactable = !isLock;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (m_IsLock)
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.UI, new KeyValuesUpdate("SetDeckTextShow", m_DeckId));
            }
            else
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.HeroStart, new KeyValuesUpdate("SeletDeck", m_DeckId));
            }
        }
    }
}
