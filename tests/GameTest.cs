/*
 * Base for the game's tests. Its constructor puts every shared static back to a known start: an
 * empty world and prefs, a 1920 by 1080 PC screen, a social platform with no account, console
 * output going into log so tests can read what was logged, and Random seeded with 1 so draws
 * repeat. It then registers the scenes, and its helpers advance time only in whole frames.
 */
using System;
using System.IO;
using System.Linq;
using PlayJamUnity;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

// The engine stand-in's world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty world, as the program does, and plays the example's scenes.
public abstract class GameTest
{
    protected readonly StringWriter log = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Screen.SetResolution(1920, 1080, false, 60);
        SystemInfo.deviceModel = "PC";
        Local.AccountOnDevice = false;
        Social.Active = new Local();
        PlayJamServices.events = new PlayJamEvents();
        Environment.SetEnvironmentVariable("PLAYJAM_LEADERBOARD", null);
        Console.SetOut(log);
        UnityEngine.Random.InitState(1);
        Scenes.Register();
    }

    protected static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Frames(2);
    }

    protected static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Frame();
    }

    /// <summary>
    /// Counts 50 frames a second, rounded up: 0.5 gives 25 frames and 4.5 gives 225.
    /// </summary>
    protected static void Seconds(float seconds) { Frames((int)Math.Ceiling(seconds * 50)); }
    protected static GameObject Find(string name) { return GameObject.Find(name); }
    protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
    protected static string Text(string name) { return Get<TextMesh>(name).text; }
    protected static int Count(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
}
