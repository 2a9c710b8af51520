// Stand-in for Unity's Behaviour (UnityEngine): a Component that can be enabled or disabled (OnEnable/OnDisable).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set { if (m_Enabled == value) return; m_Enabled = value; Engine.Refresh(this); }
        }
        internal override bool IsEnabled => m_Enabled;
    }
}
