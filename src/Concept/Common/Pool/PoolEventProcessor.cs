using System.Collections.Generic;
using UnityEngine;

namespace Brarorix.Concept.Common.Pool
{
    /// <summary>
    /// Keeps the events to run before a pooled object goes back to its pool. The events of an
    /// object run once, in the order they were added, and are then forgotten.
    /// </summary>
    public class PoolEventProcessor
    {
        public delegate void PoolEvent(GameObject obj);

        private readonly Dictionary<GameObject, List<PoolEvent>> beforeReturnEvents = new Dictionary<GameObject, List<PoolEvent>>();

        public void AddBeforeReturnEvent(GameObject obj, PoolEvent poolEvent)
        {
            List<PoolEvent> events;
            if (!beforeReturnEvents.TryGetValue(obj, out events))
            {
                events = new List<PoolEvent>();
                beforeReturnEvents.Add(obj, events);
            }

            events.Add(poolEvent);
        }

        public void ProcessBeforeReturn(GameObject obj)
        {
            List<PoolEvent> events;
            if (!beforeReturnEvents.TryGetValue(obj, out events))
            {
                return;
            }

            beforeReturnEvents.Remove(obj);
            for (var i = 0; i < events.Count; i++)
            {
                events[i](obj);
            }
        }
    }
}
