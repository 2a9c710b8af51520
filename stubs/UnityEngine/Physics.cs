// Stand-in for Unity's physics queries (UnityEngine.Physics, RaycastHit): colliders of active objects as world-axis boxes.
// Raycast gives the nearest hit within maxDistance (a ray starting inside a box does not hit it); RaycastAll gives hits in
// collider creation order; OverlapBox ignores the rotation. Default mask: every layer but Ignore Raycast (OverlapBox: all).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        /// <summary>
        /// Always the collider's own Transform; Unity gives the Transform of the collider's
        /// attached Rigidbody when it has one, which may be an ancestor's.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4, AllLayers = -1;

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            foreach (var h in RaycastAll(ray, maxDistance, layerMask))
                if (hitInfo.collider == null || h.distance < hitInfo.distance) hitInfo = h;
            return hitInfo.collider != null;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            Vector3 o = ray.origin, d = ray.direction.normalized;
            foreach (var c in Collider.Live(layerMask))
            {
                if (!c.GetBox(out var min, out var max) || Inside(o, min, max)) continue;
                float near = 0, far = maxDistance;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    if (d[i] == 0) { miss = o[i] < min[i] || o[i] > max[i]; continue; }
                    float a = (min[i] - o[i]) / d[i], b = (max[i] - o[i]) / d[i];
                    near = Mathf.Max(near, Mathf.Min(a, b));
                    far = Mathf.Min(far, Mathf.Max(a, b));
                    miss = near > far;
                }
                if (!miss) hits.Add(new RaycastHit { point = o + d * near, distance = near, collider = c });
            }
            return hits.ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = AllLayers)
        {
            var list = new List<Collider>();
            Vector3 qmin = center - halfExtents, qmax = center + halfExtents;
            foreach (var c in Collider.Live(layerMask))
                if (c.GetBox(out var min, out var max) && min.x <= qmax.x && qmin.x <= max.x && min.y <= qmax.y && qmin.y <= max.y && min.z <= qmax.z && qmin.z <= max.z)
                    list.Add(c);
            return list.ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
        {
            foreach (var c in Collider.Live(layerMask))
                if (c.GetBox(out var min, out var max) && (Vector3.Max(min, Vector3.Min(max, position)) - position).magnitude <= radius) return true;
            return false;
        }

        static bool Inside(Vector3 p, Vector3 min, Vector3 max) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
    }
}
