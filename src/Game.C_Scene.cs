/*
 * Loads scenes by build index and remembers the index last asked for.
 */
using UnityEngine.SceneManagement;

public partial class Game
{
    public static class C_Scene
    {
        /// <summary>The scene now loaded.</summary>
        public static int SceneId;

        public static void LoadScene(int id)
        {
            SceneId = id;
            SceneManager.LoadScene(id);
        }
    }
}
