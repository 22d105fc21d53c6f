// Part of the plain stand-in of the Unity engine: Camera, a pinhole projection of its transform onto a
// Screen-sized picture (the screen centre looks along forward). It renders nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var go in GameObject.live)
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
                    foreach (var c in go.components)
                        if (c is Camera camera && camera.enabled) return camera;
                }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float aspect => (float)pixelWidth / pixelHeight;

        private float TanHalfFov => (float)Math.Tan(fieldOfView * Math.PI / 360.0);

        public Ray ScreenPointToRay(Vector3 position) =>
            ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));

        /// <summary>A ray from the near plane through the viewport point (0..1 on both axes).</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            var tan = TanHalfFov;
            var local = new Vector3((position.x * 2f - 1f) * tan * aspect, (position.y * 2f - 1f) * tan, 1f);
            var t = transform;
            return new Ray(t.position + t.rotation * (local * nearClipPlane), t.rotation * local.normalized);
        }

        /// <summary>x, y in viewport units (0..1), z the distance along forward.</summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var t = transform;
            var local = Quaternion.Inverse(t.rotation) * (position - t.position);
            var z = local.z;
            if (Math.Abs(z) < 1e-6f) z = z < 0f ? -1e-6f : 1e-6f;
            var tan = TanHalfFov;
            return new Vector3((local.x / (z * tan * aspect) + 1f) * 0.5f, (local.y / (z * tan) + 1f) * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }
    }
}
