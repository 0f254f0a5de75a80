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
        Ended = 3
    }

    public struct Touch
    {
        /// <summary>
        /// These properties have no setters, so every Touch here holds only default values.
        /// </summary>
        public Vector2 position { get; }
        public Vector2 deltaPosition { get; }
        public float deltaTime { get; }
        public TouchPhase phase { get; }
    }

    public enum KeyCode
    {
        Escape = 27,
        A = 97, D = 100, S = 115, W = 119,
        Mouse0 = 323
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
            // Always zero here, so touch input never occurs, while Unity reports the touches
            // currently on a touch screen.
            get { return 0; }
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
