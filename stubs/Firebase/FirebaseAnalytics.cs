// Plain stand-in of the Firebase Unity SDK (Firebase.Analytics): FirebaseAnalytics, which logs events.
using System.Collections.Generic;

namespace Firebase.Analytics
{
    /// <summary>
    /// Firebase Analytics. Nothing is sent: each call writes a line to the engine's log, and each
    /// event logged while collection is enabled (the default) is kept in <see cref="LoggedEvents"/>.
    /// Safe to call from any thread.
    /// </summary>
    public static class FirebaseAnalytics
    {
        private static readonly object Sync = new object();
        private static readonly List<string> loggedEvents = new List<string>();
        private static bool collectionEnabled = true;

        /// <summary>
        /// Name of the user property that holds how the user signed up.
        /// </summary>
        public static string UserPropertySignUpMethod
        {
            get { return "sign_up_method"; }
        }

        /// <summary>
        /// Stand-in only: a copy of the names of the events logged so far, oldest first.
        /// </summary>
        public static IReadOnlyList<string> LoggedEvents
        {
            get
            {
                lock (Sync)
                    return loggedEvents.ToArray();
            }
        }

        /// <summary>
        /// Stand-in only: forgets the events logged so far.
        /// </summary>
        public static void ClearLoggedEvents()
        {
            lock (Sync)
                loggedEvents.Clear();
        }

        public static void LogEvent(string name)
        {
            lock (Sync)
            {
                if (!collectionEnabled)
                {
                    UnityEngine.Debug.Log("Firebase event dropped (collection disabled): " + name);
                    return;
                }
                loggedEvents.Add(name);
            }
            UnityEngine.Debug.Log("Firebase event: " + name);
        }

        public static void SetAnalyticsCollectionEnabled(bool enabled)
        {
            lock (Sync)
                collectionEnabled = enabled;
            UnityEngine.Debug.Log("Firebase analytics collection " + (enabled ? "enabled" : "disabled"));
        }

        public static void SetUserProperty(string name, string property)
        {
            UnityEngine.Debug.Log("Firebase user property: " + name + " = " + property);
        }

        public static void SetUserId(string userId)
        {
            UnityEngine.Debug.Log("Firebase user id: " + userId);
        }
    }
}
