// Stand-in for Unity's Input: plain state that the host sets between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public partial struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static partial class Input
    {
        internal static Vector3 s_MousePosition;
        internal static readonly bool[] s_Mouse = new bool[3], s_MouseDown = new bool[3], s_MouseUp = new bool[3];
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>(), s_KeysDown = new HashSet<KeyCode>(), s_KeysUp = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();
        internal static Touch[] s_Touches = new Touch[0];

        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && s_Mouse[button]; }
        public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && s_MouseDown[button]; }
        public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && s_MouseUp[button]; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }
        public static float GetAxis(string axisName) { return s_Axes.TryGetValue(axisName, out float v) ? v : 0f; }

        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
        public static bool touchSupported { get; internal set; } = true;
        public static bool multiTouchEnabled { get; set; } = true;

        internal static void SetMouseButton(int button, bool pressed)
        {
            if (s_Mouse[button] == pressed) return;
            s_Mouse[button] = pressed;
            if (pressed) s_MouseDown[button] = true; else s_MouseUp[button] = true;
        }
        internal static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? s_Keys.Add(key) : s_Keys.Remove(key)) (pressed ? s_KeysDown : s_KeysUp).Add(key);
        }
        internal static void EndFrame()
        {
            for (int i = 0; i < 3; i++) s_MouseDown[i] = s_MouseUp[i] = false;
            s_KeysDown.Clear();
            s_KeysUp.Clear();
        }
        internal static void Reset()
        {
            EndFrame();
            for (int i = 0; i < 3; i++) s_Mouse[i] = false;
            s_Keys.Clear(); s_Axes.Clear();
            s_Touches = new Touch[0];
            s_MousePosition = Vector3.zero;
        }
    }
}
