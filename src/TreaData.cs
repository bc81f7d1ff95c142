using System.Collections.Generic;

namespace WELRINOR
{
    /// <summary>The run's treasures: treasure id to how many are held.</summary>
    public class TreaData
    {
        public Dictionary<int, int> Dic_TreasureDeskData = new Dictionary<int, int>();

        public void DeleteTreaData()
        {
            Game.C_PlayerData.Delete("Trea");
            Dic_TreasureDeskData = new Dictionary<int, int>();
        }
    }
}
