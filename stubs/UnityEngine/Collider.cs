// Stand-in for Unity's colliders (Collider, BoxCollider, CapsuleCollider): world bounds from center, size or radius,
// the object's position and scale (rotation ignored); the host sends trigger messages from them.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal virtual Vector3 LocalCenter
        {
            get { return Vector3.zero; }
        }

        internal virtual Vector3 LocalExtents
        {
            get { return Vector3.one * 0.5f; }
        }

        internal void GetBounds(out Vector3 min, out Vector3 max)
        {
            var t = transform;
            var scale = t.lossyScale;
            var center = t.position + Vector3.Scale(scale, LocalCenter);
            var e = Vector3.Scale(scale, LocalExtents);
            e = new Vector3(Mathf.Abs(e.x), Mathf.Abs(e.y), Mathf.Abs(e.z));
            min = center - e;
            max = center + e;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            get { return size * 0.5f; }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;

        internal override Vector3 LocalCenter
        {
            get { return center; }
        }

        internal override Vector3 LocalExtents
        {
            get
            {
                // The box always runs along local Y, unlike Unity's capsule, whose direction can
                // pick X or Z; radius 0.5 and height 2 give extents (0.5, 1, 0.5).
                return new Vector3(radius, Mathf.Max(height * 0.5f, radius), radius);
            }
        }
    }
}
