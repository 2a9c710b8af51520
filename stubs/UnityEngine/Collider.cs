// Stand-in for Unity's Collider, BoxCollider, CapsuleCollider and CharacterController: each gives the physics stand-in a
// world-axis box (rotation ignored); a CharacterController here has no box. Colliders are taken in creation order.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }

        internal static IEnumerable<Collider> Live(int layerMask)
        {
            foreach (var c in Engine.Live<Collider>())
                if (c.m_Enabled && (layerMask & (1 << c.gameObject.layer)) != 0) yield return c;
        }

        internal virtual bool GetBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }

        protected bool Box(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s);
            Vector3 half = Vector3.Scale(size, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))) * 0.5f;
            min = c - half; max = c + half;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        internal override bool GetBox(out Vector3 min, out Vector3 max) => Box(center, size, out min, out max);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2;
        /// <summary>
        /// This box always stands along the Y axis, whereas Unity's CapsuleCollider can also lie
        /// along X or Z through its direction setting.
        /// </summary>
        internal override bool GetBox(out Vector3 min, out Vector3 max) =>
            Box(center, new Vector3(2 * radius, Mathf.Max(height, 2 * radius), 2 * radius), out min, out max);
    }

    public class CharacterController : Collider { }
}
