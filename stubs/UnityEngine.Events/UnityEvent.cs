// Stand-in for Unity's UnityEvent, written for this project: runtime listeners only, which Instantiate does not copy.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        [System.NonSerialized]
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void RemoveListener(UnityAction call) { listeners.Remove(call); }

        public void RemoveAllListeners() { listeners.Clear(); }

        /// <summary>
        /// Calls the listeners in the order they were added.
        /// </summary>
        public void Invoke()
        {
            foreach (var call in listeners.ToArray()) call();
        }
    }
}
