// Test helpers: each test loads "MainGame" through the example's scene builders in its own data
// folder and drives it with the start's commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>
    /// The data folder chosen by the latest Load. It is also exported as UNITY_DATA_ROOT.
    /// </summary>
    public static string Folder;

    public static void Load(string folder = null)
    {
        // When no folder is given, each call gets a new GUID-named folder under the temp path, so
        // one test's saved data never reaches another.
        Folder = folder ?? Path.Combine(Path.GetTempPath(), "predator-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("UNITY_DATA_ROOT", Folder);
        // A fixed seed makes UnityEngine.Random draw the same sequence on every run, so random
        // picks in tests repeat.
        UnityEngine.Random.InitState(4);
        Scenes.Register();
        Application.LoadLevelAsync("MainGame");
        // The level is loaded asynchronously, and the engine is stepped twice before the test
        // touches the scene.
        Engine.Step();
        Engine.Step();
    }

    public static void Round()
    {
        Load();
        Do("click StartButton");
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Run(c);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public static string Printed(params string[] commands)
    {
        StringWriter output = new StringWriter();
        // Console.Out is restored in finally, so a command that throws still leaves the console as
        // it was.
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { Do(commands); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// These read each singleton on every access rather than caching it.
    /// </summary>
    public static GameSystem Game { get { return GameSystem.instance; } }
    public static GameData Data { get { return GameSystem.instance.GameDB; } }
    public static PlayerController Player { get { return PlayerController.instance; } }
    public static GameUiController Ui { get { return GameUiController.instance; } }

    public static T Find<T>(string name) where T : Component
    {
        // GameObject.Find returns null when no object has that name, so a wrong name ends in a
        // NullReferenceException.
        return GameObject.Find(name).GetComponent<T>();
    }

    public static bool Shown(Component c) { return c.gameObject.activeInHierarchy; }

    public static People Npc(string name) { return GameObject.Find(name).GetComponent<People>(); }
}
