/*
 * Carries one shot's start point, direction and length for ShotTracerVFX; Set refills all three,
 * so one object can be reused from shot to shot.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// A tracer drawn from position along direction for length units.
    /// </summary>
    public class ShotTracerVFXParameters : VFXParameters
    {
        public Vector3 position;
        public Vector3 direction;
        /// <summary>
        /// Becomes the tracer's z scale.
        /// </summary>
        public float length;

        public ShotTracerVFXParameters()
        {
        }

        public ShotTracerVFXParameters(string type) : base(type)
        {
        }

        public void Set(Vector3 position, Vector3 direction, float length)
        {
            this.position = position;
            this.direction = direction;
            this.length = length;
        }
    }
}
