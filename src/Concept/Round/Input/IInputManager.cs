using System;
using Brarorix.Injectro.Core;

namespace Brarorix.Concept.Round.Input
{
    public interface IInputManager : IBean
    {
        void SubscribeToInputEvent(InputType type, Action<float> action);

        /// <summary>
        /// Calls the subscribers of the type with the value; with applySensitivity an axis value is
        /// first scaled by the sensitivity set with SetSensivity.
        /// </summary>
        void RaiseInputEvent(InputType type, float value, bool applySensitivity);

        void SetSensivity(float sensitivity);
    }
}
