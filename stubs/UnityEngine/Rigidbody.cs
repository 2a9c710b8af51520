// Stand-in for Unity's Rigidbody and LayerMask. A body moves by its velocity each frame (no gravity, no collision response);
// AddForce acts as one 0.02 s physics step. Layers: the built-in ones, and each other name gets the next free layer from 8.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        public void AddForce(Vector3 force) => velocity += force / mass * 0.02f;
        public void Sleep() => velocity = Vector3.zero;

        public static void StepAll(float dt)
        {
            foreach (var r in Engine.Live<Rigidbody>()) r.transform.position += r.velocity * dt;
        }
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        [SerializeField] int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }

        public static implicit operator int(LayerMask mask) => mask.m_Mask;
        public static implicit operator LayerMask(int mask) => new LayerMask { m_Mask = mask };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            int i = names.IndexOf(layerName);
            if (i < 0 && names.Count < 32) { i = names.Count; names.Add(layerName); }
            return i;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
