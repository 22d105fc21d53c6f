using System;
using System.Collections.Generic;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Input
{
    /// <summary>
    /// Hands the player's input, a raised event, to its subscribers.
    /// </summary>
    [Singleton]
    public class InputManager : MonoBehaviour, IInputManager
    {
        private readonly Dictionary<InputType, Action<float>> subscribers = new Dictionary<InputType, Action<float>>();
        private float sensitivity = 1f;

        public void SubscribeToInputEvent(InputType type, Action<float> action)
        {
            subscribers.TryGetValue(type, out var actions);
            subscribers[type] = actions + action;
        }

        /// <summary>
        /// The sensitivity scales the axes only: a Shoot value is passed as it is.
        /// </summary>
        public void RaiseInputEvent(InputType type, float value, bool applySensitivity)
        {
            if (applySensitivity && type != InputType.Shoot)
                value *= sensitivity;
            if (subscribers.TryGetValue(type, out var actions))
                actions?.Invoke(value);
        }

        public void SetSensivity(float sensitivity)
        {
            this.sensitivity = sensitivity;
        }
    }
}
