// Stand-in for Unity's StateMachineBehaviour and AnimatorStateInfo, written for this project: the
// callbacks an Animator sends to the behaviours of its states.
namespace UnityEngine
{
    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>
        /// Time in the state divided by its length; keeps growing while a looping state repeats.
        /// </summary>
        public float normalizedTime { get; internal set; }
    }
}
