/*
 * Loops a scale pulse on x and y between 0.9 and 1.1.
 */
using UnityEngine;

namespace WELRINOR
{
    /// <summary>While enabled, pulses its object's scale by a tenth.</summary>
    public class TweenScale : MonoBehaviour
    {
        float m_Time;

        void Update()
        {
            m_Time += Time.deltaTime;
            // Sin(t*6) repeats every 2π/6, about 1.05 seconds.
            float scale = 1 + 0.1f * Mathf.Sin(m_Time * 6);
            transform.localScale = new Vector3(scale, scale, 1);
        }

        void OnDisable()
        {
            // Resetting time and scale makes the next enable start from normal size.
            m_Time = 0;
            transform.localScale = Vector3.one;
        }
    }
}
