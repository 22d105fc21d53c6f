// Part of the plain stand-in of the Unity engine: runtime-listener events (UnityEvent, UnityEvent<T0>).
// No listener is added by the game's code, and there are no persistent (inspector) listeners.
// Listeners are kept in a delegate field, so Instantiate does not copy them into a clone (as in Unity).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        private UnityAction calls;

        /// <summary>Calls the listeners in the order they were added (those present when Invoke starts).</summary>
        public void Invoke() { calls?.Invoke(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        private UnityAction<T0> calls;

        public void Invoke(T0 arg0) { calls?.Invoke(arg0); }
    }
}
