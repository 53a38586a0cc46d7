// Stand-in for the engine's navigation types (NavMeshAgent, NavMeshPath, NavMesh): no nav mesh, straight paths only.
namespace UnityEngine
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public class NavMeshPath
    {
        public NavMeshPath()
        {
            corners = new Vector3[0];
            status = NavMeshPathStatus.PathInvalid;
        }

        public Vector3[] corners { get; internal set; }
        public NavMeshPathStatus status { get; internal set; }

    }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public float distance { get; set; }
        public bool hit { get; set; }
    }

    /// <summary>With no nav mesh loaded, every point counts as on the mesh.</summary>
    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            hit.distance = 0f;
            hit.hit = true;
            return true;
        }
    }

    /// <summary>Keeps its settings and destination; each frame an enabled, not stopped agent walks
    /// straight towards the destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        private bool m_stopped;
        private bool m_hasPath;
        private Vector3 m_destination;

        public float speed { get; set; } = 3.5f;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float acceleration { get; set; } = 8f;
        public float angularSpeed { get; set; } = 120f;

        public Vector3 destination
        {
            get { return m_hasPath ? m_destination : transform.position; }
            set { SetDestination(value); }
        }

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            m_hasPath = true;
            m_stopped = false;
            return true;
        }

        public void Stop()
        {
            m_stopped = true;
        }

        /// <summary>A straight path from the agent to the target.</summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            path.corners = new Vector3[] { transform.position, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }

        /// <summary>One frame of walking (the player loop calls it on enabled agents): straight on at
        /// speed, turning to face the way, until the destination is reached.</summary>
        private void Update()
        {
            if (!m_hasPath || m_stopped)
                return;
            float deltaTime = Time.deltaTime;
            Transform t = transform;
            Vector3 pos = t.position;
            Vector3 to = m_destination - pos;
            float dist = to.magnitude;
            float step = speed * deltaTime;
            if (dist <= step)
            {
                t.position = m_destination;
                m_hasPath = false;
                return;
            }
            Vector3 dir = to / dist;
            t.position = pos + dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (flat.sqrMagnitude > 1e-6f)
                t.rotation = Quaternion.LookRotation(flat);
        }
    }
}
