using UnityEngine;

namespace Brarorix.Concept.Round.Camera
{
    /// <summary>
    /// One way of placing the camera by its follow target: at Offset from the target in a frame
    /// that is the target's own rotation, or a yaw turned by OrbitSpeed, or a yaw and pitch turned
    /// by the input (Controlled).
    /// </summary>
    public class CameraBehaviour
    {
        public Vector3 Offset;
        /// <summary>
        /// 0 puts the camera in place at once; otherwise the share of the way it covers a second.
        /// </summary>
        public float Easing;
        public float OrbitSpeed;
        public bool Controlled;
        /// <summary>
        /// Looks at the target; otherwise along the frame.
        /// </summary>
        public bool LookAtTarget;
    }
}
