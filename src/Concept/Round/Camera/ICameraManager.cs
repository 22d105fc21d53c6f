using Brarorix.Injectro.Core;
using UnityEngine;

namespace Brarorix.Concept.Round.Camera
{
    public interface ICameraManager : IBean
    {
        void StartCameraEffect(CameraEffect effect);

        /// <summary>
        /// The ray from the game camera through the crosshair at the screen centre.
        /// </summary>
        Ray GetShootRay();

        Vector3 GetGameCameraForward();
        UnityEngine.Camera GetUICamera();
    }
}
