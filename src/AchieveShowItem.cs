using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>The pop-up of a new achievement: its name for two seconds.</summary>
    public class AchieveShowItem : MonoBehaviour
    {
        public Text Name;

        public void C_ShowAchieveItem(int id)
        {
            Game.C_Localization.BulitText(Name, Game.C_CfgData.DataCfg_Achieve[id].Name);
            Destroy(gameObject, 2);
        }
    }
}
