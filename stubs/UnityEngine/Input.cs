// Stands in for UnityEngine.Input: no device here; a key pressed with PressKey is down during the next frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static partial class Input
    {
        private static readonly Dictionary<KeyCode, int> KeyDownFrames = new Dictionary<KeyCode, int>();

        public static Vector3 mousePosition { get; set; }

        public static bool multiTouchEnabled { get; set; }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static bool anyKey
        {
            get { return KeyDownFrames.ContainsValue(Time.frameCount); }
        }

        public static bool anyKeyDown
        {
            get { return anyKey; }
        }

        /// <summary>Presses a key (for instance the back button, Escape) for the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            KeyDownFrames[key] = Time.frameCount + 1;
        }

        internal static void Clear()
        {
            KeyDownFrames.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return KeyDownFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }

        public static bool GetKey(KeyCode key)
        {
            // Holding is not modelled: GetKey is true only on the frame PressKey aims at, where
            // Unity keeps it true for as long as the key is held.
            return GetKeyDown(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            int frame;
            return KeyDownFrames.TryGetValue(key, out frame) && frame == Time.frameCount - 1;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return false;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return false;
        }

        public static float GetAxis(string axisName)
        {
            // Every name gives 0; Unity throws an ArgumentException for an axis not set up in the
            // input settings.
            return 0f;
        }

        public static Touch GetTouch(int index)
        {
            throw new ArgumentOutOfRangeException("index", "Index out of bounds.");
        }
    }

    public partial struct Touch
    {
        public int fingerId { get; set; }

        public Vector2 position { get; set; }

        public Vector2 deltaPosition { get; set; }

        public TouchPhase phase { get; set; }

        public int tapCount { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324
    }
}
