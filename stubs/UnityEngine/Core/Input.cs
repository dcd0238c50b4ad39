// Stands in for UnityEngine.Input, Touch and TouchPhase (Unity engine core). Keys and clicks come
// from the host (EngineHost.PressKey / ClickMouse): a press is down for the next frame only. A finger
// (EngineHost.Touch / MoveTouch / ReleaseTouch) is mouse button 0, held from the next frame until its
// release, with mousePosition following it, as Unity turns a touch into the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Key state is rebuilt each frame from the host's queued presses and the finger flag, and
    /// every query reads those sets.
    /// </summary>
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
    public enum TouchType { Direct = 0, Indirect = 1, Stylus = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
        public float pressure { get; set; }
        public float maximumPossiblePressure { get; set; }
        public TouchType type { get; set; }
        public float radius { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        static bool s_Finger;

        internal static void Queue(KeyCode key) { lock (s_Queued) s_Queued.Add(key); }
        internal static void SetAxis(string name, float value) { s_Axes[name] = value; }
        internal static void SetFinger(bool down) { s_Finger = down; }

        internal static void BeginFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (var k in s_Held) s_Up.Add(k);
            s_Held.Clear();
            lock (s_Queued)
            {
                foreach (var k in s_Queued) { s_Held.Add(k); s_Down.Add(k); s_Up.Remove(k); }
                s_Queued.Clear();
            }
            if (s_Finger)
            {
                if (!s_Up.Remove(KeyCode.Mouse0)) s_Down.Add(KeyCode.Mouse0);
                s_Held.Add(KeyCode.Mouse0);
            }
        }

        internal static void Reset()
        {
            s_Queued.Clear(); s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear();
            s_Finger = false;
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => s_Held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => s_Down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => s_Up.Contains(key);
        public static bool GetKey(string name) => TryKey(name, out var k) && GetKey(k);
        public static bool GetKeyDown(string name) => TryKey(name, out var k) && GetKeyDown(k);
        public static bool GetKeyUp(string name) => TryKey(name, out var k) && GetKeyUp(k);
        /// <summary>
        /// An unknown key name gives false here, where Unity throws.
        /// </summary>
        static bool TryKey(string name, out KeyCode k)
        {
            name = name.Replace(" ", "");
            if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
            return System.Enum.TryParse(name, true, out k);
        }

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        /// <summary>
        /// Buttons are never pressed here, whatever the name, while Unity reads them from the Input
        /// Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => false;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        /// <summary>
        /// An axis that was never set reads 0, and a set one is returned at once. Unity throws for
        /// an axis that is not set up, and it smooths GetAxis over time.
        /// </summary>
        public static float GetAxis(string axisName) => s_Axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        public static bool anyKey => s_Held.Count > 0;
        public static bool anyKeyDown => s_Down.Count > 0;
        public static Vector3 mousePosition { get; internal set; }
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool mousePresent => false;
        public static string inputString => "";
        public static Vector3 acceleration => Vector3.zero;

        public static int touchCount => 0;
        public static Touch[] touches => new Touch[0];
        public static Touch GetTouch(int index) => throw new System.ArgumentException("Index out of bounds.");
        public static bool touchSupported => true;
        public static bool touchPressureSupported => false;
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool simulateMouseWithTouches { get; set; } = true;
        public static bool backButtonLeavesApp { get; set; }
        public static bool compensateSensors { get; set; } = true;
        public static void ResetInputAxes() { s_Held.Clear(); s_Down.Clear(); s_Axes.Clear(); }
    }
}
