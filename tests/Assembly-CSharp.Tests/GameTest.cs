using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using WELRINOR;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as it joins itself: the saves of example/save in a fresh temporary folder, the Game root
/// added, then forms, messages, taps and frames through the engine stand-in. Each test ends with every
/// object destroyed.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string SaveDir = Directory.CreateTempSubdirectory().FullName;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveDir);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "save")))
        {
            File.Copy(file, Path.Combine(SaveDir, Path.GetFileName(file)));
        }
        Game.GameMod = 0;
        Game.C_Scene.LoadScene(0);
    }

    /// <summary>Adds the Game root, which loads the tables, the settings and the saves, and runs a frame.</summary>
    protected void Boot()
    {
        new GameObject("Game").AddComponent<Game>();
        Frames(1);
    }

    protected static void Frames(int n, float seconds = 0.02f)
    {
        for (int i = 0; i < n; i++)
        {
            PlayerLoop.Frame(seconds);
        }
    }

    protected static void Send(Enum_EvenKey key, string name, object value)
    {
        Game.C_MsgEvent.SendMessage(key, new KeyValuesUpdate(name, value));
    }

    /// <summary>Opens a form and returns it, after a frame.</summary>
    protected static T Show<T>() where T : BaseUIForm
    {
        Game.C_UI.ShowUIForms(typeof(T).Name);
        Frames(1);
        return Find(typeof(T).Name + "(Clone)").GetComponent<T>();
    }

    /// <summary>The first object of that name in the scene, inactive ones too.</summary>
    protected static GameObject Find(string name)
    {
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == name)
                {
                    return t.gameObject;
                }
            }
        }
        return null;
    }

    /// <summary>A tap on the object, then a frame.</summary>
    protected static void Click(string name)
    {
        ExecuteEvents.PointerClick(Find(name));
        Frames(1);
    }

    public void Dispose()
    {
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            UnityEngine.Object.Destroy(root);
        }
        Frames(1);
        Directory.Delete(SaveDir, true);
    }
}
