// Part of the plain stand-in of the Unity engine: Physics queries (Raycast, OverlapSphere) over
// enabled sphere and box colliders on active objects, RaycastHit, Collider, SphereCollider, BoxCollider and
// Rigidbody. No simulation and no trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~0;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = Cast(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var found = new List<Collider>();
            foreach (var c in Colliders(layerMask))
                if ((c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius) found.Add(c);
            return found.ToArray();
        }

        private static List<Collider> Colliders(int layerMask)
        {
            var list = new List<Collider>();
            foreach (var go in GameObject.live)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is Collider collider && collider.enabled) list.Add(collider);
            }
            return list;
        }

        private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f) return hits;
            direction = direction.normalized;
            foreach (var c in Colliders(layerMask))
                if (c.Intersect(origin, direction, out var distance, out var normal) && distance <= maxDistance)
                    hits.Add(new RaycastHit { point = origin + direction * distance, normal = normal, distance = distance, collider = c });
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }
    }

    /// <summary>
    /// Only SphereCollider and BoxCollider give hits in this stub; the base ClosestPoint returns
    /// the queried position itself, so a collider type without its own override would count as
    /// touching every OverlapSphere, unlike Unity, where ClosestPoint gives a point on the
    /// collider.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        /// <summary>The point of the collider nearest to position (position itself when inside).</summary>
        public virtual Vector3 ClosestPoint(Vector3 position) => position;

        /// <summary>Where a ray (unit direction) starting outside enters the collider.</summary>
        internal virtual bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;

        private Vector3 WorldCenter => transform.TransformPoint(center);

        private float WorldRadius => radius * MaxAbs(transform.lossyScale);
        private static float MaxAbs(Vector3 s) => Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));

        public override Vector3 ClosestPoint(Vector3 position)
        {
            Vector3 c = WorldCenter, v = position - c;
            var r = WorldRadius;
            return v.sqrMagnitude <= r * r ? position : c + v.normalized * r;
        }

        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c = WorldCenter, oc = origin - c;
            var r = WorldRadius;
            var b = Vector3.Dot(oc, direction);
            var k = oc.sqrMagnitude - r * r;
            if (k <= 0f) return false;
            var disc = b * b - k;
            if (disc < 0f) return false;
            distance = -b - (float)Math.Sqrt(disc);
            if (distance < 0f) return false;
            normal = (origin + direction * distance - c).normalized;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;

        public override Vector3 ClosestPoint(Vector3 position)
        {
            var l = transform.InverseTransformPoint(position) - center;
            var h = size * 0.5f;
            var clamped = new Vector3(Math.Clamp(l.x, -h.x, h.x), Math.Clamp(l.y, -h.y, h.y), Math.Clamp(l.z, -h.z, h.z));
            return clamped == l ? position : transform.TransformPoint(clamped + center);
        }

        /// <summary>A slab test in the box's local space (the parameter along the ray is the same as in world space).</summary>
        internal override bool Intersect(Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var t = transform;
            Vector3 lo = t.InverseTransformPoint(origin) - center, ld = t.InverseTransformPoint(origin + direction) - center - lo, h = size * 0.5f;
            float[] o = { lo.x, lo.y, lo.z }, d = { ld.x, ld.y, ld.z }, half = { h.x, h.y, h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (var i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f && Math.Abs(o[i]) > half[i]) return false;
                if (Math.Abs(d[i]) < 1e-9f) continue;
                float t1 = (-half[i] - o[i]) / d[i], t2 = (half[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) (near, axis, sign) = (t1, i, d[i] > 0f ? -1f : 1f);
                far = Math.Min(far, t2);
                if (near > far) return false;
            }
            if (axis < 0 || near < 0f) return false;
            distance = near;
            var local = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            normal = t.TransformDirection(local).normalized;
            return true;
        }
    }

    /// <summary>
    /// Rigidbody has no members in this stub, unlike Unity's, which has mass, velocity, forces and
    /// other members.
    /// </summary>
    public class Rigidbody : Component
    {
    }
}
