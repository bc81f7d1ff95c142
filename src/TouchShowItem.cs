using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace WELRINOR
{
    /// <summary>A tap while enabled shows the texts of IdText, a line each, as a hint for two seconds.</summary>
    public class TouchShowItem : MonoBehaviour, IPointerClickHandler
    {
        public int[] IdText;

        public void OnPointerClick(PointerEventData eventData)
        {
            Transform hint = Instantiate(Resources.Load<GameObject>("UIPrefab/TextShow")).transform;
            hint.SetParent(transform);
            hint.localScale = Vector3.one;
            Text text = hint.GetComponent<Text>();
            for (int i = 0; i < IdText.Length; i++)
            {
                Game.C_Localization.BulitText(text, IdText[i], null, i == 0 ? "" : text.text + "\n");
            }
            Destroy(hint.gameObject, 2);
        }
    }
}
