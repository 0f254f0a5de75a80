// Stand-in for the Unity engine (UnityEngine): Input holding the keys and mouse state the player simulates (no touches)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public int tapCount { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52,
        Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Menu = 319,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> s_held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_pressedSinceFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_releasedSinceFrame = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_down = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_up = new HashSet<KeyCode>();
        private static Vector3 s_mousePosition;

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentException("Index out of bounds.");
        }

        public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        public static bool anyKey
        {
            get { return s_held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get { return s_down.Count > 0; }
        }

        // the player: a key goes down or up between frames; GetKeyDown/Up report it during the next frame only
        public static void SimulateKey(KeyCode key, bool down)
        {
            if (down && s_held.Add(key))
            {
                s_pressedSinceFrame.Add(key);
            }
            else if (!down && s_held.Remove(key))
            {
                s_releasedSinceFrame.Add(key);
            }
        }

        // the player: pointer moves to screenPos (pixels, origin bottom left); down null = move only
        public static void SimulateMouse(Vector2 screenPos, int button, bool? down)
        {
            s_mousePosition = new Vector3(screenPos.x, screenPos.y, 0f);
            if (down.HasValue)
            {
                SimulateKey(KeyCode.Mouse0 + button, down.Value);
            }
        }

        internal static void BeginFrame()
        {
            s_down = new HashSet<KeyCode>(s_pressedSinceFrame);
            s_up = new HashSet<KeyCode>(s_releasedSinceFrame);
            s_pressedSinceFrame.Clear();
            s_releasedSinceFrame.Clear();
        }

        internal static void Reset()
        {
            s_held.Clear();
            s_pressedSinceFrame.Clear();
            s_releasedSinceFrame.Clear();
            s_down.Clear();
            s_up.Clear();
            s_mousePosition = Vector3.zero;
        }
    }
}
