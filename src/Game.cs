using UnityEngine;
using WELRINOR;

/// <summary>
/// The first scene's root object: loads the settings, the tables and the saves, makes the UI root and
/// keeps itself across scenes. The managers are the static classes nested in it.
/// </summary>
public partial class Game : MonoBehaviour
{
    /// <summary>The game mode that the hero picker reads; 0 unless set.</summary>
    public static int GameMod;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        C_MsgEvent.Ini();
        C_SetData.Ini();
        C_CfgData.Ini();
        C_Localization.Ini();
        C_PlayerData.Ini();
        C_RandSeed.Seed = (ulong)System.DateTime.Now.Ticks;
        C_Scene.SceneId = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
        C_Audio.Ini(gameObject);
        C_UI.Ini(transform);
    }
}
