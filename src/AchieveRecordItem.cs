using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>An achievement of the records screen; a locked one shows its lock and gray texts.</summary>
    public class AchieveRecordItem : MonoBehaviour
    {
        public Text Name;
        public Text Des;
        public Transform Lock;

        public void C_ShowAchieveItem(int id, bool isShow)
        {
            Cfg_Achieve achieve = Game.C_CfgData.DataCfg_Achieve[id];
            Lock.gameObject.SetActive(!isShow);
            Game.C_Localization.BulitText(Name, achieve.Name);
            Game.C_Localization.BulitText(Des, achieve.Des);
            Name.color = isShow ? Color.white : Color.gray;
            Des.color = Name.color;
        }
    }
}
