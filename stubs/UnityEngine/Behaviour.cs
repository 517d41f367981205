// Stand-in for UnityEngine.Behaviour: a component that can be enabled and disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject.activeInHierarchy)
                    OnEnabledChanged(value);
            }
        }

        public bool isActiveAndEnabled => this && enabled && gameObject.activeInHierarchy;

        internal virtual void OnEnabledChanged(bool value)
        {
        }
    }
}
