/*
 * Carries the parent that ParentedVFX uses to find or create its instance under that transform;
 * Set lets one object be reused for another type and parent.
 */
using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// An effect placed under Parent. Set(type) keeps the parent.
    /// </summary>
    public class ParentedVFXParameters : VFXParameters
    {
        /// <summary>
        /// Leaves Type and Parent unset until Set is called.
        /// </summary>
        public ParentedVFXParameters()
        {
        }

        public ParentedVFXParameters(string type, Transform parent) : base(type)
        {
            Parent = parent;
        }

        public Transform Parent { get; private set; }

        public void Set(string type, Transform parent)
        {
            Set(type);
            Parent = parent;
        }
    }
}
