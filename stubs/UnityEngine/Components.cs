// Stand-in for the engine (UnityEngine): components that hold what the scripts set (nothing is drawn or
// heard), the camera, the screen, PlayerPrefs, Resources and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Color color = Color.white;
        public Vector4 GetVector(string property) { return vectors.TryGetValue(property, out Vector4 v) ? v : new Vector4(); }
        public void SetVector(string property, Vector4 value) { vectors[property] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class TextMesh : Component
    {
        public string text = string.Empty;
    }

    public class GUIText : Behaviour
    {
        public string text = string.Empty;
        public Material material = new Material();
    }

    // Parameters are kept for the host to read; a trigger reads as a bool that is set.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public void SetBool(string name, bool value) { parameters[name] = value ? 1 : 0; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        /// <summary>
        /// The trigger stays set here until it is changed. In Unity, a transition that uses a
        /// trigger resets it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = 1; }
        public bool GetBool(string name) { return GetFloat(name) != 0; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out float v) ? v : 0; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1, volume = 1;
        public bool loop, isPlaying;
        /// <summary>
        /// Only sets the flag, which then stays true: nothing plays, and it never clears when the
        /// clip ends, unlike Unity.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    // Orthographic: a screen point maps onto the camera's view of orthographicSize half-height.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        Vector3 HalfView { get { return new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize, 1); } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 half = HalfView;
            // Offsets along world x and y from the camera's position, ignoring its rotation and
            // near clip plane. Unity's orthographic ray starts on the near plane, along the
            // camera's own axes.
            Vector3 offset = new Vector3((position.x / Screen.width * 2 - 1) * half.x, (position.y / Screen.height * 2 - 1) * half.y);
            return new Ray(transform.position + offset, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 half = HalfView, d = position - transform.position;
            return new Vector3((d.x / half.x + 1) / 2 * Screen.width, (d.y / half.y + 1) / 2 * Screen.height, d.z);
        }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel = "PC";
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) { return values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { return values.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    // Reads the Resources folder copied beside the game: each file is an asset named by its file name.
    public static class Resources
    {
        static readonly Dictionary<string, Object[]> loaded = new Dictionary<string, Object[]>();

        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string key = typeof(T).Name + ":" + path;
            if (!loaded.ContainsKey(key))
                loaded[key] = !Directory.Exists(folder) ? new Object[0] : Directory.GetFiles(folder).OrderBy(f => f)
                    .Select(f => new T { name = Path.GetFileNameWithoutExtension(f) }).ToArray<Object>();
            return loaded[key].Cast<T>().ToArray();
        }

        public static T Load<T>(string path) where T : Object, new()
        {
            string name = Path.GetFileName(path);
            return LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(a => a.name == name);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
