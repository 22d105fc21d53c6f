/*
 * String keys for CameraManager's behaviour table; any other name has no entry there.
 */
namespace Brarorix.Concept.Round.Camera
{
    /// <summary>
    /// Names of the camera behaviours that CameraManager.SetMode takes.
    /// </summary>
    public static class CameraBehaviourNames
    {
        /// <summary>
        /// HardFollow uses a default CameraBehaviour with no fields set, unlike every other entry
        /// in the table.
        /// </summary>
        public const string HardFollowName = "HardFollow";
        public const string BasicCameraName = "BasicCamera";
        public const string OrbitCameraName = "OrbitCamera";
        public const string ControllableOrbitCameraName = "ControllableOrbitCamera";
        public const string ThirdPersonCameraName = "ThirdPersonCamera";
        /// <summary>
        /// The table is keyed by this value, not by the constant's name.
        /// </summary>
        public const string HardControllThirdPersonCameraBehaviourName = "HardControllThirdPersonCamera";
    }
}
