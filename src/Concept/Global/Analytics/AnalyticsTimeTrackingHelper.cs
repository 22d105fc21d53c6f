/*
 * Adds up total play time across sessions, saves it to preferences, and sends a reliable milestone
 * event each time a threshold is crossed. Init must run first: it loads the stored total, starts a
 * one-minute save timer and finds the next milestone. Until Init runs, the -1 total keeps
 * FixedUpdate idle. Each FixedUpdate checks the current milestone, adds the step's time and
 * advances the save timer.
 */
using Brarorix.Concept.Global.Preference;
using UnityEngine;

namespace Brarorix.Concept.Global.Analytics {
    public class AnalyticsTimeTrackingHelper : MonoBehaviour {
        private struct TimeEvent {
            public AnalyticsEventType EventType;
            public float TimeCutoff;

            public TimeEvent(AnalyticsEventType eventType, float timeCutoff) {
                EventType = eventType;
                TimeCutoff = timeCutoff;
            }
        }

        private const float OneMinute = 60f;
        private const float OneHour = 60 * OneMinute;
        private const float FirstCheckDelay = 20;
        private const float SlowUpdateDeltaTime = OneMinute;

        /// <summary>
        /// Cutoffs must stay in ascending order, because both Init and FixedUpdate walk them by
        /// index.
        /// </summary>
        private readonly TimeEvent[] timeCutoffs = {
            new TimeEvent(AnalyticsEventType.TimeInGame20s, FirstCheckDelay),
            new TimeEvent(AnalyticsEventType.TimeInGame1m, 1*OneMinute),
            new TimeEvent(AnalyticsEventType.TimeInGame2m, 2*OneMinute),
            new TimeEvent(AnalyticsEventType.TimeInGame3m, 3*OneMinute),
            new TimeEvent(AnalyticsEventType.TimeInGame5m, 5*OneMinute),
            new TimeEvent(AnalyticsEventType.TimeInGame7m, 7*OneMinute),
            new TimeEvent(AnalyticsEventType.TimeInGame10m, 10*OneMinute),
            new TimeEvent(AnalyticsEventType.TimeInGame15m, 15*OneMinute),
            new TimeEvent(AnalyticsEventType.TimeInGame30m, 30*OneMinute),
            new TimeEvent(AnalyticsEventType.TimeInGame1h, 1*OneHour),
            new TimeEvent(AnalyticsEventType.TimeInGame2h, 2*OneHour),
            new TimeEvent(AnalyticsEventType.TimeInGame8h, 8*OneHour),
            new TimeEvent(AnalyticsEventType.TimeInGame24h, 24*OneHour),
            new TimeEvent(AnalyticsEventType.TimeInGame48h, 48*OneHour)
        };

        private int timeEventIndex;
        private float totalPlayTime = -1;

        private IPreferenceManager preferenceManager;
        private IAnalyticsManager analyticsManager;

        private SlowUpdateProc slowUpdateProc;

        public void Init(IPreferenceManager preferenceManager, IAnalyticsManager analyticsManager) {
            this.preferenceManager = preferenceManager;
            this.analyticsManager = analyticsManager;

            totalPlayTime = preferenceManager.LoadValue<int>(AnalyticsKeysContainer.TotalPlayTimeKey, 0);
            slowUpdateProc = new SlowUpdateProc(SavePlayTime, SlowUpdateDeltaTime);

            // Finds the first cutoff not yet passed, e.g. 130s stored gives index 3 (the 3m
            // milestone). If all are passed the index stays on the last one, so its event fires
            // again.
            for (var i = 0; i < timeCutoffs.Length; i++) {
                timeEventIndex = i;
                if (totalPlayTime < timeCutoffs[i].TimeCutoff)
                    break;
            }
        }

        #region Unity methods

        private void FixedUpdate() {
            if (totalPlayTime < 0) return; // Init() was not called yet
            // Crossing a cutoff saves at once and advances one milestone per step; once the index
            // passes the last entry, no more checks run. For example, with index 0 and 20.02 s
            // played, the 20 s cutoff is passed, the index becomes 1 and the 20 s event is sent
            // reliably.
            if (timeEventIndex < timeCutoffs.Length && totalPlayTime > timeCutoffs[timeEventIndex].TimeCutoff) {
                SavePlayTime();
                timeEventIndex++;

                // Resend all previously unsend events
                for (var i = 0; i < timeEventIndex; i++)
                    analyticsManager.SendEventReliable(timeCutoffs[i].EventType);
            }
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the total grows by one
            // fixed step per call.
            totalPlayTime += Time.deltaTime;
            slowUpdateProc.ProceedOnFixedUpdate();
        }
        #endregion

        #region Private methods
        private void SavePlayTime() {
            preferenceManager.SaveValue<float>(AnalyticsKeysContainer.TotalPlayTimeKey, totalPlayTime);
        }
        #endregion
    }
}
