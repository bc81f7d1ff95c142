using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>A treasure shown in the UI: its icon and name, and two numbers shown when above 0.</summary>
    public class TreaShowItem : MonoBehaviour
    {
        public Image Icon;
        public Text Name;
        public Text Val_1;
        public Text Val_2;

        public void C_ShowTreaItem(int id, int val1, int val2)
        {
            Cfg_Treasure treasure = Game.C_CfgData.DataCfg_Treasure[id];
            Game.C_Localization.BulitText(Name, treasure.Name);
            Icon.sprite = Resources.Load<GameObject>("IconSprite/Treasure_" + treasure.Icon).GetComponent<SpriteRenderer>().sprite;
            Val_1.gameObject.SetActive(val1 > 0);
            Val_1.text = val1.ToString();
            Val_2.gameObject.SetActive(val2 > 0);
            Val_2.text = val2.ToString();
        }
    }
}
