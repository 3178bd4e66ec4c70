// Stand-in for UnityEngine's Rigidbody: a velocity that Physics.Simulate applies each fixed step
// (no gravity, no forces); kinematic bodies are not moved by it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        internal static readonly List<Rigidbody> all = new List<Rigidbody>();
        private Vector3 currentVelocity;
        private bool kinematic;

        public Rigidbody() { all.Add(this); }

        public Vector3 velocity { get => currentVelocity; set => currentVelocity = value; }
        public bool isKinematic { get => kinematic; set => kinematic = value; }

        internal bool Live => !destroyed && gameObject != null && gameObject.activeInHierarchy;
    }
}
