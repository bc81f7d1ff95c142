/*
 * Loads the seven save objects at start-up, each from its own JSON file in Unity's persistent data
 * folder. It also gives the save classes one shared way to write or delete their file by name. Ini
 * must run before any field is read, and a missing file gives a fresh default object.
 */
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using WELRINOR;

public partial class Game
{
    /// <summary>The player's saves, each read from and written to Name.json in the persistent folder.</summary>
    public static class C_PlayerData
    {
        public static DeskData Desk;
        public static MazeData Maze;
        public static HeroData Hero;
        public static PlayData Play;
        public static LogsData Logs;
        public static CityData City;
        public static TreaData Trea;

        public static void Ini()
        {
            Desk = Load<DeskData>("Desk");
            Maze = Load<MazeData>("Maze");
            Hero = Load<HeroData>("Hero");
            Play = Load<PlayData>("Play");
            Logs = Load<LogsData>("Logs");
            City = Load<CityData>("City");
            Trea = Load<TreaData>("Trea");
        }

        static string FilePath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name + ".json");
        }

        static T Load<T>(string name) where T : new()
        {
            string path = FilePath(name);
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : new T();
        }

        internal static void Save(string name, object data)
        {
            // Overwrites the whole file with indented JSON; the name must match the one Ini loads,
            // e.g. "Hero" writes Hero.json.
            File.WriteAllText(FilePath(name), JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        internal static void Delete(string name)
        {
            // Deleting a file that is not there raises no error.
            File.Delete(FilePath(name));
        }
    }
}
