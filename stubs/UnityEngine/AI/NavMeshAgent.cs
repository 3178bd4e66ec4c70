// Stand-in for UnityEngine.AI's NavMeshAgent and NavMeshObstacle. There is no navmesh: an agent
// walks straight (in the horizontal plane, keeping its height) toward its destination, its speed
// ramping up by acceleration and dropping to zero on arrival or when stopped; Physics.Simulate moves
// it once per fixed step and turns it to face its motion. An obstacle is only a flag.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> all = new List<NavMeshAgent>();
        private const float ArriveEpsilon = 1e-3f;
        private Vector3 target, currentVelocity;
        private bool pathSet, stopped;

        public float speed { get; set; } = 3.5f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;
        public float stoppingDistance { get; set; }

        public NavMeshAgent() { all.Add(this); }

        public Vector3 velocity { get => currentVelocity; set => currentVelocity = value; }
        public bool isStopped
        {
            get => stopped;
            set { stopped = value; if (value) currentVelocity = Vector3.zero; }
        }
        public Vector3 destination { get => target; set => SetDestination(value); }
        public float remainingDistance => pathSet ? Flat(target - transform.position).magnitude : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            pathSet = true;
            return true;
        }

        // Places the agent at once; the path and the motion are dropped.
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            pathSet = false;
            currentVelocity = Vector3.zero;
            return true;
        }

        private void OnEnable() { currentVelocity = Vector3.zero; }
        private void OnDisable() { currentVelocity = Vector3.zero; pathSet = false; }

        internal static void MoveAll(float step)
        {
            all.RemoveAll(a => a.destroyed);
            foreach (NavMeshAgent agent in all.ToArray()) if (agent.isActiveAndEnabled) agent.Move(step);
        }

        private void Move(float step)
        {
            if (!pathSet || stopped) { currentVelocity = Vector3.zero; return; }
            Vector3 position = transform.position, toTarget = Flat(target - position);
            float distance = toTarget.magnitude, stopAt = Mathf.Max(stoppingDistance, ArriveEpsilon);
            if (distance <= stopAt) { Arrive(); return; }
            float moving = Mathf.Min(speed, currentVelocity.magnitude + acceleration * step);
            if (moving <= 0f) { currentVelocity = Vector3.zero; return; }
            Vector3 dir = toTarget / distance;
            float travel = Mathf.Min(moving * step, distance - (stoppingDistance > ArriveEpsilon ? stoppingDistance : 0f));
            transform.position = position + dir * travel;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(dir), angularSpeed * step);
            if (distance - travel <= stopAt) Arrive();
            else currentVelocity = dir * moving;
        }

        private void Arrive()
        {
            currentVelocity = Vector3.zero;
            pathSet = false;
        }

        private static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}
