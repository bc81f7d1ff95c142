using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>A room of the maze map; a tap on it sends MazeEven "IntoArea" with its tile.</summary>
    public class UIMazeAreaItem : MonoBehaviour
    {
        public Image BG;
        public Image Item;
        public Text Name;
        public Transform finish;
        public MazeTile areaItemMzaeTile;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(() =>
            {
                Game.C_MsgEvent.SendMessage(Enum_EvenKey.MazeEven, new KeyValuesUpdate("IntoArea", areaItemMzaeTile));
            });
        }
    }
}
