// Stand-in for the engine (UnityEngine): the frame loop, coroutines, time, scenes and the application.
// The host (the example, the tests) registers scenes, loads one and calls Engine.Frame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitFor;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float time { get { return (float)Engine.now; } }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        // Recorded for the host to read.
        public static bool quitRequested;
        public static string openedURL;

        public static int loadedLevel { get { return SceneManager.loaded; } }
        public static string loadedLevelName { get { return SceneManager.Name(SceneManager.loaded); } }
        public static int levelCount { get { return SceneManager.Count; } }

        public static void LoadLevel(int index) { SceneManager.pending = index; }
        public static void LoadLevel(string name)
        {
            int index = SceneManager.Index(name);
            if (index < 0) Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            else LoadLevel(index);
        }

        public static void Quit() { quitRequested = true; }
        public static void OpenURL(string url) { openedURL = url; Debug.Log("OpenURL " + url); }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object target, double at)> destroyAt = new List<(Object, double)>();
        internal static double now;
        internal static int frameCount, loading;
        internal static readonly object[] none = new object[0];
        static float fixedTime;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        // One frame: Start where due, the fixed steps with physics, Update, coroutines, LateUpdate,
        // end-of-frame coroutines, then destruction and a scene load asked for.
        public static void Frame()
        {
            frameCount++;
            // Every frame lasts 0.02 seconds times timeScale, whatever real time passes. Unity
            // measures each frame's elapsed time.
            float delta = Time.deltaTime = 0.02f * Time.timeScale;
            now += delta;
            Each(null);
            for (fixedTime += delta; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Each("FixedUpdate");
                Physics2D.Step();
            }
            Time.deltaTime = delta;
            Each("Update");
            RunCoroutines(false);
            Each("LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroyAt.Where(d => d.at <= now + 1e-6).ToArray())
            {
                destroyAt.Remove(d);
                Remove(d.target);
            }
            Input.EndFrame();
            if (SceneManager.pending >= 0) SceneManager.Load();
        }

        // For tests: an empty world, as when the program starts.
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) Remove(g);
            destroyAt.Clear();
            now = fixedTime = 0;
            Time.timeScale = 1f;
            SceneManager.loaded = SceneManager.pending = -1;
            Application.quitRequested = false;
            Input.Reset();
        }

        static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        // Start runs at the start of a frame; a script that wakes during a frame starts on the next.
        // A pass takes the scripts running as it begins: one switched on during it waits for the next frame.
        static void Each(string method)
        {
            foreach (MonoBehaviour b in behaviours.Where(Runs).ToArray())
            {
                if (!Runs(b) || b.started != (method != null)) continue;
                b.started = true;
                Call(b, method ?? "Start", none, 0);
            }
        }

        internal static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
            return methods[(type, name, argc)] = found;
        }

        // Calls a script's method by name, as the engine does; a failing script is logged and the frame goes on.
        internal static bool Call(MonoBehaviour b, string name, object[] args, int argc)
        {
            MethodInfo m = Find(b.GetType(), name, argc);
            if (m == null) return false;
            try { m.Invoke(b, argc == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
            return true;
        }

        internal static void Enable(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake", none, 0);
            }
            if (b.enabled) Call(b, "OnEnable", none, 0);
        }

        // Awake and OnEnable as an object becomes active, OnDisable and the end of its coroutines as it goes inactive.
        internal static void Activation(GameObject g, bool active)
        {
            if (loading > 0) return;
            foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active) Enable(b);
                else
                {
                    if (b.enabled) Call(b, "OnDisable", none, 0);
                    StopCoroutines(b);
                }
            }
            foreach (Transform child in g.transform)
                if (child.gameObject.activeSelf) Activation(child.gameObject, active);
        }

        static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)b).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        // The engine's serializer leaves no public string or list of a script null.
        internal static void Serialize(MonoBehaviour b)
        {
            // Only public fields are filled here, and public arrays stay null. Unity's serializer
            // gives them empty arrays.
            foreach (FieldInfo f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(b) == null && (f.FieldType == typeof(string) || f.FieldType.IsGenericType))
                    f.SetValue(b, f.FieldType == typeof(string) ? string.Empty : Activator.CreateInstance(f.FieldType));
        }

        internal static void Resume(Coroutine c)
        {
            try
            {
                if (c.routine.MoveNext())
                {
                    c.waitFor = c.routine.Current;
                    c.frame = frameCount;
                    WaitForSeconds wait = c.waitFor as WaitForSeconds;
                    if (wait != null) c.resumeAt = now + wait.seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogError(e); }
            c.done = true;
            coroutines.Remove(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) StopCoroutines(c.owner);
                else if (endOfFrame ? c.waitFor is WaitForEndOfFrame : Due(c)) Resume(c);
            }
        }

        static bool Due(Coroutine c)
        {
            if (c.waitFor is WaitForEndOfFrame) return false;
            Coroutine inner = c.waitFor as Coroutine;
            if (inner != null) return inner.done;
            return c.frame < frameCount && (!(c.waitFor is WaitForSeconds) || now >= c.resumeAt - 1e-6);
        }

        // Instantiate: the object with its children and its scripts' public fields, references into
        // the original pointing into the copy. The copy is placed at the root and runs.
        internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            loading++;
            GameObject copy = Clone(original, null, map);
            // Only public fields are copied; private fields marked SerializeField are not. Map
            // returns other class values as they are, so a serializable class instance is shared
            // with the original. Unity's Instantiate copies both.
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                        f.SetValue(pair.Value, Map(f.GetValue(pair.Key), map));
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            loading--;
            if (copy.activeInHierarchy) Activation(copy, true);
            return copy;
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            Transform from = source.transform;
            GameObject g = new GameObject(source.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            g.tag = source.tag;
            g.layer = source.layer;
            g.SetActive(source.activeSelf);
            g.transform.SetParent(parent);
            g.transform.localPosition = from.localPosition;
            g.transform.localRotation = from.localRotation;
            g.transform.localScale = from.localScale;
            map[source] = g;
            map[from] = g.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = g.AddComponent(c.GetType());
            foreach (Transform child in from)
                Clone(child.gameObject, g.transform, map);
            return g;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Map(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            return value;
        }

        // The object, its components and its children are gone at once.
        internal static void Remove(Object target)
        {
            Component component = target as Component;
            if (component != null)
            {
                component.gameObject.components.Remove(component);
                Gone(component);
                return;
            }
            GameObject g = (GameObject)target;
            if (g.destroyed) return;
            if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
            Erase(g);
        }

        static void Erase(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components) Gone(c);
            foreach (Transform child in g.transform) Erase(child.gameObject);
        }

        // A script that has woken gets OnDestroy as it goes.
        static void Gone(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour b)) return;
            behaviours.Remove(b);
            StopCoroutines(b);
            // OnDisable is not sent first here. Unity calls OnDisable before OnDestroy on an
            // enabled script of an active object.
            if (b.awoken) Call(b, "OnDestroy", none, 0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // The scenes in build order, each built in code by the host as the engine would load it.
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int loaded = -1, pending = -1;

        public static void AddToBuild(string name, Action build)
        {
            if (Index(name) < 0) scenes.Add((name, build));
        }

        internal static int Count { get { return scenes.Count; } }
        internal static int Index(string name) { return scenes.FindIndex(s => s.name == name); }
        internal static string Name(int index) { return index < 0 ? string.Empty : scenes[index].name; }

        // Every object not kept by DontDestroyOnLoad goes; the new scene's objects wake once all are built.
        internal static void Load()
        {
            foreach (GameObject g in Engine.objects.Where(g => !g.keep && g.transform.parent == null).ToArray())
                Engine.Remove(g);
            loaded = pending;
            pending = -1;
            int first = Engine.objects.Count;
            Engine.loading++;
            scenes[loaded].build();
            Engine.loading--;
            foreach (GameObject g in Engine.objects.Skip(first).ToArray())
                if (g.transform.parent == null && g.activeSelf) Engine.Activation(g, true);
        }
    }
}
