// Stand-in for UnityEngine.AI (NavMesh, NavMeshAgent, NavMeshHit): no navigation mesh exists here, so
// every point is on the mesh and an agent walks straight toward its destination at its speed.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
        public bool hit;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, hit = true };
            return true;
        }
    }

    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 target;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        public bool hasPath { get; private set; }
        public Vector3 destination => hasPath ? target : transform.position;

        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }
        public void ResetPath() => hasPath = false;
        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            hasPath = false;
            return true;
        }

        /// <summary>Each frame (after Update): a step of speed * deltaTime toward the destination, facing the way it goes; it stops once nearer than stoppingDistance (or on the destination).</summary>
        internal void Tick()
        {
            if (!hasPath || isStopped) return;
            var pos = transform.position;
            var to = target - pos;
            float dist = to.magnitude;
            if (dist < stoppingDistance || dist < 1e-4f) return;
            float step = Mathf.Min(speed * Time.deltaTime, dist);
            transform.position = pos + to / dist * step;
            var flat = new Vector3(to.x, 0, to.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat, Vector3.up);
        }
    }
}
