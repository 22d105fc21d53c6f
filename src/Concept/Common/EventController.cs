using System;
using System.Collections.Generic;
using Brarorix.Concept.Global.LoadScene;

namespace Brarorix.Concept.Common
{
    /// <summary>
    /// Keeps listeners per event type: RaiseEvent calls the listeners added with an event of the
    /// raised event's type. Scene listeners are dropped when the load-scene manager reports that a
    /// scene load starts (before the new scene's listeners come); Global ones stay.
    /// </summary>
    public class EventController<T> : IEventController<T> where T : BaseEvent
    {
        private readonly Dictionary<Type, List<Action<T>>> sceneListeners = new Dictionary<Type, List<Action<T>>>();
        private readonly Dictionary<Type, List<Action<T>>> globalListeners = new Dictionary<Type, List<Action<T>>>();

        /// <param name="loadSceneManager">Tells of scene loads; may be null, then nothing is dropped.</param>
        /// <param name="dropSceneListenersOnLoad">Whether Scene listeners are dropped on a scene load.</param>
        public EventController(ILoadSceneManager loadSceneManager, bool dropSceneListenersOnLoad)
        {
            if (loadSceneManager != null && dropSceneListenersOnLoad)
            {
                loadSceneManager.AddListener(new SceneUnloadEvent(), DropSceneListeners, EventContextType.Global);
            }
        }

        public void AddListener(T baseEvent, Action<T> action, EventContextType eventContextType = EventContextType.Scene)
        {
            GetListeners(baseEvent.GetType(), eventContextType, true).Add(action);
        }

        public void RemoveListener(T baseEvent, Action<T> action, EventContextType eventContextType = EventContextType.Scene)
        {
            var listeners = GetListeners(baseEvent.GetType(), eventContextType, false);
            if (listeners != null)
            {
                listeners.Remove(action);
            }
        }

        /// <summary>
        /// Listeners may add or remove listeners while they run; those changes apply from the next
        /// raise.
        /// </summary>
        public void RaiseEvent(T raisedEvent)
        {
            var eventType = raisedEvent.GetType();
            var toCall = new List<Action<T>>();
            List<Action<T>> listeners;
            if (globalListeners.TryGetValue(eventType, out listeners))
            {
                toCall.AddRange(listeners);
            }

            if (sceneListeners.TryGetValue(eventType, out listeners))
            {
                toCall.AddRange(listeners);
            }

            for (var i = 0; i < toCall.Count; i++)
            {
                toCall[i](raisedEvent);
            }
        }

        private List<Action<T>> GetListeners(Type eventType, EventContextType eventContextType, bool create)
        {
            var map = eventContextType == EventContextType.Global ? globalListeners : sceneListeners;
            List<Action<T>> listeners;
            if (!map.TryGetValue(eventType, out listeners) && create)
            {
                listeners = new List<Action<T>>();
                map.Add(eventType, listeners);
            }

            return listeners;
        }

        public void DropSceneListeners(SceneEvent sceneEvent = null)
        {
            sceneListeners.Clear();
        }
    }
}
