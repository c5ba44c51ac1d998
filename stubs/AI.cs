// Stand-in for the Unity engine: a NavMesh agent that walks straight to its destination (no navigation mesh).
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; private set; }
        Vector3 target;

        public Vector3 destination { get => target; set => SetDestination(value); }

        /// <summary>
        /// Always returns true here, whereas Unity's agent returns false when the point cannot be
        /// reached.
        /// </summary>
        public bool SetDestination(Vector3 target)
        {
            this.target = target;
            hasPath = true;
            return true;
        }

        internal override void EngineFrame(float dt)
        {
            velocity = Vector3.zero;
            if (!hasPath) return;
            Vector3 offset = target - transform.position;
            float distance = offset.magnitude;
            if (distance <= stoppingDistance || distance == 0) { hasPath = false; return; }
            float step = Mathf.Min(speed * dt, distance);
            transform.position += offset / distance * step;
            velocity = offset / distance * speed;
        }
    }
}
