/*
 * Plays sounds and music through two AudioSources that Ini adds to the root. Ini must run before
 * any play call, since the sources are null until then.
 */
using UnityEngine;

public partial class Game
{
    /// <summary>Sounds and music, through two AudioSources on the root; clips come from Resources Audio/name.</summary>
    public static class C_Audio
    {
        static AudioSource m_Sound;
        static AudioSource m_Music;

        public static void Ini(GameObject root)
        {
            m_Sound = root.AddComponent<AudioSource>();
            m_Music = root.AddComponent<AudioSource>();
        }

        public static void PlaySound(string name)
        {
            // PlayOneShot lets several sounds overlap on the one source.
            m_Sound.PlayOneShot(Resources.Load<AudioClip>("Audio/" + name));
        }

        public static void PlayMusic(string name)
        {
            // Setting the clip and calling Play restarts the music, replacing whatever was
            // playing.
            m_Music.clip = Resources.Load<AudioClip>("Audio/" + name);
            m_Music.Play();
        }

        public static void PlayMazeMusic()
        {
            PlayMusic("Bgm_Maze");
        }
    }
}
