// Stand-in for the engine (UnityEngine): input as the host sets it. A "down" or "up" lasts one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Escape }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> downs = new HashSet<string>();
        static string[] joysticks = new string[0];
        static bool mouseDown, mouseUp;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// An axis that was never set reads 0, and values come back unsmoothed, so GetAxisRaw below
        /// is identical. Unity throws for an axis that is not set up and smooths GetAxis.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
        public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
        public static bool GetButtonDown(string buttonName) { return downs.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return downs.Contains(key.ToString()); }
        /// <summary>
        /// Only button 0 is modelled here; the right and middle buttons always read false, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static string[] GetJoystickNames() { return (string[])joysticks.Clone(); }

        // For the host.
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
        public static void Press(string keyOrButton) { downs.Add(keyOrButton); }
        public static void ConnectJoystick(string joystickName) { joysticks = new List<string>(joysticks) { joystickName }.ToArray(); }
        public static void MouseDown(Vector3 position) { mousePosition = position; mouseDown = true; }
        public static void MouseUp() { mouseUp = true; }

        // One finger: a new touch begins, a held one moves by the difference, and a lifted one ends.
        public static void SetTouch(Vector2 position)
        {
            Touch touch = new Touch { position = position, phase = TouchPhase.Began };
            if (touches.Length > 0)
            {
                touch.deltaPosition = position - touches[0].position;
                touch.phase = TouchPhase.Moved;
            }
            touches = new[] { touch };
        }

        public static void LiftTouch()
        {
            if (touches.Length > 0) touches[0].phase = TouchPhase.Ended;
        }

        internal static void EndFrame()
        {
            downs.Clear();
            mouseDown = mouseUp = false;
            if (touches.Length > 0 && touches[0].phase == TouchPhase.Ended) touches = new Touch[0];
            else if (touches.Length > 0)
            {
                touches[0].phase = TouchPhase.Stationary;
                touches[0].deltaPosition = Vector2.zero;
            }
        }

        internal static void Reset()
        {
            EndFrame();
            axes.Clear();
            joysticks = new string[0];
            touches = new Touch[0];
        }
    }
}
