using System;
using System.Collections.Generic;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Input
{
    /// <summary>
    /// Hands the player's input to its subscribers: the engine's keys each frame (fire: Space or
    /// the left mouse button; W/S and A/D, or the arrows, for the axes), or a raised event.
    /// </summary>
    [Singleton]
    public class InputManager : MonoBehaviour, IInputManager
    {
        private readonly Dictionary<InputType, Action<float>> subscribers = new Dictionary<InputType, Action<float>>();
        private float sensivity = 1f;

        public void SubscribeToInputEvent(InputType type, Action<float> action)
        {
            subscribers.TryGetValue(type, out var actions);
            subscribers[type] = actions + action;
        }

        /// <summary>
        /// The sensitivity scales the axes only: a Shoot value is passed as it is.
        /// </summary>
        public void RaiseInputEvent(InputType type, float value, bool applySensivity)
        {
            if (applySensivity && type != InputType.Shoot)
                value *= sensivity;
            if (subscribers.TryGetValue(type, out var actions))
                actions?.Invoke(value);
        }

        public void SetSensivity(float sensivity)
        {
            this.sensivity = sensivity;
        }

        private void Update()
        {
            if (UnityEngine.Input.GetKey(KeyCode.Space) || UnityEngine.Input.GetKey(KeyCode.Mouse0))
                RaiseInputEvent(InputType.Shoot, 1f, false);
            RaiseAxis(InputType.Vertical, KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
            RaiseAxis(InputType.Horizontal, KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
        }

        /// <summary>
        /// Raised only while a key of the axis is held, so an event raised by other means stays.
        /// </summary>
        private void RaiseAxis(InputType type, KeyCode plus, KeyCode plusArrow, KeyCode minus, KeyCode minusArrow)
        {
            var value = (UnityEngine.Input.GetKey(plus) || UnityEngine.Input.GetKey(plusArrow) ? 1f : 0f)
                        - (UnityEngine.Input.GetKey(minus) || UnityEngine.Input.GetKey(minusArrow) ? 1f : 0f);
            if (value != 0f)
                RaiseInputEvent(type, value, true);
        }
    }
}
