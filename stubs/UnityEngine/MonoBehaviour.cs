// Stand-in for Unity's MonoBehaviour, written for this project: the script base class. Its
// messages (Awake, OnEnable, Start, Update, ...) are found by name, private ones too, and sent by
// the stand-in's frame loop (PlayerLoop).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool onEnableCalled;
        internal bool started;
        internal int order;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

        public void StopAllCoroutines() { Coroutines.StopAll(this); }
    }
}
