using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>A team of the monster book; one not met yet shows its lock and no name.</summary>
    public class MonsterRecordItem : MonoBehaviour
    {
        public Text Name;
        public Transform Lock;

        public void C_ShowMonsterItem(int teamId, bool isShow)
        {
            Lock.gameObject.SetActive(!isShow);
            Game.C_Localization.BulitText(Name, isShow ? Game.C_CfgData.DataCfg_Teams[teamId].Name : 150);
        }
    }
}
