// Stand-in for Unity's Behaviour, written for this project: a component that can be enabled and
// disabled; MonoBehaviours get OnEnable/OnDisable when that changes.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value) return;
                enabledValue = value;
                if (owner != null) PlayerLoop.Sync(owner);
            }
        }

        public bool isActiveAndEnabled { get { return enabledValue && owner != null && owner.activeInHierarchy; } }
    }
}
