// The start: it does the engine's part. It registers the game's scenes, loads the one named on the
// command line ("Logo" when none) and plays it from commands typed one a line (see README). After
// each command it prints the texts that changed, by object name; Debug.Log and scene loads print as they come.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static string scene = string.Empty;

    public static void Main(string[] args)
    {
        // A fixed seed: the same input plays the same run.
        UnityEngine.Random.InitState(4);
        Scenes.Register();
        Application.LoadLevel(args.Length > 0 ? string.Join(" ", args) : "Logo");
        Dictionary<Component, string> shown = new Dictionary<Component, string>();
        Run(1);
        Print(shown);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ');
            string rest = string.Join(" ", words.Skip(1));
            int frames;
            try
            {
                if (int.TryParse(words[0], out frames)) Run(frames);
                else if (words[0] == "axis") Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
                else if (words[0] == "press") { Input.Press(rest); Run(1); }
                else if (words[0] == "touch") Input.SetTouch(new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)));
                else if (words[0] == "untouch") Input.LiftTouch();
                else if (words[0] == "pad") Input.ConnectJoystick(rest);
                else if (words[0] == "click") Click(rest);
                else if (words[0] == "call" && words.Length > 3) GameObject.Find(words[1]).SendMessage(words[2], string.Join(" ", words.Skip(3)));
                else if (words[0] == "call") GameObject.Find(words[1]).SendMessage(words[2]);
                else Console.WriteLine("? " + line);
            }
            catch (Exception e) when (e is NullReferenceException || e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line);
            }
            Print(shown);
        }
    }

    static void Run(int frames)
    {
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            Engine.Frame();
            if (scene != Application.loadedLevelName) Console.WriteLine("== scene " + (scene = Application.loadedLevelName));
        }
    }

    // A mouse press and release on the object, through the scene's camera.
    public static void Click(string name)
    {
        Camera cam = UnityEngine.Object.FindObjectsOfType<Camera>()[0];
        Input.MouseDown(cam.WorldToScreenPoint(GameObject.Find(name).transform.position));
        Run(1);
        Input.MouseUp();
        Run(1);
    }

    static void Print(Dictionary<Component, string> shown)
    {
        foreach (Component c in UnityEngine.Object.FindObjectsOfType<Component>())
        {
            string text = c is TextMesh ? ((TextMesh)c).text : c is Text ? ((Text)c).text : c is GUIText ? ((GUIText)c).text : null;
            if (text == null || (shown.TryGetValue(c, out string old) ? old == text : text == string.Empty)) continue;
            shown[c] = text;
            Console.WriteLine(c.name + ": " + text.Replace("\n", " / "));
        }
        if (Application.quitRequested) Console.WriteLine("== quit");
    }
}
