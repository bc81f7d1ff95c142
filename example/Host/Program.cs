// The host: does the engine's part of starting and driving the game's scripts, and no more. It adds the
// Game root object as the first scene does, runs a frame, then runs commands from standard input or the
// file given as its argument, a line each, echoing each line. Commands:
//   show Form | close Form              open or close a UI form (Game.C_UI)
//   add Component                       a scene object with that behaviour, e.g. add BootstrapManager
//   send EvenKey Key [type value]       a message; type int, float, ulong, ints (1,2,3 as List<int>),
//                                       or a project class name with a JSON value
//   click path                          a frame, a tap on the object, then a frame
//   frames n [seconds]                  n frames, each lasting seconds (default 0.02)
//   tree [path]                         the objects with their texts, sprites and states
//   get path                            a static member (get Game.C_TempData.Battle.List_Player[1]) or a
//                                       component's member (get path:Component.member) as JSON
//   trace                               print every message sent from now on
//   # ...                               a comment
// A path is names separated by '/', each found anywhere under the one before; "(Clone)" may be left out;
// name[n] is the n-th object of that name (from 0, in the order tree prints them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WELRINOR;

static class Program
{
    static readonly Assembly s_Game = typeof(Game).Assembly;

    static void Main(string[] args)
    {
        new GameObject("Game").AddComponent<Game>();
        PlayerLoop.Frame(0.02f);
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "")
            {
                continue;
            }
            Console.WriteLine("> " + line);
            try
            {
                Run(line.Split(' ', 5, StringSplitOptions.RemoveEmptyEntries));
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
        // Lets answers of the rank server arrive before the host ends.
        Thread.Sleep(500);
    }

    static void Run(string[] word)
    {
        switch (word[0])
        {
            case "show":
                Game.C_UI.ShowUIForms(word[1]);
                break;
            case "close":
                Game.C_UI.CloseUIForms(word[1]);
                break;
            case "add":
                new GameObject(word[1]).AddComponent(s_Game.GetTypes().First(t => t.Name == word[1]));
                break;
            case "send":
                Enum_EvenKey key = Enum.Parse<Enum_EvenKey>(word[1]);
                Game.C_MsgEvent.SendMessage(key, new KeyValuesUpdate(word[2], word.Length > 4 ? Value(word[3], word[4]) : null));
                break;
            case "click":
                PlayerLoop.Frame(0.02f);
                ExecuteEvents.PointerClick(Find(word[1]));
                PlayerLoop.Frame(0.02f);
                break;
            case "frames":
                float seconds = word.Length > 2 ? float.Parse(word[2]) : 0.02f;
                for (int i = int.Parse(word[1]); i > 0; i--)
                {
                    PlayerLoop.Frame(seconds);
                }
                break;
            case "tree":
                foreach (GameObject go in word.Length > 1 ? new[] { Find(word[1]) } : SceneManager.GetActiveScene().GetRootGameObjects())
                {
                    Print(go, "");
                }
                break;
            case "get":
                Console.WriteLine(Json(Get(word[1])));
                break;
            case "trace":
                foreach (Enum_EvenKey k in Enum.GetValues<Enum_EvenKey>())
                {
                    Game.C_MsgEvent.AddMsgListener(k, p => Console.WriteLine("msg " + k + " " + p.Key + " " + JsonConvert.SerializeObject(p.Values, s_Settings)));
                }
                break;
            default:
                if (!word[0].StartsWith("#"))
                {
                    throw new ArgumentException("unknown command " + word[0]);
                }
                break;
        }
    }

    static object Value(string type, string text)
    {
        switch (type)
        {
            case "int":
                return int.Parse(text);
            case "float":
                return float.Parse(text);
            case "ulong":
                return ulong.Parse(text);
            case "ints":
                return text.Split(',').Select(int.Parse).ToList();
            default:
                return JsonConvert.DeserializeObject(text, s_Game.GetTypes().First(t => t.Name == type));
        }
    }

    static string Name(GameObject go)
    {
        return go.name.Replace("(Clone)", "");
    }

    static GameObject Find(string path)
    {
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string[] name = part.Split('[', ']');
            GameObject[] scope = found == null ? SceneManager.GetActiveScene().GetRootGameObjects() : new[] { found };
            found = scope.SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Select(t => t.gameObject)
                .Where(go => go != found && Name(go) == name[0]).ElementAtOrDefault(name.Length > 1 ? int.Parse(name[1]) : 0) ?? throw new ArgumentException("no object " + path);
        }
        return found;
    }

    static void Print(GameObject go, string indent)
    {
        string line = indent + Name(go) + (go.activeSelf ? "" : " [inactive]");
        foreach (Component c in go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go && !(c is Transform)))
        {
            line += "  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? "(disabled)" : "");
            switch (c)
            {
                case Text text:
                    line += " \"" + text.text.Replace("\n", "\\n") + "\"";
                    break;
                case Image image:
                    line += image.sprite != null ? " " + image.sprite.name : "";
                    break;
                case SpriteRenderer renderer:
                    line += " " + renderer.sprite?.name;
                    break;
                case Toggle toggle:
                    line += toggle.isOn ? " on" : " off";
                    break;
                case Slider slider:
                    line += " " + slider.value;
                    break;
                case Scrollbar bar:
                    line += " " + bar.value;
                    break;
            }
            line += c is Selectable s && !s.interactable ? " (not interactable)" : "";
        }
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Print(go.transform.GetChild(i).gameObject, indent + "  ");
        }
    }

    /// <summary>A static member path (Game.C_TempData.Battle), or object path:Component.member.</summary>
    static object Get(string path)
    {
        object value;
        Type type;
        string[] members;
        int colon = path.IndexOf(':');
        if (colon > 0)
        {
            members = path.Substring(colon + 1).Split('.');
            type = s_Game.GetTypes().Concat(typeof(GameObject).Assembly.GetTypes()).First(t => t.Name == members[0]);
            value = Find(path.Substring(0, colon)).GetComponent(type);
            members = members.Skip(1).ToArray();
        }
        else
        {
            string[] parts = path.Split('.');
            int k = Enumerable.Range(1, parts.Length).Last(n => s_Game.GetType(string.Join("+", parts.Take(n))) != null);
            type = s_Game.GetType(string.Join("+", parts.Take(k)));
            value = null;
            members = parts.Skip(k).ToArray();
        }
        foreach (string member in members)
        {
            string name = member.Split('[')[0];
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
            FieldInfo f = type.GetField(name, flags);
            value = f != null ? f.GetValue(value) : type.GetProperty(name, flags).GetValue(value);
            if (member.Contains('['))
            {
                string index = member.Split('[', ']')[1];
                value = value is IDictionary dic ? dic[JToken.Parse(index).ToObject(dic.GetType().GetGenericArguments()[0])] : ((IList)value)[int.Parse(index)];
            }
            type = value?.GetType();
        }
        return value;
    }

    static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings { Converters = { new ObjectName(), new StringEnumConverter() } };

    static string Json(object value)
    {
        if (value is Component c)
        {
            JObject fields = new JObject();
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                fields[f.Name] = JToken.Parse(JsonConvert.SerializeObject(f.GetValue(c), s_Settings));
            }
            return fields.ToString();
        }
        return JsonConvert.SerializeObject(value, Formatting.Indented, s_Settings);
    }

    /// <summary>Writes an engine object as its name.</summary>
    class ObjectName : JsonConverter
    {
        public override bool CanRead => false;

        public override bool CanConvert(Type objectType)
        {
            return typeof(UnityEngine.Object).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((UnityEngine.Object)value).name);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
