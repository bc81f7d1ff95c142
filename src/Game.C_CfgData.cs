/*
 * Loads each data table once into a static dictionary keyed by row Id. Ini calls the generic Load
 * for each row class, and Load finds the JSON resource by that class's name, so a class and its
 * file must share a name. Ini must run before any DataCfg_ lookup, as all the dictionaries are
 * null until then.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WELRINOR;

public partial class Game
{
    /// <summary>The data tables, read from Resources/Config/Cfg_X.json (an array of rows) and keyed by Id.</summary>
    public static class C_CfgData
    {
        public static Dictionary<int, Cfg_Card> DataCfg_Card;
        public static Dictionary<int, Cfg_Setting> DataCfg_Setting;
        public static Dictionary<int, Cfg_Level> DataCfg_Level;
        public static Dictionary<int, Cfg_MazeMap> DataCfg_MazeMap;
        public static Dictionary<int, Cfg_Pets> DataCfg_Pets;
        public static Dictionary<int, Cfg_Treasure> DataCfg_Treasure;
        public static Dictionary<int, Cfg_Teams> DataCfg_Teams;
        public static Dictionary<int, Cfg_MazeArea> DataCfg_MazeArea;
        public static Dictionary<int, Cfg_MazeEven> DataCfg_MazeEven;
        public static Dictionary<int, Cfg_EvenSelet> DataCfg_EvenSelet;
        public static Dictionary<int, Cfg_Hero> DataCfg_Hero;
        public static Dictionary<int, Cfg_Achieve> DataCfg_Achieve;
        public static Dictionary<int, Cfg_Decks> DataCfg_Decks;

        /// <summary>
        /// Load reads nothing but its own resource, so the order of these loads does not matter.
        /// </summary>
        public static void Ini()
        {
            DataCfg_Card = Load<Cfg_Card>();
            DataCfg_Setting = Load<Cfg_Setting>();
            DataCfg_Level = Load<Cfg_Level>();
            DataCfg_MazeMap = Load<Cfg_MazeMap>();
            DataCfg_Pets = Load<Cfg_Pets>();
            DataCfg_Treasure = Load<Cfg_Treasure>();
            DataCfg_Teams = Load<Cfg_Teams>();
            DataCfg_MazeArea = Load<Cfg_MazeArea>();
            DataCfg_MazeEven = Load<Cfg_MazeEven>();
            DataCfg_EvenSelet = Load<Cfg_EvenSelet>();
            DataCfg_Hero = Load<Cfg_Hero>();
            DataCfg_Achieve = Load<Cfg_Achieve>();
            DataCfg_Decks = Load<Cfg_Decks>();
        }

        internal static Dictionary<int, T> Load<T>()
        {
            Dictionary<int, T> dic = new Dictionary<int, T>();
            // Each array element must be an object; ToObject fills the row class's public fields
            // from the properties of the same name.
            foreach (JObject row in JArray.Parse(Resources.Load<TextAsset>("Config/" + typeof(T).Name).text))
            {
                // Each row needs an Id. Dictionary.Add throws on a repeated Id, so a single
                // duplicate makes Ini throw.
                dic.Add((int)row["Id"], row.ToObject<T>());
            }
            return dic;
        }
    }
}
