using UnityEngine;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>Moves its object down by Distance over a scroll bar's length; while enabled it follows the bar.</summary>
    public class ScrollMove : MonoBehaviour
    {
        public Scrollbar Bar;
        public float Distance;

        public void Move(float value)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -Distance * value);
        }

        void Update()
        {
            Move(Bar.value);
        }
    }
}
