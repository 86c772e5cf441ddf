// Stand-in for the Unity engine (not Unity itself): input that the host sets each frame, written
// from what the scripts in src/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Space, Return, KeypadEnter, Escape, Tab, BackQuote, Slash, Backslash,
        UpArrow, DownArrow, LeftArrow, RightArrow, A, B, D, E, I, Q, S, W, X
    }

    public static class Input
    {
        /// <summary>
        /// Keys and mouse buttons held this frame, and those that went down this frame.
        /// </summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        public static readonly bool[] mouseHeld = new bool[3];
        public static readonly bool[] mousePressed = new bool[3];
        public static Vector3 mousePosition;

        public static void Clear()
        {
            held.Clear();
            pressed.Clear();
            Array.Clear(mouseHeld, 0, 3);
            Array.Clear(mousePressed, 0, 3);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return mouseHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mousePressed[button];
        }

        /// <summary>
        /// The default axes: arrow keys and WASD.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical":
                    return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.");
        }

        static float Axis(KeyCode arrow, KeyCode letter)
        {
            return GetKey(arrow) || GetKey(letter) ? 1 : 0;
        }
    }
}
