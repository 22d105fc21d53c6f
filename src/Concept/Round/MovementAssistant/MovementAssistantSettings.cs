using System;

namespace Brarorix.Concept.Round.MovementAssistant
{
    [Serializable]
    public class MovementAssistantSettings
    {
        /// <summary>
        /// Units per second along the route.
        /// </summary>
        public float MoveSpeed = 2f;

        /// <summary>
        /// The speed it reaches the last route point with; above zero, or it never arrives.
        /// </summary>
        public float SlowDownSpeed = 0.5f;

        /// <summary>
        /// Degrees per second it turns toward its look-at direction.
        /// </summary>
        public float TurnSpeed = 180f;

        /// <summary>
        /// Slowing down starts this far from the last route point.
        /// </summary>
        public float SlowDownDistance = 2f;
    }
}
