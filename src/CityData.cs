using System.Collections.Generic;

namespace WELRINOR
{
    public class CityData
    {
        public MazeCityData mazeCityData = new MazeCityData();

        public void SaveCityData()
        {
            Game.C_PlayerData.Save("City", this);
        }

        public void DeleteCityData()
        {
            Game.C_PlayerData.Delete("City");
            mazeCityData = new MazeCityData();
        }
    }

    /// <summary>The islands of the city: the one the player is on and the ones whose maps are finished.</summary>
    public class MazeCityData
    {
        public int NowIsLand;
        public List<int> FinishIsLand = new List<int>();

        public void FinishCityIsLand(int mapId)
        {
            if (!FinishIsLand.Contains(mapId))
            {
                FinishIsLand.Add(mapId);
            }
        }

        public void InToCityIsLand(int id)
        {
            NowIsLand = id;
        }
    }
}
