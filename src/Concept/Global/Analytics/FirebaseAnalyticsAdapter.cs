/*
 * Sends events to Firebase Analytics by joining the cleaned event name, value name and value with
 * underscores into one event name. Init checks Firebase's dependencies. If they are missing, it
 * tries to fix them asynchronously, then enables collection. Each part is trimmed, stripped of
 * characters other than letters, digits and underscore, and truncated to its limit.
 */
using System;
using System.Text.RegularExpressions;
using Firebase;
using Firebase.Analytics;
using UnityEngine;

namespace Brarorix.Concept.Global.Analytics {
    public class FirebaseAnalyticsAdapter : MonoBehaviour, IAnalyticsAdapter {

        /// <summary>
        /// Parts are capped at 18, 10 and 10 characters, so the whole name with its two
        /// underscores stays within Firebase's 40, e.g. "Level" + "Result" + "Win" becomes
        /// "Level_Result_Win".
        /// </summary>
        private const int EventNameMaxLength = 18;
        private const int ValueNameMaxLength = 10;
        private const int ValueMaxLength = 10;

        /// <summary>
        /// Matches any character other than letters, digits and underscore.
        /// </summary>
        private readonly Regex nonAlphanumeric = new Regex("[^a-zA-Z0-9_]");
        private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

        #region Interface methods

        public void Init() {
            dependencyStatus = FirebaseApp.CheckDependencies();
            if (dependencyStatus != DependencyStatus.Available) {
                // The status is checked again after the fix attempt. Setup runs only if the status
                // is now Available; otherwise it is logged.
                FirebaseApp.FixDependenciesAsync().ContinueWith(task => {
                    dependencyStatus = FirebaseApp.CheckDependencies();
                    if (dependencyStatus == DependencyStatus.Available) {
                        InitializeFirebase();
                    }
                    else {
                        Debug.Log("Could not resolve all Firebase dependencies: " + dependencyStatus);
                    }
                });
            }
            else {
                InitializeFirebase();
            }
        }

        public void SendEvent(string eventName, string valueName, int value) {
            FirebaseAnalytics.LogEvent(
                $"{FixValue(eventName, EventNameMaxLength)}_{FixValue(valueName, ValueNameMaxLength)}_{FixValue(value, ValueMaxLength)}");
        }

        public void SendEvent(string eventName, string valueName, string value) {
            FirebaseAnalytics.LogEvent(
                $"{FixValue(eventName, EventNameMaxLength)}_{FixValue(valueName, ValueNameMaxLength)}_{FixValue(value, ValueMaxLength)}");
        }

        public void SendEvent(string eventName) {
            // A name-only event may use the combined budget of 38 characters.
            FirebaseAnalytics.LogEvent(FixValue(eventName, EventNameMaxLength + ValueNameMaxLength + ValueMaxLength));
        }

        #endregion

        #region Private methods

        private void InitializeFirebase() {
            Debug.Log("Enabling data collection.");
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

            Debug.Log("Set user properties.");
            // Set the user's sign up method.
            FirebaseAnalytics.SetUserProperty(FirebaseAnalytics.UserPropertySignUpMethod, "Google");
            // Uses the device identifier as the Firebase user ID.
            FirebaseAnalytics.SetUserId(SystemInfo.deviceUniqueIdentifier);
        }

        private string RemoveNonAlphanumeric(string str) {
            return nonAlphanumeric.Replace(str, string.Empty);
        }

        /// <summary>
        /// Logs when a value gets cut; null becomes an empty string.
        /// </summary>
        private string Truncate(string str, int maxLen) {
            if (str != null && str.Length > maxLen)
                Debug.LogFormat("Analytic value [{0}] length is {1}, but max is {2}", str, str.Length, maxLen);
            return str != null ? str.Substring(0, Math.Min(maxLen, str.Length)) : string.Empty;
        }

        /// <summary>
        /// Trims, strips, then truncates: " Level-Up! " becomes "LevelUp", and -5 becomes "5"
        /// because the minus sign is stripped.
        /// </summary>
        private string FixValue(string str, int maxLen) {
            return str != null ? Truncate(RemoveNonAlphanumeric(str.Trim()), maxLen) : string.Empty;
        }

        private string FixValue(int value, int maxLen) {
            return FixValue(value.ToString(), maxLen);
        }

        #endregion
    }
}
