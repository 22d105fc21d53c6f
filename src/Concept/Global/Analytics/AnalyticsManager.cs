/*
 * Sends game analytics events to every adapter component on the same object, and resends chosen
 * events several times. PostResolved must run before any send: it builds the type-to-event table
 * from the inspector list and collects the adapters. A plain send looks up the event's name, value
 * name and base value and passes them straight to the adapters. A reliable send also registers the
 * event; each resend tick queues every registered event and counts it down, and each send tick
 * drains at most five events from the queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using Brarorix.Concept.Global.Preference;
using Brarorix.Injectro.Core;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Brarorix.Concept.Global.Analytics {
    /// <summary>
    /// Inspector entry for how one event type is reported. EventName is required, ValueName is
    /// optional, and Value is a prefix placed before any value passed at send time.
    /// </summary>
    [Serializable]
    public class AnalyticsEvent {

        public string Name;
        public AnalyticsEventType Type;

        public string EventName;
        public string ValueName;
        public string Value;

    }

    [Singleton]
    public class AnalyticsManager : MonoBehaviour, IAnalyticsManager {

        private const float AnalyticsSendDeltaTime = 1.0f;
        private const int EventsPerSendCount = 5;

        /// <summary>
        /// Period of the resend timer, and the number of resend ticks on which each reliable event
        /// is queued.
        /// </summary>
        [SerializeField] public float RelibleAnalyticsSendDeltaTime;
        [SerializeField] public int AnalyticsReliableSendCount;
        [SerializeField] public AnalyticsEvent[] Events;

        [SerializeField, Space(20)]
        private AnalyticsTimeTrackingHelper timeTrackingHelper;

        [Inject] private IPreferenceManager preferenceManager;

        private IAnalyticsAdapter[] adapters;
        private SlowUpdateProc reliableResendUpdate;
        private SlowUpdateProc sendrateUpdate;

        private readonly IDictionary<AnalyticsEventType, AnalyticsEvent> eventDictionary = new Dictionary<AnalyticsEventType, AnalyticsEvent>();
        /// <summary>
        /// Pending reliable events mapped to their remaining resend count. Keys must not change
        /// after insertion, because their hash depends on both fields.
        /// </summary>
        private readonly IDictionary<ReliableContainer, Atomic<int>> reliableEvents = new Dictionary<ReliableContainer, Atomic<int>>();
        private readonly IList<ReliableContainer> eventsToDelete = new List<ReliableContainer>();

        // To reduce memory flooding
        private readonly ReliableContainer tempContainer = new ReliableContainer(AnalyticsEventType.Disabled);

        // Queue for non blocking execution with delay
        private readonly Queue<ReliableContainer> reliableEventsToSend = new Queue<ReliableContainer>();

        #region Interface methods

        //get all events enum and fill dictionary by this values
        public void PostResolved() {
            // Add throws on a duplicate type, so each type may appear only once in Events.
            foreach (var analyticsEvent in Events)
                eventDictionary.Add(analyticsEvent.Type, analyticsEvent);
            // Only adapters on this same GameObject are found, and each is initialized before any
            // event can be sent.
            adapters = GetComponents<IAnalyticsAdapter>();
            foreach (var adapter in adapters)
                adapter.Init();
            reliableResendUpdate =
                new SlowUpdateProc(ReliableResendUpdate, RelibleAnalyticsSendDeltaTime);
            sendrateUpdate =
                new SlowUpdateProc(SendUpdate, AnalyticsSendDeltaTime);
            if (timeTrackingHelper != null)
                timeTrackingHelper.Init(preferenceManager, this);
            else
                Debug.LogWarningFormat("Warking without time tracking: {0}", this);
        }

        public void SendEvent(AnalyticsEventType type) {
            SendEvent(type, string.Empty);
        }

        /// <summary>
        /// The type must be listed in Events, or the indexer throws. The passed value is appended
        /// to the configured one: Value "lvl" and eventValue "3" send "lvl3".
        /// </summary>
        public void SendEvent(AnalyticsEventType type, string eventValue) {
            if (type == AnalyticsEventType.Disabled)
                return;
            var analyticsEvent = eventDictionary[type];
            SendEvent(analyticsEvent.EventName, analyticsEvent.ValueName, analyticsEvent.Value + eventValue);
        }

        public void SendEventReliable(AnalyticsEventType type) {
            SendEventReliable(type, string.Empty);
        }

        /// <summary>
        /// Sends once now and registers the event for resending. The shared tempContainer is used
        /// only for the lookup, and a copy is stored because tempContainer changes on the next
        /// call. Sending the same type and value again resets its counter instead of adding a
        /// second entry.
        /// </summary>
        public void SendEventReliable(AnalyticsEventType type, string eventValue) {
            if (type == AnalyticsEventType.Disabled)
                return;
            SendEvent(type, eventValue);
            tempContainer.AnalyticsEventType = type;
            tempContainer.Value = eventValue;
            Atomic<int> sendsLeft;
            if (!reliableEvents.TryGetValue(tempContainer, out sendsLeft)) {
                reliableEvents.Add(tempContainer.Copy(), new Atomic<int>(AnalyticsReliableSendCount));
            } else {
                sendsLeft.Value = AnalyticsReliableSendCount;
            }
        }

        #endregion Interface methods

        #region Unity methods

        /// <summary>
        /// The resend timer advances only while reliable events are pending.
        /// </summary>
        private void FixedUpdate() {
            if (reliableResendUpdate != null && reliableEvents.Count > 0)
                reliableResendUpdate.ProceedOnFixedUpdate();
            if (sendrateUpdate != null)
                sendrateUpdate.ProceedOnFixedUpdate();
        }

        #endregion Unity methods

        #region Updates

        /// <summary>
        /// Drains up to five queued events per tick, so 12 queued events go out as 5, 5 and 2 over
        /// three ticks. They go through the plain send, so a resend never registers again.
        /// </summary>
        private void SendUpdate() {
            if (reliableEventsToSend == null || reliableEventsToSend.Count <= 0)
                return;
            var count = Mathf.Min(reliableEventsToSend.Count, EventsPerSendCount);
            for (var i = 0; i < count; i++) {
                var container = reliableEventsToSend.Dequeue();
                SendEvent(container.AnalyticsEventType, container.Value);
            }
        }

        /// <summary>
        /// Queues every pending event and counts it down. With a send count of 2, an event is
        /// queued on two ticks and then removed. Removal waits until after the loop because
        /// changing a Dictionary while enumerating it throws; the Atomic box lets the count change
        /// in place without that.
        /// </summary>
        private void ReliableResendUpdate() {
            eventsToDelete.Clear();
            foreach (var pair in reliableEvents) {
                var container = pair.Key;
                reliableEventsToSend.Enqueue(pair.Key);
                pair.Value.Value--;
                if (pair.Value.Value <= 0) {
                    eventsToDelete.Add(container);
                }
            }
            for (var i = 0; i < eventsToDelete.Count; i++) {
                reliableEvents.Remove(eventsToDelete[i]);
            }
        }

        #endregion Updates

        #region Private methods

        /// <summary>
        /// Events with no name are skipped. With no value name, only the name is sent and the value
        /// is dropped.
        /// </summary>
        private void SendEvent(string eventName, string valueName, string value) {
            if (string.IsNullOrEmpty(eventName))
                return;
            if (string.IsNullOrEmpty(valueName)) {
                ForEachAdapter(adapter => adapter.SendEvent(eventName));
                return;
            }
            ForEachAdapter(adapter => adapter.SendEvent(eventName, valueName, value));
        }

        private void ForEachAdapter(Action<IAnalyticsAdapter> action) {
            foreach (var adapter in adapters)
                action(adapter);
        }

        #endregion Private methods

        /// <summary>
        /// Dictionary key that compares by event type and value, so equal pairs share one resend
        /// counter.
        /// </summary>
        private class ReliableContainer {
            public AnalyticsEventType AnalyticsEventType;
            public string Value;

            public ReliableContainer(AnalyticsEventType analyticsEventType, string value = "") {
                AnalyticsEventType = analyticsEventType;
                Value = value;
            }

            #region Overriden methods Object

            public override bool Equals(object obj) {
                if (ReferenceEquals(null, obj))
                    return false;
                if (ReferenceEquals(this, obj))
                    return true;
                if (obj.GetType() != GetType())
                    return false;
                return Equals((ReliableContainer)obj);
            }

            public override int GetHashCode() {
                unchecked {
                    // Common hash combination of both fields; a null value hashes as 0.
                    return ((int)AnalyticsEventType * 397) ^ (Value == null ? 0 : Value.GetHashCode());
                }
            }

            #endregion Overriden methods Object

            public ReliableContainer Copy() {
                return new ReliableContainer(AnalyticsEventType, Value);
            }

            #region Private methods

            private bool Equals(ReliableContainer other) {
                return AnalyticsEventType == other.AnalyticsEventType && string.Equals(Value, other.Value);
            }

            #endregion Private methods
        }

        /// <summary>
        /// Mutable box for a dictionary value, changed through its field instead of by reassigning
        /// the entry.
        /// </summary>
        private class Atomic<T> {
            public T Value;

            public Atomic(T value) {
                Value = value;
            }
        }
    }
}
