// Stand-in for Unity's UnityEngine.Physics and RaycastHit: ray and sphere queries against collider bounds, with layer masks.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            var dir = direction.normalized;
            var best = maxDistance;
            var found = false;
            foreach (var collider in EngineHost.ActiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min, max;
                collider.GetBounds(out min, out max);
                float distance;
                // Each collider is tested here as the axis-aligned box from GetBounds, not as its
                // real shape as in Unity. A ray that starts inside a box hits it at distance 0,
                // where Unity skips colliders that contain the ray's origin.
                if (RayHitsBox(origin, dir, min, max, out distance) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo.collider = collider;
                    hitInfo.distance = distance;
                    hitInfo.point = origin + dir * distance;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, AllLayers);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            var result = new List<Collider>();
            foreach (var collider in EngineHost.ActiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 min, max;
                collider.GetBounds(out min, out max);
                // Overlap is measured to the nearest point of the collider's bounding box, so this
                // stub can report colliders that Unity's test against the real shape would not.
                var nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((nearest - position).sqrMagnitude <= radius * radius)
                {
                    result.Add(collider);
                }
            }
            return result.ToArray();
        }

        private static bool RayHitsBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance)
        {
            var tMin = 0f;
            var tMax = float.PositiveInfinity;
            distance = 0f;
            for (var axis = 0; axis < 3; axis++)
            {
                var o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z;
                var d = axis == 0 ? dir.x : axis == 1 ? dir.y : dir.z;
                var lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
                var hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
                if (Mathf.Abs(d) < 1E-08f)
                {
                    if (o < lo || o > hi)
                    {
                        return false;
                    }
                    continue;
                }
                var t1 = (lo - o) / d;
                var t2 = (hi - o) / d;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
                if (tMin > tMax)
                {
                    return false;
                }
            }
            distance = tMin;
            return true;
        }
    }
}
