// Stand-in for the Unity engine: scenes (UnityEngine.SceneManagement) and the tweens the project uses (DG.Tweening).
// Scenes are engine assets and are not written: loading one records it as the active scene.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;

        /// <summary>The objects at the top of the tree.</summary>
        public GameObject[] GetRootGameObjects()
        {
            return PlayerLoop.s_Objects.FindAll(go => go.transform.parent == null).ToArray();
        }
    }

    public static class SceneManager
    {
        static Scene s_Active;

        public static void LoadScene(int sceneBuildIndex)
        {
            s_Active.buildIndex = sceneBuildIndex;
        }

        public static Scene GetActiveScene()
        {
            return s_Active;
        }
    }
}

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        /// <summary>Moves anchoredPosition linearly to endValue over the frames of the duration.</summary>
        public static void DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = target.anchoredPosition;
            float elapsed = 0;
            PlayerLoop.AddTween(dt =>
            {
                elapsed += dt;
                float k = System.Math.Min(1, elapsed / duration);
                target.anchoredPosition = new Vector2(from.x + (endValue.x - from.x) * k, from.y + (endValue.y - from.y) * k);
                return k >= 1 || target.gameObject.m_Destroyed;
            });
        }
    }
}
