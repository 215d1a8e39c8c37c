// Stand-in for Unity's UnityEngine.Behaviour: a component that can be enabled; enabling calls OnEnable/OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                var mono = this as MonoBehaviour;
                if (mono != null)
                {
                    EngineHost.EnabledChanged(mono);
                }
            }
        }
    }
}
