/*
 * Animator state behaviour whose state-exit callback does nothing.
 */
using UnityEngine;

public class NpcAnimGiveBrain : StateMachineBehaviour
{

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}
