// Stand-in for Unity's NavMeshAgent (UnityEngine.AI): no nav mesh; an enabled agent on an active object moves straight
// towards its destination at its speed each frame, turning to face its way, unless stopped or without a path.
using System.Linq;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3 m_Destination;
        bool m_HasPath, m_IsStopped;

        public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
        public bool hasPath => m_HasPath;
        public bool isStopped { get => m_IsStopped; set => m_IsStopped = value; }
        public Vector3 destination { get => m_Destination; set => SetDestination(value); }

        public bool SetDestination(Vector3 target)
        {
            if (!isOnNavMesh) return false;
            m_Destination = target;
            return m_HasPath = true;
        }

        public void ResetPath() { m_HasPath = false; m_Destination = transform.position; }

        public static void StepAll(float dt)
        {
            foreach (var a in Engine.components.OfType<NavMeshAgent>().ToArray())
            {
                if (a.destroyed || !a.isOnNavMesh || !a.m_HasPath || a.m_IsStopped) continue;
                Vector3 p = a.transform.position, to = a.m_Destination - p, flat = new Vector3(to.x, 0, to.z);
                if (flat.sqrMagnitude > 1e-6f) a.transform.rotation = Quaternion.LookRotation(flat);
                if (to.magnitude <= a.speed * dt) { a.transform.position = a.m_Destination; a.m_HasPath = false; }
                else a.transform.position = p + to.normalized * (a.speed * dt);
            }
        }
    }
}
