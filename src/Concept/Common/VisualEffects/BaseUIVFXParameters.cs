using UnityEngine;

namespace Brarorix.Concept.Common.VisualEffects
{
    /// <summary>
    /// A UI effect over Target, placed at Anchor (normalized inside the target's rect).
    /// ViewPosition is an offset added to that point.
    /// </summary>
    public class BaseUIVFXParameters : VFXParameters
    {
        public BaseUIVFXParameters(string type, RectTransform target, Vector3 anchor) : base(type)
        {
            Target = target;
            Anchor = anchor;
        }

        public RectTransform Target { get; private set; }
        public Vector3 Anchor { get; private set; }
        public Vector3 ViewPosition { get; set; }
    }
}
