// Stand-in for Unity's EventSystem, written for this project: the current one is the first enabled; it reports no pointer over UI.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
            set
            {
                systems.Remove(value);
                if (value != null) systems.Insert(0, value);
            }
        }

        /// <summary>
        /// The stand-in has no UI raycasts: the pointer is never over a UI object.
        /// </summary>
        public bool IsPointerOverGameObject() { return false; }

        private void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }

        private void OnDisable() { systems.Remove(this); }
    }
}
