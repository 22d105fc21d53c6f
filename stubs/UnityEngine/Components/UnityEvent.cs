// Part of the plain stand-in of the Unity engine: events (UnityEvent, UnityEvent<T0>).
// No listener is added by the game's code, and there are no persistent (inspector) listeners,
// so Invoke calls nothing.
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
        public void Invoke() { }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { }
    }
}
