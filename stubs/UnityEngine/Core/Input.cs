// Part of the plain stand-in of the Unity engine: Input and KeyCode. No device: a host or a test presses
// keys with the stand-in's own SetKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> pressedSince = new Dictionary<KeyCode, int>();

        public static bool GetKey(KeyCode key) => pressedSince.ContainsKey(key);

        /// <summary>Stand-in helper: presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed) pressedSince.Remove(key);
            else if (!pressedSince.ContainsKey(key)) pressedSince[key] = Time.frameCount;
        }

        internal static void Clear()
        {
            pressedSince.Clear();
        }
    }

    public enum KeyCode
    {
        Space = 32,
        A = 97, D = 100, S = 115, W = 119,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323
    }
}
