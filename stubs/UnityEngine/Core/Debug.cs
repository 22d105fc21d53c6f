// Part of the plain stand-in of the Unity engine: Debug (to standard output, one line a message),
// Application (OpenURL and Quit logged), SystemInfo and Screen.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild => true;

        private static void Write(string prefix, object message) => Console.Out.WriteLine(prefix + (message?.ToString() ?? "Null"));

        public static void Log(object message) => Write("", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogException(Exception exception) => Write("Error: ", exception);

        public static void DrawRay(Vector3 start, Vector3 direction, Color color, float duration = 0f) { }
    }

    public static class Application
    {
        public static string productName { get; set; } = "Game";

        /// <summary>The last URL given to OpenURL (stand-in only).</summary>
        public static string lastOpenedURL { get; set; }

        /// <summary>Set by Quit (stand-in only); EngineHost.Reset clears it.</summary>
        public static bool quitRequested { get; set; }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>Saves PlayerPrefs (as Unity does on quit) and logs.</summary>
        public static void Quit()
        {
            quitRequested = true;
            PlayerPrefs.Save();
            Debug.Log("Application.Quit");
        }
    }

    public static class SystemInfo
    {
        private static string id;

        /// <summary>Stable for a machine and user.</summary>
        public static string deviceUniqueIdentifier =>
            id ??= Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName))).ToLowerInvariant();
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }
}
