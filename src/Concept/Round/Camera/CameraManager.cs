/*
 * Each LateUpdate places the camera at the target's position plus the mode's offset, turned by a
 * frame. Controlled and orbiting modes use the yaw and pitch held here as that frame; other modes
 * use the target's rotation. The camera then eases toward that place, shakes and aims. Input
 * callbacks set in PostResolved change yaw and pitch. Nothing moves until SetFollowTarget gives a
 * target, and SetMode picks a row from a fixed table.
 */
using System.Collections.Generic;
using Brarorix.Concept.Round.Input;
using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Camera
{
    /// <summary>
    /// Moves the game camera after its follow target by the behaviour of the current mode, and
    /// aims through the crosshair at the screen centre.
    /// </summary>
    [Singleton]
    public class CameraManager : MonoBehaviour, ICameraManager, IPostResolved
    {
        private const float ShakeTime = 0.2f;
        private const float ShakeAmplitude = 0.1f;
        /// <summary>
        /// Degrees a second for an input value of 1.
        /// </summary>
        private const float TurnSpeed = 90f;
        /// <summary>
        /// Pitch is kept between -60 and 60 degrees.
        /// </summary>
        private const float MaxPitch = 60f;

        private static readonly Vector3 BehindOffset = new Vector3(0f, 3f, -5f);
        private static readonly Vector3 ShoulderOffset = new Vector3(0.6f, 1.7f, -2f);

        private static readonly Dictionary<string, CameraBehaviour> Behaviours = new Dictionary<string, CameraBehaviour>
        {
            { CameraBehaviourNames.HardFollowName, new CameraBehaviour() },
            { CameraBehaviourNames.BasicCameraName, new CameraBehaviour { Offset = BehindOffset, Easing = 3f, LookAtTarget = true } },
            { CameraBehaviourNames.OrbitCameraName, new CameraBehaviour { Offset = BehindOffset, OrbitSpeed = 30f, LookAtTarget = true } },
            { CameraBehaviourNames.ControllableOrbitCameraName, new CameraBehaviour { Offset = BehindOffset, Controlled = true, LookAtTarget = true } },
            { CameraBehaviourNames.ThirdPersonCameraName, new CameraBehaviour { Offset = ShoulderOffset, Easing = 5f } },
            { CameraBehaviourNames.HardControllThirdPersonCameraBehaviourName, new CameraBehaviour { Offset = ShoulderOffset, Controlled = true } }
        };

        [SerializeField] private UnityEngine.Camera gameCamera;
        [SerializeField] private UnityEngine.Camera uiCamera;

        [Inject] private IInputManager inputManager;

        /// <summary>
        /// The camera starts in BasicCamera mode.
        /// </summary>
        private CameraBehaviour behaviour = Behaviours[CameraBehaviourNames.BasicCameraName];
        private Transform target;
        private float yaw;
        private float pitch;
        private float shakeEndTime;

        public void PostResolved()
        {
            // Example: an input of 1 over a 0.02 s frame adds 1.8 degrees of yaw.
            inputManager.SubscribeToInputEvent(InputType.Horizontal, value => yaw += value * TurnSpeed * Time.deltaTime);
            // The input is subtracted, so a positive value lowers pitch; the result is clamped
            // after every step.
            inputManager.SubscribeToInputEvent(InputType.Vertical,
                value => pitch = Mathf.Clamp(pitch - value * TurnSpeed * Time.deltaTime, -MaxPitch, MaxPitch));
        }

        /// <summary>
        /// Takes a CameraBehaviourNames name.
        /// </summary>
        public void SetMode(string behaviourName)
        {
            // A name missing from the dictionary makes the indexer throw KeyNotFoundException.
            behaviour = Behaviours[behaviourName];
        }

        public void SetFollowTarget(Transform followTarget)
        {
            target = followTarget;
            // Yaw starts from the target's heading, so controlled and orbit modes begin lined up
            // with it.
            yaw = followTarget.eulerAngles.y;
        }

        public void StartCameraEffect(CameraEffect effect)
        {
            // Every effect gives the same 0.2 s shake; a new call restarts the timer instead of
            // adding to it.
            shakeEndTime = Time.time + ShakeTime;
        }

        public Ray GetShootRay()
        {
            // Viewport point (0.5, 0.5) is the screen centre, where the crosshair aims.
            return gameCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
        }

        public Vector3 GetGameCameraForward()
        {
            return gameCamera.transform.forward;
        }

        public UnityEngine.Camera GetUICamera()
        {
            return uiCamera;
        }

        private void LateUpdate()
        {
            // Nothing moves until a target is set.
            if (target == null)
                return;

            // In the table, only orbit mode sets OrbitSpeed, at 30 degrees a second.
            yaw += behaviour.OrbitSpeed * Time.deltaTime;
            // Modes that are neither controlled nor orbiting follow the target's rotation, so
            // input has no effect on them.
            var frame = behaviour.Controlled || behaviour.OrbitSpeed != 0f ? Quaternion.Euler(pitch, yaw, 0f) : target.rotation;
            var cameraTransform = gameCamera.transform;
            var place = target.position + frame * behaviour.Offset;
            // Lerps by Easing times deltaTime. For example, Easing 3 at 60 fps closes about 5% of
            // the gap each frame.
            cameraTransform.position = behaviour.Easing > 0f
                ? Vector3.Lerp(cameraTransform.position, place, behaviour.Easing * Time.deltaTime)
                : place;
            // The shake is added after easing, as an offset within a sphere of radius 0.1.
            if (Time.time < shakeEndTime)
                cameraTransform.position += Random.insideUnitSphere * ShakeAmplitude;

            // Looking at the target replaces the frame rotation; other modes take the frame as the
            // rotation.
            if (behaviour.LookAtTarget)
                cameraTransform.LookAt(target.position);
            else
                cameraTransform.rotation = frame;
        }
    }
}
