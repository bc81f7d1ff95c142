using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using WELRINOR;

public partial class Game
{
    /// <summary>The player's settings, read from SetData.json in the persistent folder when it is there.</summary>
    public static class C_SetData
    {
        public static string PLayerName;
        public static int Nation;
        public static Enum_Language Language;
        /// <summary>The rank server's address: this machine's rank server stand-in unless the settings name another.</summary>
        public static string RankUrl;

        public static void Ini()
        {
            string path = Path.Combine(Application.persistentDataPath, "SetData.json");
            JObject data = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
            PLayerName = (string)data["PLayerName"] ?? "";
            Nation = (int?)data["Nation"] ?? 0;
            Language = data["Language"]?.ToObject<Enum_Language>() ?? Enum_Language.zh;
            RankUrl = (string)data["RankUrl"] ?? "http://127.0.0.1:18080/";
        }
    }
}
