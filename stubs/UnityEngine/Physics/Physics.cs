// Stand-in for UnityEngine's Physics (Raycast, Simulate), RaycastHit, Collision, ContactPoint and
// QueryTriggerInteraction. There is no physics engine: colliders are world-space axis-aligned boxes;
// each fixed step moves rigidbodies by their velocity (no gravity), moves NavMesh agents, sends the
// trigger messages and, for solid pairs with a moving body, OnCollisionEnter plus a push out.
using System;
using System.Collections.Generic;
using UnityEngine.AI;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    /// <summary>
    /// Unlike Unity's RaycastHit, this has no rigidbody, triangleIndex, textureCoord or
    /// barycentricCoordinate members.
    /// </summary>
    public struct RaycastHit
    {
        internal Collider hitCollider;
        public Collider collider => hitCollider;
        public Transform transform
        {
            get
            {
                if (hitCollider == null) return null;
                Rigidbody rb = hitCollider.attachedRigidbody;
                return rb != null ? rb.transform : hitCollider.transform;
            }
        }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
    }

    public struct ContactPoint
    {
        internal Vector3 contactPoint, contactNormal;
        internal Collider self, other;
        public Vector3 point => contactPoint;
        public Vector3 normal => contactNormal; // points from the other collider toward this one
        public Collider thisCollider => self;
        public Collider otherCollider => other;
    }

    /// <summary>
    /// Unlike Unity's Collision, this carries no impulse or relativeVelocity.
    /// </summary>
    public class Collision
    {
        internal Collider other;
        internal ContactPoint[] points;
        public Collider collider => other;
        public Rigidbody rigidbody => other.attachedRigidbody;
        public Transform transform => rigidbody != null ? rigidbody.transform : other.transform;
        public GameObject gameObject => transform.gameObject;
        public ContactPoint[] contacts => (ContactPoint[])points.Clone();
        public int contactCount => points.Length;
        public ContactPoint GetContact(int index) => points[index];
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        private const float ContactTolerance = 1e-3f;

        // Pairs (ordered by instance id) in touch after the last step, in the order they began.
        private static List<(Collider, Collider)> triggerPairs = new List<(Collider, Collider)>();
        private static HashSet<(Collider, Collider)> contactPairs = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
            => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);

        // The nearest enabled collider of an active object that the ray enters (not one it starts inside).
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            float length = direction.magnitude;
            if (length < 1e-12f) return false;
            Vector3 d = direction / length;
            // UseGlobal hits triggers here just as Collide does, whereas Unity follows
            // Physics.queriesHitTriggers, which is true by default.
            bool triggers = queryTriggerInteraction != QueryTriggerInteraction.Ignore;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Collider.all.ToArray())
            {
                if (!c.Live || (c.isTrigger && !triggers) || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (!Enter(c.WorldBounds(), origin, d, out float t, out Vector3 normal)) continue;
                if (t > best || (found && t >= best)) continue;
                found = true;
                best = t;
                hitInfo = new RaycastHit { hitCollider = c, distance = t, point = origin + d * t, normal = normal };
            }
            return found;
        }

        private static bool Enter(Bounds b, Vector3 o, Vector3 d, out float distance, out Vector3 normal)
        {
            distance = 0f; normal = Vector3.zero;
            Vector3 lo = b.min, hi = b.max;
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            int axis = -1;
            for (int i = 0; i < 3; i++)
            {
                double oi = At(o, i), di = At(d, i);
                if (Math.Abs(di) < 1e-12)
                {
                    if (oi < At(lo, i) || oi > At(hi, i)) return false;
                    continue;
                }
                double t1 = (At(lo, i) - oi) / di, t2 = (At(hi, i) - oi) / di;
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) { tmin = t1; axis = i; }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            if (tmin < 0 || axis < 0) return false;
            distance = (float)tmin;
            normal = Axis(axis, At(d, axis) > 0 ? -1f : 1f);
            return true;
        }

        // Called by the frame loop once per fixed step.
        public static void Simulate(float step)
        {
            Collider.all.RemoveAll(c => c.destroyed);
            Rigidbody.all.RemoveAll(r => r.destroyed);
            foreach (Rigidbody rb in Rigidbody.all.ToArray())
                if (rb.Live && !rb.isKinematic && rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * step;
            NavMeshAgent.MoveAll(step);
            Contacts();
        }

        private static void Contacts()
        {
            // Each collider's body is the nearest live rigidbody above it (deeper bodies written last).
            var bodyOf = new Dictionary<Collider, Rigidbody>(ReferenceEqualityComparer.Instance);
            var liveBodies = Rigidbody.all.FindAll(r => r.Live);
            liveBodies.Sort((a, b) => Depth(a.transform).CompareTo(Depth(b.transform)));
            foreach (Rigidbody rb in liveBodies)
                foreach (Collider c in rb.GetComponentsInChildren<Collider>()) bodyOf[c] = rb;
            var live = new List<Collider>();
            var bodies = new List<Rigidbody>();
            foreach (Collider c in Collider.all)
                if (c.Live) { live.Add(c); bodies.Add(bodyOf.TryGetValue(c, out Rigidbody rb) ? rb : null); }
            int n = live.Count;
            var box = new Bounds[n];
            for (int i = 0; i < n; i++) box[i] = live[i].WorldBounds();

            var triggersNow = new List<(Collider, Collider)>();
            var contactsNow = new HashSet<(Collider, Collider)>();
            var collisions = new List<(Collider a, Collider b, Vector3 normal, Vector3 point)>();
            for (int i = 0; i < n; i++)
            {
                Rigidbody ri = bodies[i];
                if (ri == null) continue;
                for (int j = 0; j < n; j++)
                {
                    Rigidbody rj = bodies[j];
                    if (j == i || rj == ri || (rj != null && j < i)) continue;
                    Collider a = live[i], b = live[j];
                    var key = Key(a, b);
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (Overlap(box[i], box[j], 0f, out _, out _, out _)) triggersNow.Add(key);
                        continue;
                    }
                    bool movesI = Movable(ri), movesJ = Movable(rj);
                    if (!movesI && !movesJ) continue;
                    bool was = contactPairs.Contains(key);
                    if (!Overlap(box[i], box[j], was ? -ContactTolerance : 0f, out Vector3 normal, out float depth, out Vector3 point)) continue;
                    contactsNow.Add(key);
                    if (!was) collisions.Add((a, b, normal, point));
                    if (depth > 0f)
                    {
                        float share = movesI && movesJ ? 0.5f : 1f;
                        if (movesI) Push(ri, normal, depth * share, live, bodies, box);
                        if (movesJ) Push(rj, -normal, depth * share, live, bodies, box);
                    }
                }
            }

            var before = new HashSet<(Collider, Collider)>(triggerPairs);
            var still = new HashSet<(Collider, Collider)>(triggersNow);
            List<(Collider, Collider)> ended = triggerPairs.FindAll(p => !still.Contains(p));
            var ordered = triggerPairs.FindAll(p => still.Contains(p));
            foreach (var p in triggersNow) if (!before.Contains(p)) ordered.Add(p);
            triggerPairs = ordered;
            contactPairs = contactsNow;

            foreach (var (a, b) in ordered)
            {
                string message = before.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Deliver(a, message, b);
                Deliver(b, message, a);
            }
            foreach (var (a, b) in ended)
            {
                Deliver(a, "OnTriggerExit", b);
                Deliver(b, "OnTriggerExit", a);
            }
            // Only OnCollisionEnter is sent; unlike Unity, no step here sends OnCollisionStay or
            // OnCollisionExit.
            foreach (var (a, b, normal, point) in collisions)
            {
                Deliver(a, "OnCollisionEnter", MakeCollision(a, b, normal, point));
                Deliver(b, "OnCollisionEnter", MakeCollision(b, a, Vector3.zero - normal, point));
            }
        }

        private static float At(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
        private static Vector3 Axis(int i, float f) => i == 0 ? new Vector3(f, 0f, 0f) : i == 1 ? new Vector3(0f, f, 0f) : new Vector3(0f, 0f, f);

        private static int Depth(Transform t) { int d = 0; for (; t.parent != null; t = t.parent) d++; return d; }

        private static bool Movable(Rigidbody rb) => rb != null && !rb.isKinematic;

        private static (Collider, Collider) Key(Collider a, Collider b) => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        // Overlap of two boxes beyond a threshold on every axis; the normal (toward a) and depth are
        // those of the axis with the least overlap, the point the middle of the shared region.
        private static bool Overlap(Bounds a, Bounds b, float threshold, out Vector3 normal, out float depth, out Vector3 point)
        {
            normal = Vector3.zero; depth = float.PositiveInfinity; point = Vector3.zero;
            Vector3 alo = a.min, ahi = a.max, blo = b.min, bhi = b.max;
            int axis = 0;
            for (int k = 0; k < 3; k++)
            {
                float lo = Math.Max(At(alo, k), At(blo, k)), hi = Math.Min(At(ahi, k), At(bhi, k)), o = hi - lo;
                if (!(o > threshold)) return false;
                point += Axis(k, (lo + hi) * 0.5f);
                if (o < depth) { depth = o; axis = k; }
            }
            normal = Axis(axis, At(a.center, axis) >= At(b.center, axis) ? 1f : -1f);
            return true;
        }

        // Moves a body out along the normal, drops its speed into the contact, refreshes its boxes.
        private static void Push(Rigidbody rb, Vector3 normal, float distance, List<Collider> live, List<Rigidbody> bodies, Bounds[] box)
        {
            rb.transform.position += normal * distance;
            float into = Vector3.Dot(rb.velocity, normal);
            // Unlike Unity, no friction or bounciness from physic materials applies: only the
            // velocity component into the contact is removed, so a body sliding along a surface
            // keeps its sideways speed.
            if (into < 0f) rb.velocity -= normal * into;
            for (int k = 0; k < live.Count; k++) if (bodies[k] == rb) box[k] = live[k].WorldBounds();
        }

        private static Collision MakeCollision(Collider self, Collider other, Vector3 normal, Vector3 point) => new Collision
        {
            other = other,
            points = new[] { new ContactPoint { contactPoint = point, contactNormal = normal, self = self, other = other } }
        };

        // A message goes to the enabled scripts of the collider's object and of its rigidbody's object.
        private static void Deliver(Collider self, string message, object arg)
        {
            if (self.destroyed || self.gameObject == null) return;
            GameObject go = self.gameObject;
            Rigidbody rb = self.attachedRigidbody;
            Deliver(go, message, arg);
            if (rb != null && rb.gameObject != go) Deliver(rb.gameObject, message, arg);
        }

        private static void Deliver(GameObject go, string message, object arg) => go?.Message(message, arg);
    }
}
