/*
 * Writes each event to the Unity console and adds the same text to a static list that other code
 * can read. The list is shared by all instances and replaced by both Init and Reset, so one of
 * them must run before any SendEvent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Global.Analytics {
    public class DummyAnalyticsAdapter : MonoBehaviour, IAnalyticsAdapter {

        public static List<string> LogList;

        public static void Reset() {
            LogList = new List<string>();
        }

        public void Init() {
            LogList = new List<string>();
        }

        public void SendEvent(string eventName, string valueName, string value) {
            Debug.LogFormat("DummyAnalyticsAdapter: {0}, {1}, {2}", eventName, valueName, value);
            LogList.Add($"DummyAnalyticsAdapter: {eventName}, {valueName}, {value}");
        }

        public void SendEvent(string eventName, string valueName, int value) {
            Debug.LogFormat("DummyAnalyticsAdapter: {0}, {1}, {2}", eventName, valueName, value);
            LogList.Add($"DummyAnalyticsAdapter: {eventName}, {valueName}, {value}");
        }

        public void SendEvent(string eventName) {
            Debug.LogFormat("DummyAnalyticsAdapter: {0}", eventName);
            LogList.Add($"DummyAnalyticsAdapter: {eventName}");
        }
    }
}
