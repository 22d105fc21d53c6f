// Part of the plain stand-in of the Unity engine: Input and KeyCode. No device: a host or a test presses
// keys and sets axes with the stand-in's own SetKey and SetAxis.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly Dictionary<KeyCode, int> pressedSince = new Dictionary<KeyCode, int>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKey(KeyCode key) => pressedSince.ContainsKey(key);

        /// <summary>True during the first frame run after the key was pressed.</summary>
        public static bool GetKeyDown(KeyCode key) => pressedSince.TryGetValue(key, out var frame) && frame == Time.frameCount;

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;

        /// <summary>Stand-in helper: presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (!pressed) pressedSince.Remove(key);
            else if (!pressedSince.ContainsKey(key)) pressedSince[key] = Time.frameCount;
        }

        /// <summary>Stand-in helper: sets an axis value for GetAxis.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void Clear()
        {
            pressedSince.Clear();
            axes.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
