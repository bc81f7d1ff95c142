using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>A card shown in the UI: its name, cost and icon, and a pet's level.</summary>
    public class CardItem : MonoBehaviour
    {
        public Text Name;
        public Image CardImgae;
        public Text Cost;
        public Text Level;

        public void C_ShowCardItem(CardData cardData)
        {
            Cfg_Card card = Game.C_CfgData.DataCfg_Card[cardData.CardCfgId];
            Game.C_Localization.BulitText(Name, card.Name);
            Cost.text = card.Cost.ToString();
            CardImgae.sprite = Resources.Load<GameObject>("IconSprite/Card_" + card.Icon).GetComponent<SpriteRenderer>().sprite;
            Level.gameObject.SetActive(false);
        }

        /// <summary>The pet's card, with the pet's level.</summary>
        public void C_ShowPetItem(int petId, int level)
        {
            C_ShowCardItem(new CardData { CardCfgId = Game.C_CfgData.DataCfg_Pets[petId].ShowCard });
            Level.gameObject.SetActive(true);
            Level.text = level.ToString();
        }
    }
}
