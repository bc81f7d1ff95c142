/*
 * Fills one row of the records screen from a saved run record, turning ids into localized text
 * through the config tables.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>A run of the records screen: hero, map and layer, result, score and date.</summary>
    public class LogsRecordItem : MonoBehaviour
    {
        public Text Hero;
        public Text Map;
        public Text Result;
        public Text Score;
        public Text Date;
        public Transform Lock;

        public void C_ShowLogsItem(LogRecordData data, bool isShow)
        {
            // The lock shows when the row is not to be shown, yet the texts are filled either way.
            Lock.gameObject.SetActive(!isShow);
            Game.C_Localization.BulitText(Hero, Game.C_CfgData.DataCfg_Hero[data.HeroId].Des);
            // The layer number goes before the map name, e.g. layer 3 gives "3 " followed by the
            // name.
            Game.C_Localization.BulitText(Map, Game.C_CfgData.DataCfg_Level[data.MapId].Name, null, data.Layer + " ");
            Game.C_Localization.BulitText(Result, data.Win ? 151 : 152);
            Score.text = data.Score.ToString();
            Date.text = data.Date;
        }
    }
}
