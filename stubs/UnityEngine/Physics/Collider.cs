// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider and MeshCollider:
// each is seen by the stand-in physics as a world-space axis-aligned box (its bounds).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        internal static readonly List<Collider> all = new List<Collider>();
        private bool enabledFlag = true;
        private bool trigger;

        protected Collider() { all.Add(this); }

        public bool enabled { get => enabledFlag; set => enabledFlag = value; }
        public bool isTrigger { get => trigger; set => trigger = value; }
        public Rigidbody attachedRigidbody => gameObject?.GetComponentInParent<Rigidbody>();

        // Taking part in physics: enabled, not destroyed, on an active object.
        internal bool Live => enabledFlag && !destroyed && gameObject != null && gameObject.activeInHierarchy;

        // The shape in the transform's space: its centre and its half size already scaled by the scale.
        internal abstract void Shape(Vector3 scale, out Vector3 localCenter, out Vector3 scaledHalf);

        public Bounds bounds => WorldBounds();

        // The world box that encloses the shape as the transform places it.
        internal Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale, p = transform.position;
            Quaternion r = transform.rotation;
            Shape(Abs(s), out Vector3 c, out Vector3 h);
            if (r.x == 0f && r.y == 0f && r.z == 0f) return new Bounds(p + Vector3.Scale(s, c), h * 2f);
            Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
            var ext = new Vector3(
                Math.Abs(ax.x) * h.x + Math.Abs(ay.x) * h.y + Math.Abs(az.x) * h.z,
                Math.Abs(ax.y) * h.x + Math.Abs(ay.y) * h.y + Math.Abs(az.y) * h.z,
                Math.Abs(ax.z) * h.x + Math.Abs(ay.z) * h.y + Math.Abs(az.z) * h.z);
            return new Bounds(p + r * Vector3.Scale(s, c), ext * 2f);
        }

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override void Shape(Vector3 s, out Vector3 localCenter, out Vector3 scaledHalf)
        {
            localCenter = center;
            scaledHalf = Vector3.Scale(s, Abs(size)) * 0.5f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        internal override void Shape(Vector3 s, out Vector3 localCenter, out Vector3 scaledHalf)
        {
            float r = Math.Abs(radius) * Math.Max(s.x, Math.Max(s.y, s.z));
            localCenter = center;
            scaledHalf = new Vector3(r, r, r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; } = Vector3.zero;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1; // 0 = x, 1 = y, 2 = z
        internal override void Shape(Vector3 s, out Vector3 localCenter, out Vector3 scaledHalf)
        {
            float along = direction == 0 ? s.x : direction == 2 ? s.z : s.y;
            float across = direction == 0 ? Math.Max(s.y, s.z) : direction == 2 ? Math.Max(s.x, s.y) : Math.Max(s.x, s.z);
            float r = Math.Abs(radius) * across, half = Math.Max(Math.Abs(height) * along * 0.5f, r);
            localCenter = center;
            scaledHalf = direction == 0 ? new Vector3(half, r, r) : direction == 2 ? new Vector3(r, r, half) : new Vector3(r, half, r);
        }
    }

    // A mesh collider is seen as a unit box scaled by its object (size it with the transform's scale).
    public class MeshCollider : Collider
    {
        internal override void Shape(Vector3 s, out Vector3 localCenter, out Vector3 scaledHalf)
        {
            localCenter = Vector3.zero;
            scaledHalf = s * 0.5f;
        }
    }
}
