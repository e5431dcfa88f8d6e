// Plays the example as a player does: a prefs file, a first scene and typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
    readonly StringWriter output = new StringWriter();
    public readonly Host Host;

    /// <summary>Starts the game in a scene with these saved preferences ("Key=1", "Key=0.5f").</summary>
    public Game(string scene, params string[] prefs)
    {
        var file = Path.Combine(Path.GetTempPath(), "ships-test-prefs.txt");
        File.WriteAllLines(file, prefs.Select(p =>
        {
            var kv = p.Split('=');
            return (kv[1].EndsWith("f") ? "f\t" : "i\t") + kv[0] + "\t" + kv[1].TrimEnd('f');
        }));
        Host = new Host(output, file, scene);
    }

    /// <summary>Types the commands and returns what they printed.</summary>
    public string Play(params string[] commands)
    {
        var start = output.ToString().Length;
        foreach (var c in commands) Host.Execute(c);
        return output.ToString().Substring(start);
    }

    public string Scene => Engine.LoadedLevel;
    public int Int(string key) => PlayerPrefs.GetInt(key);
    public float Float(string key) => PlayerPrefs.GetFloat(key);
    public static GameObject Find(string name) => GameObject.Find(name);
    public static T Get<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
    public static Transform Player =>
        GameObject.FindWithTag("SceneStatus").GetComponent<Ships_SceneStatus>().playerShip;
    public static Wars_ShipStatus Status => Player.GetComponent<Wars_ShipStatus>();
    public static bool Shown(string name) => Find(name) != null && Find(name).GetComponent<GUIElement>().enabled;
}
