// Part of the plain stand-in of the Unity engine: Input and KeyCode. No device: no key is ever held.
namespace UnityEngine
{
    public static class Input
    {
        public static bool GetKey(KeyCode key) => false;
    }

    public enum KeyCode
    {
        Space = 32,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270
    }
}
