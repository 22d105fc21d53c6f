/*
 * Forwards events as event hits to the global Analytics.gua tracker under a fixed category.
 * Nothing is sent while the tracker is null, and Init has no work.
 */
using UnityEngine;

namespace Brarorix.Concept.Global.Analytics {
    public class GoogleAnalyticsAdapter : MonoBehaviour, IAnalyticsAdapter {

        public void Init() {
        }

        public void SendEvent(string eventName, string valueName, string value) {
            if (global::Analytics.gua != null) {
                // A string value goes into the label as "valueName.value", with -1 as the numeric
                // value; the int overload passes its value in the numeric field.
                global::Analytics.gua.sendEventHit("d-category", eventName, string.Format("{0}.{1}", valueName, value), -1);
            }
        }

        public void SendEvent(string eventName, string valueName, int value) {
            if (global::Analytics.gua != null) {
                global::Analytics.gua.sendEventHit("d-category", eventName, valueName, value);
            }
        }

        public void SendEvent(string eventName) {
            if (global::Analytics.gua != null) {
                global::Analytics.gua.sendEventHit("d-category", eventName, null, -1);
            }
        }

    }
}
