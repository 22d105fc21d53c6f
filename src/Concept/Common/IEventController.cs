/*
 * Declares a generic listener registry in which Action<T> callbacks are added or removed under a
 * Scene or Global context, with Scene as the default.
 */
using System;

namespace Brarorix.Concept.Common
{
    public enum EventContextType {Scene, Global}

    public interface IEventController<T>
    {
        void AddListener(T baseEvent, Action<T> action, EventContextType eventContextType = EventContextType.Scene);
        void RemoveListener(T baseEvent, Action<T> action, EventContextType eventContextType = EventContextType.Scene);
    }
}
