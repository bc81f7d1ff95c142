using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>The run's deck, keyed by card uid.</summary>
    public class DeskData
    {
        public Dictionary<int, CardData> Dic_CardsDeskData = new Dictionary<int, CardData>();

        public void SaveCardsDeskData()
        {
            Game.C_PlayerData.Save("Desk", this);
        }

        public void DeleteDeskData()
        {
            Game.C_PlayerData.Delete("Desk");
            Dic_CardsDeskData = new Dictionary<int, CardData>();
        }
    }

    /// <summary>A card of the deck: its table id and the id of the card that blesses it (0 for none).</summary>
    public class CardData
    {
        public int CardCfgId;
        public int Bless;
    }
}
