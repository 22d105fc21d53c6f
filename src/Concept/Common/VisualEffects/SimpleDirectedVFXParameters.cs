/*
 * Holds a position and a facing direction for a visual effect. Set fills both at once, and the two
 * constructors match those of the base class.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// An effect at Position facing Direction. Set(type) keeps both.
    /// </summary>
    public class SimpleDirectedVFXParameters : VFXParameters
    {
        public SimpleDirectedVFXParameters()
        {
        }

        public SimpleDirectedVFXParameters(string type) : base(type)
        {
        }

        public Vector3 Position { get; set; }
        public Vector3 Direction { get; set; }

        public void Set(Vector3 position, Vector3 direction)
        {
            Position = position;
            Direction = direction;
        }
    }
}
